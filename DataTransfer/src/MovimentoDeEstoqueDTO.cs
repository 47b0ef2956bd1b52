/*
 * Describes one stock movement of an item at a place: quantity, value, average cost and volumes,
 * plus a Lote that may be null. LoteDTO is a reduced lot shape. It has none of the item fields of
 * LoteDeEstoqueDTO and no Descricao or copy methods.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class MovimentoDeEstoqueDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class LoteDTO
        {
            /// <summary>
            /// Stored as assigned, without the ToUtc step that LoteDeEstoqueDTO.DataDeValidade
            /// applies.
            /// </summary>
            public DateTime? DataDeValidade { get; set; }
            public int Id { get; set; }
            public string Numero { get; set; }
            public byte[] TimeStamp { get; set; }
        }

        public decimal CustoMedio { get; set; }
        public DateTime DataEHora { get; set; }
        public DateTime? DataReferencia { get; set; }
        public string Historico { get; set; }
        public int Id { get; set; }
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        public int IdOrigem { get; set; }
        public int IdPesagem { get; set; }
        public int IdUnidadeDeMedida { get; set; }
        public int IdUnidadeDeVolume { get; set; }
        public int IdUsuario { get; set; }
        public LoteDTO Lote { get; set; }
        public int Multiplo { get; set; }
        public string Natureza { get; set; }
        public decimal NumeroDeVolumes { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public decimal Quantidade { get; set; }
        public byte[] TimeStamp { get; set; }
        public decimal Valor { get; set; }
    }
}
