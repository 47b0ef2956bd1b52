/*
 * Data carrier serialized as contract DC023 with one-letter member names, holding a nested item
 * list under its own contract DC023a, and both types get woven change notification. Every
 * serialized member sets EmitDefaultValue = false, so nulls, zeros and default dates are left out
 * of the payload and come back as those same defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.Proxy
{
    [DataContract(Name = "DC023")]
    [AddINotifyPropertyChangedInterface]
    public class RequisicaoDeMaterialProxy
    {
        #region Propriedades

        /// <summary>
        /// An Id of 0 is not written and reads back as 0, so a missing Id and a zero Id look the
        /// same to the receiver.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// default(DateTime) is omitted, so an unset date arrives as DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public DateTime DataDeEmissao { get; set; }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string Situacao { get; set; }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string NomeDoLocalDeArmazenagem { get; set; }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string PossuiSaldoARetirar { get; set; }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string NomeRequisitante { get; set; }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string NomeDoAprovador { get; set; }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string NumerosDasOrdens { get; set; }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string NomeDosTalhoes { get; set; }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string NomeDasCulturas { get; set; }

        /// <summary>
        /// Only a null list is omitted. An empty list is still written, so a receiver may get null
        /// or empty and should check for null before iterating.
        /// </summary>
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public List<ItemDeImobilizado> ItensDeImobilizado { get; set; }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public string Observacao { get; set; }

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string NumeroOS { get; set; }
        /// <summary>
        /// This member and the next are not serialized, so they arrive as 0 whatever the sender
        /// held.
        /// </summary>
        [IgnoreDataMember]
        public int IdLocalDeArmazenagem { get; set; }

        [IgnoreDataMember]
        public decimal QuantidadeARetirar { get; set; }

        /// <summary>
        /// Member names A–C are scoped to this contract and do not clash with the outer A–C.
        /// </summary>
        [DataContract(Name = "DC023a")]
        [AddINotifyPropertyChangedInterface]
        public class ItemDeImobilizado
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string CodigoDeFrota { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Descricao { get; set; }

            /// <summary>
            /// Not serialized, so the receiver gets 0 here.
            /// </summary>
            [IgnoreDataMember]
            public int IdRequisicao { get; set; }
        }
        #endregion
    }
}
