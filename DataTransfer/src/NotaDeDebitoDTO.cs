/*
 * Describes one debit note for a client: issue date, nullable reference period, credit account and
 * discount. Its nested Item rows point back to the note by IdNota and to a source document by
 * Origem and IdOrigem, and each row has its own TimeStamp.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class NotaDeDebitoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public DateTime DataDoDocumento { get; set; }
            public string Descricao { get; set; }
            public int Id { get; set; }
            public int? IdFornecedor { get; set; }
            public int IdNota { get; set; }
            public int IdOrigem { get; set; }
            public string NomeDoFornecedor { get; set; }
            public string NumeroDoDocumento { get; set; }
            public string Origem { get; set; }
            public decimal Valor { get; set; }
            public byte[] TimeStamp { get; set; }
        }

        public DateTime DataDeEmissao { get; set; }
        public DateTime? DataDeReferenciaFinal { get; set; }
        public DateTime? DataDeReferenciaInicial { get; set; }
        public int Id { get; set; }
        public int? IdCentroDeCusto { get; set; }
        public int? IdFatura { get; set; }
        public int IdCliente { get; set; }
        public int IdContaCredito { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<Item> Itens { get; set; } = new List<Item>();
        public string NomeDoContato { get; set; }
        public string Observacoes { get; set; }
        public byte[] TimeStamp { get; set; }
        /// <summary>
        /// ValorDoDesconto is stored on its own. Nothing here sums the items' Valor or subtracts
        /// the discount from that sum.
        /// </summary>
        public decimal ValorDoDesconto { get; set; }
    }
}
