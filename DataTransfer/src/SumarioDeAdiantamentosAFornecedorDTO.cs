/*
 * Carries an IdEmpresa and IdFornecedor pair, two account ids, three decimal totals of advances
 * and two lists of Item entries. The class does not derive from DTOBase and uses plain
 * auto-properties, so nothing is notified on change. Only the ids and totals are serialized under
 * contract DC251 with an empty namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract(Name = "DC251", Namespace = "")]
    public class SumarioDeAdiantamentosAFornecedorDTO
    {
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int IdEmpresa { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public int IdFornecedor { get; set; }
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int IdContaDeAdiantamento { get; set; }
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public int IdContaContabil { get; set; }
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public decimal ValorAdiantamentosAoFornecedor { get; set; }
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public decimal ValorAdiantamentosAOutrosCnpjs { get; set; }
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public decimal ValorAdiantamentosDeOutrasEmpresas { get; set; }
        /// <summary>
        /// Both lists are excluded from serialization and stay null unless assigned, so a receiver
        /// gets the totals but none of these entries. Nothing in the class computes a total from
        /// its list or the reverse.
        /// </summary>
        [IgnoreDataMember]
        public List<Item> AdiantamentosAOutrosCnpjs { get; set; }
        [IgnoreDataMember]
        public List<Item> AdiantamentosDeOutrasEmpresas { get; set; }

        /// <summary>
        /// Plain class with no contract attributes. Each entry carries its own company, supplier
        /// and advance-account ids, a RaizDoCnpj and a Valor.
        /// </summary>
        public class Item
        {
            public int IdEmpresa { get; set; }
            public int IdFornecedor { get; set; }
            public int IdContaDeAdiantamento { get; set; }
            public string RaizDoCnpj { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
