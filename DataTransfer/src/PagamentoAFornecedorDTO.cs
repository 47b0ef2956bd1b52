/*
 * Carries one supplier payment row with serialization contract names, plus flags and a caption for
 * summary rows. The AddINotifyPropertyChangedInterface attribute makes the PropertyChanged weaver
 * add change notification to every property at build time.
 */
using PropertyChanged;
using System;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
    [DataContract(Name = "DC045", Namespace = "")]
    [AddINotifyPropertyChangedInterface]
    public class PagamentoAFornecedorDTO
    {
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int? IdContaAPagar { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public int? IdFornecedor { get; set; }
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string NomeDoFornecedor { get; set; }
        /// <summary>
        /// Unlike most members, Data, Valor and the three flags keep the default EmitDefaultValue,
        /// so they are always written, even as a default date, 0 or false.
        /// </summary>
        [DataMember(Name = "D")]
        public DateTime Data { get; set; }
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string NomeDaEmpresa { get; set; }
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string NomeDaContaCorrente { get; set; }
        [DataMember(Name = "G")]
        public decimal Valor { get; set; }
        /// <summary>
        /// Stored as given; unlike the dates in the other DTOs, this class does not touch
        /// DateTime.Kind.
        /// </summary>
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public DateTime? DataVencimento { get; set; }
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string Origem { get; set; }
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string Situacao { get; set; }
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public string NumeroDoDocumento { get; set; }
        [DataMember(Name = "L")]
        public bool IsSummary { get; set; }
        [DataMember(Name = "M")]
        public bool IsGroupSummary { get; set; }
        [DataMember(Name = "N")]
        public bool IsCollapsed { get; set; }
        [DataMember(Name = "O", EmitDefaultValue = false)]
        public string Caption { get; set; }
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public string NumeroNotaFiscal { get; set; }
    }
}
