using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Balanco de ordem de servico.
    /// </summary>
    public class BalancoDeOrdemDeServicoDTO
        :
            DTOBase
    {
        /// <summary>
        /// DataContract DC185.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute(Name = "DC185", Namespace = "")]
        public class Item
            :
                DTOBase
        {
            #region DataMember

            /// <summary>
            /// DataMember A
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "A")]
            public int IdItemDeEstoque { get; set; }

            /// <summary>
            /// DataMember B
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "B")]
            public string NomeDoItemDeEstoque { get; set; }

            /// <summary>
            /// DataMember C
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "C")]
            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            /// <summary>
            /// DataMember D
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "D")]
            public decimal Quantidade { get; set; }

            /// <summary>
            /// DataMember E
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "E")]
            public decimal QuantidadeRetirada { get; set; }

            /// <summary>
            /// DataMember F
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "F")]
            public decimal ValorTotal { get; set; }

            #endregion DataMember
        }

        /// <summary>
        /// DataContract DC186.
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute(Name = "DC186", Namespace = "")]
        public class Movimento
            :
                DTOBase
        {
            #region DataMember

            /// <summary>
            /// DataMember A
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "A")]
            public int IdMovimento { get; set; }

            /// <summary>
            /// Holds the value already stamped as UTC by the setter below, so reads never need to
            /// re-stamp it.
            /// </summary>
            private DateTime? dataReferencia;

            /// <summary>
            /// DataMember B
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "B")]
            public DateTime? DataReferencia
            {
                // Returns the stored value unchanged; any kind conversion has already happened on
                // the way in through the setter.
                get => dataReferencia;
                // SpecifyKind only relabels the kind and does not convert the clock time, so a
                // local 10:00 is stored as 10:00 UTC, not shifted by the offset. Null passes
                // through as null instead of calling Value, which would throw.
                set => dataReferencia = value.HasValue
                                            ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)
                                            : null;
            }

            /// <summary>
            /// DataMember C
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "C")]
            public string Natureza { get; set; }

            /// <summary>
            /// DataMember D
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "D")]
            public string NomeDoUsuario { get; set; }

            /// <summary>
            /// DataMember E
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "E", EmitDefaultValue = false)]
            public int? NumeroDoTicketDePesagem { get; set; }

            /// <summary>
            /// DataMember F
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "F", EmitDefaultValue = false)]
            public decimal? PesoLiquido { get; set; }

            /// <summary>
            /// DataMember G
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "G")]
            public int IdItem { get; set; }

            /// <summary>
            /// DataMember H
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "H")]
            public string NomeDoItem { get; set; }

            /// <summary>
            /// DataMember I
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "I")]
            public string NomeDaUnidade { get; set; }

            /// <summary>
            /// DataMember J
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "J")]
            public int IdLocalDeArmazenagem { get; set; }

            /// <summary>
            /// DataMember K
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "K")]
            public string NomeDoLocalDeArmazenagem { get; set; }

            /// <summary>
            /// DataMember L
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "L")]
            public decimal Quantidade { get; set; }

            /// <summary>
            /// DataMember M
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "M")]
            public decimal Valor { get; set; }

            #endregion DataMember
        }

        /// <summary>
        /// Gets or sets the identifier ordem de servico.
        /// </summary>
        public int IdOrdemDeServico { get; set; }

        /// <summary>
        /// Gets or sets the area total.
        /// </summary>
        public decimal AreaTotal { get; set; }

        /// <summary>
        /// Gets or sets the nomes dos talhoes.
        /// </summary>
        public string NomesDoTalhoes { get; set; }

        /// <summary>
        /// Gets or sets the nomes dos operadores.
        /// </summary>
        public string NomesDosOperadores { get; set; }

        /// <summary>
        /// Gets or sets the itens.
        /// </summary>
        public List<Item> Itens { get; set; }

        /// <summary>
        /// Gets or sets the movimentos.
        /// </summary>
        public List<Movimento> Movimentos { get; set; }
    }
}
