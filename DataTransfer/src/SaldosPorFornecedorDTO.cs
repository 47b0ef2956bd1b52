/*
 * Lists supplier balances per company, with the amounts to pay, overdue and not yet due. The
 * attribute adds change notifications to the container.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class SaldosPorFornecedorDTO
    {
        public List<Item> Itens { get; set; }
        /// <summary>
        /// Only Item has a data contract. Serializers write the short member names A to I, so
        /// renaming a C# property keeps the wire format, while changing a letter or the contract
        /// name breaks exchange with peers that expect them.
        /// </summary>
        [DataContract(Name = "DC168", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A")]
            public int IdEmpresa { get; set; }
            [DataMember(Name = "B")]
            public int IdFornecedor { get; set; }
            [DataMember(Name = "C")]
            public string NomeDoFornecedor { get; set; }
            [DataMember(Name = "D")]
            public string CnpjDoFornecedor { get; set; }
            [DataMember(Name = "E")]
            public string CpfDoFornecedor { get; set; }
            [DataMember(Name = "F")]
            public string Categoria { get; set; }
            [DataMember(Name = "G")]
            public decimal SaldoAPagar { get; set; }
            [DataMember(Name = "H")]
            public decimal SaldoVencido { get; set; }
            [DataMember(Name = "I")]
            public decimal SaldoAVencer { get; set; }

        }
    }
}
