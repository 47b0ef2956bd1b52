/*
 * Carries purchase-order item rows as a list of nested Item records for serialization and data
 * binding. Each Item maps its properties to short single-letter data-contract member names and
 * leaves out members that hold default values. It also gets change notification woven in, so
 * setting either quantity also signals the derived balance. That balance is computed on each read
 * and is not part of the serialized contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Plain container for the rows; it adds no behaviour of its own beyond holding the list.
    /// </summary>
    public class ItensDeOrdensDeCompraDTO
    {
        /// <summary>
        /// Not initialized, so it is null on a new instance until a list is assigned; adding rows
        /// before that throws.
        /// </summary>
        public List<Item> Itens { get; set; }

        /// <summary>
        /// The serialized element is named DC277 with an empty namespace, and each member carries
        /// its own one-letter name, so the wire form follows these Name values, not the property
        /// names. Renaming a property is harmless, but changing a Name breaks reading data written
        /// earlier. The PropertyChanged weaver implements INotifyPropertyChanged and raises it from
        /// every auto-property setter.
        /// </summary>
        [DataContract(Name = "DC277", Namespace = "")]
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            /// <summary>
            /// EmitDefaultValue=false on every member means zero ids, null strings, zero decimals
            /// and false flags are not written, and they read back as those same defaults, so a
            /// missing value and a default cannot be told apart.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdOrdem { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int? IdItemDeOrdem { get; set; }
            /// <summary>
            /// An unset date is DateTime.MinValue, the default, so it is left out when writing.
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public DateTime DataDeElaboracao { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Titulo { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int Situacao { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NomeDaEmpresa { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int IdFornecedor { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string NomeDoFornecedor { get; set; }
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string NomeFantasiaDoFornecedor { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public string NomeDaMoeda { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public string EnderecoDeEntrega { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string PrazoDeEntrega { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string NumeroDoPedido { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public string NomeDoAnoAgricola { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string NomeDaCultura { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public string NomeDaUnidadeDeNegocio { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string NomeDoGrupo { get; set; }
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public int? IdItemDeEstoque { get; set; }
            [DataMember(Name = "T", EmitDefaultValue = false)]
            public string NomeDoItem { get; set; }
            [DataMember(Name = "U", EmitDefaultValue = false)]
            public int IdUnidadeDeMedida { get; set; }
            [DataMember(Name = "V", EmitDefaultValue = false)]
            public string Prioridade { get; set; }
            [DataMember(Name = "W", EmitDefaultValue = false)]
            public string Aplicacao { get; set; }
            [DataMember(Name = "X", EmitDefaultValue = false)]
            public string Destino { get; set; }
            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public string CodigoDeFrota { get; set; }
            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public string UnidadeDeTrabalho { get; set; }
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public string DescricaoDoBem { get; set; }
            [DataMember(Name = "b", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }
            [DataMember(Name = "c", EmitDefaultValue = false)]
            public decimal Multiplo { get; set; }
            /// <summary>
            /// Also raises PropertyChanged for SaldoAReceber, because that computed property has no
            /// setter to raise it.
            /// </summary>
            [DataMember(Name = "d", EmitDefaultValue = false)]
            [AlsoNotifyFor(nameof(SaldoAReceber))]
            public decimal QuantidadePedida { get; set; }
            [DataMember(Name = "e", EmitDefaultValue = false)]
            public decimal PrecoUnitario { get; set; }
            [DataMember(Name = "f", EmitDefaultValue = false)]
            public decimal ValorBruto { get; set; }
            [DataMember(Name = "g", EmitDefaultValue = false)]
            public decimal ValorDoDesconto { get; set; }
            [DataMember(Name = "h", EmitDefaultValue = false)]
            public decimal ValorLiquido { get; set; }
            [DataMember(Name = "i", EmitDefaultValue = false)]
            public decimal? ValorUnitarioMedio { get; set; }
            [DataMember(Name = "j", EmitDefaultValue = false)]
            public int IdMoeda { get; set; }
            [DataMember(Name = "k", EmitDefaultValue = false)]
            public int? IdItemDeImobilizado { get; set; }
            [DataMember(Name = "l", EmitDefaultValue = false)]
            public decimal ValorDaMercadoriaRecebida { get; set; }
            /// <summary>
            /// Same reason as for the ordered quantity: the received amount also feeds
            /// SaldoAReceber.
            /// </summary>
            [DataMember(Name = "m", EmitDefaultValue = false)]
            [AlsoNotifyFor(nameof(SaldoAReceber))]
            public decimal QuantidadeRecebida { get; set; }
            /// <summary>
            /// A false value is the default and is never written.
            /// </summary>
            [DataMember(Name = "n", EmitDefaultValue = false)]
            public bool IsTotal { get; set; }
            /// <summary>
            /// Remaining quantity, never negative: ordered 10 and received 4 gives 6, while
            /// received 12 gives -2, which is returned as 0. It has no DataMember, so it is rebuilt
            /// from the two quantities and not stored.
            /// </summary>
            public decimal SaldoAReceber => QuantidadePedida - QuantidadeRecebida <= 0 ? 0 : QuantidadePedida - QuantidadeRecebida;
        }
    }

}
