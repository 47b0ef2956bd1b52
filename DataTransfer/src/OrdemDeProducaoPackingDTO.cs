/*
 * Carries a packing production order: its date, optional ids and the outgoing notes tied to it.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class OrdemDeProducaoPackingDTO
    {
        /// <summary>
        /// Within this class, this nested type hides the top-level
        /// DataTransfer.DTO.NotaFiscalDeSaidaDTO, so NotasFiscaisDeSaida holds only note ids, not
        /// full notes.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class NotaFiscalDeSaidaDTO
        {
            public int IdNotaFiscalDeSaida { get; set; }
        }

        public DateTime DataDeLancamento { get; set; }
        public int Id { get; set; }
        public int? IdCliente { get; set; }
        public int? IdFichaTecnica1 { get; set; }
        public int? IdFichaTecnica2 { get; set; }
        public int? IdFichaTecnica3 { get; set; }
        public int? IdLavouraDeOrigem { get; set; }
        public int? IdPackingHouse { get; set; }
        public int? IdProduto { get; set; }
        public List<NotaFiscalDeSaidaDTO> NotasFiscaisDeSaida { get; set; } = new List<NotaFiscalDeSaidaDTO>();
        public byte[] TimeStamp { get; set; }
    }
}
