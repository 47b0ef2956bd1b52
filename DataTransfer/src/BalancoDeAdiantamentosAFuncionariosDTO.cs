/*
 * Carries per-employee rows, each with an employee id, name, CPF and three decimal amounts. Only
 * the nested row type has a data contract, and the outer type holds the rows in a plain list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class BalancoDeAdiantamentosAFuncionariosDTO
    {
        [DataContract(Name = "DC279", Namespace = "")]
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            /// <summary>
            /// EmitDefaultValue false leaves a zero id or amount and a null string out of the
            /// serialized row, so the reader gets the type default back for them.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdFuncionario { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeDoFuncionario { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string CpfDoFuncionario { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public decimal SaldoInicial { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Debitos { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal Creditos { get; set; }
        }

        public List<Item> Itens { get; set; }
    }
}
