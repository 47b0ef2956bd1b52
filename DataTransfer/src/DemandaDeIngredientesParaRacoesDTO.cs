/*
 * Describes ingredient demand for a feed production run: a production date and workflow id, then,
 * per ingredient, its stock on hand, the order items that need it and the stock lots that can
 * supply it. The nested classes are data contracts with one-letter member names and
 * EmitDefaultValue off, so zero and null members are left out of the serialized form and come back
 * as defaults. Every DateTime setter passes the value through ToUtc before storing it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using PropertyChanged;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The outer class uses Serializable rather than a data contract, and PropertyChanged weaves
    /// change notification into its properties at build time.
    /// </summary>
    [Serializable, AddINotifyPropertyChangedInterface]
    public class DemandaDeIngredientesParaRacoesDTO
    {
        private DateTime dataDeProducao;
        public DateTime DataDeProducao
        {
            get { return dataDeProducao; }
            set { dataDeProducao = value.ToUtc(); } 
        }

        public int IdWorkflow { get; set; }

        public List<IngredienteDTO> Ingredientes { get; set; }

        [DataContract(Name = "DC291a", Namespace = "")]
        public class IngredienteDTO
        {
            /// <summary>
            /// Serialized names are these letters, not the property names, so changing a letter
            /// breaks reading data written under the old one, while renaming the property does not.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdIngrediente { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string NomeDoIngrediente { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal QuantidadeEmEstoque { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public List<ItemDTO> Itens { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public List<LoteDTO> Lotes { get; set; }
        }

        [DataContract(Name = "DC291c", Namespace = "")]
        public class ItemDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdPlano { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdPedido { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdGranja { get; set; }

            private DateTime dataDoPedido;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public DateTime DataDoPedido
            {
                get { return dataDoPedido; }
                set { dataDoPedido = value.ToUtc(); }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NomeDaGranja { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NomeDaRacao { get; set; }

            /// <summary>
            /// Members marked IgnoreDataMember are left out by the data-contract serializer, so
            /// after a round trip they hold their defaults (0, null, false).
            /// </summary>
            [IgnoreDataMember]
            public int IdIngrediente { get; set; }

            [IgnoreDataMember]
            public string NomeDoIngrediente { get; set; }

            [IgnoreDataMember]
            public int? IdClasseDeIngrediente { get; set; }

            [IgnoreDataMember]
            public bool IsMedicamento { get; set; }

            [IgnoreDataMember]
            public decimal QuantidadeDoIngredienteNaFormula { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal DemandaPorBatelada { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal QuantidadeTotalDoPedido { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal QuantidadePorBatelada { get; set; }

            /// <summary>
            /// Derived, not stored: total order quantity divided by quantity per batch, rounded to
            /// two decimals with decimal.Round's default to-even midpoint rule, so 1000 / 300 gives
            /// 3.33. A zero per-batch quantity yields 0 instead of throwing DivideByZeroException.
            /// </summary>
            [IgnoreDataMember]
            public decimal NumeroDeBateladas 
            { 
                get
                {
                    return (QuantidadePorBatelada == 0) ? 0 : decimal.Round(QuantidadeTotalDoPedido / QuantidadePorBatelada, 2);
                }
            }
        }

        [DataContract(Name = "DC291d", Namespace = "")]
        public class LoteDTO
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Numero { get; set; }

            /// <summary>
            /// Nullable, so a lot may have no expiry date; with EmitDefaultValue off, a null date
            /// is not written.
            /// </summary>
            private DateTime? dataDeValidade;
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime? DataDeValidade 
            { 
                get { return dataDeValidade; }
                set { dataDeValidade = value.ToUtc(); }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal SaldoEmEstoque { get; set; }
        }
    }
}
