/*
 * Holds an optional IdLocalDeArmazenagem and a list of Detalhe rows, one per IdItemDeEstoque, each
 * with decimal amounts plus group, unit and type data.
 */
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The PropertyChanged weaver adds INotifyPropertyChanged and raises notifications from
    /// property setters; Detalhes is a public field, not a property, so replacing it raises no
    /// notification.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class RelatorioDeEstoqueDTO
    {
        #region Properties

        public int? IdLocalDeArmazenagem { get; set; }

        public List<Detalhe> Detalhes;

        #endregion

        /// <summary>
        /// Detalhes starts as an empty list, so callers can add rows without a null check.
        /// </summary>
        public RelatorioDeEstoqueDTO()
        {
            Detalhes = new List<Detalhe>();
        }

        #region Classes

        /// <summary>
        /// With no Namespace set, the contract uses the serializer's default namespace, which is
        /// derived from the CLR namespace.
        /// </summary>
        [DataContract(Name = "DC099")]
        public class Detalhe
        {
            [DataMember(Name = "A")]
            public int IdItemDeEstoque { get; set; }

            [DataMember(Name = "B")]
            public decimal Quantidade { get; set; }

            [DataMember(Name = "C")]
            public decimal Valor { get; set; }

            [DataMember(Name = "D")]
            public decimal CustoMedio { get; set; }

            [DataMember(Name = "E")]
            public decimal QuantidadeAReceber { get; set; }

            [DataMember(Name = "F")]
            public string NomeDoItemDeEstoque { get; set; }

            [DataMember(Name = "G")]
            public int IdGrupoDeEstoque { get; set; }

            [DataMember(Name = "H")]
            public string NomeDoGrupoDeEstoque { get; set; }

            [DataMember(Name = "I")]
            public string Unidade { get; set; }

            [DataMember(Name = "J")]
            public int IdTipo { get; set; }

            [DataMember(Name = "K")]
            public Decimal? EstoqueMinimo { get; set; }
        }

        #endregion
    }
}
