/*
 * Holds a list of feed orders, each tracking quantities by stage: the requested amount as an int,
 * then the adjusted, scheduled, produced, shipped and received amounts as decimals. Pedido
 * serializes under one-letter names A to K and leaves out default values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class PedidosDeRacaoDTO
    {
        public System.Collections.Generic.List<DataTransfer.DTO.PedidosDeRacaoDTO.Pedido> Pedidos { get; set; }

        /// <summary>
        /// Plain auto-properties with no change notification and no UTC conversion of dates, unlike
        /// the invoice DTO.
        /// </summary>
        [DataContract(Name = "DC288", Namespace = "")]
        public class Pedido
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdPedidoDeRacao { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdGranja { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NomeDaGranja { get; set; }
            /// <summary>
            /// With EmitDefaultValue false, a DateTime.MinValue emission date is left out and reads
            /// back as MinValue.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public System.DateTime DataDeEmissao { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public System.DateTime? DataDeCancelamento { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int QuantidadePedida { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal QuantidadeAjustada { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal QuantidadeProgramada { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal QuantidadeProduzida { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal QuantidadeExpedida { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal QuantidadeRecebida { get; set; }
            /// <summary>
            /// Excluded from the contract, so after deserialization it is false whatever the sender
            /// had set.
            /// </summary>
            [IgnoreDataMember]
            public bool IsSummary { get; set; }
        }
    }
}
