/*
 * Carries payables for integration. The outer list raises change notification through DTOBase, and
 * the nested Item is a data contract whose short member names set the serialized shape. Every date
 * setter relabels its value as UTC, and SaldoAIntegrar derives the balance still to integrate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ContasAPagarParaIntegracaoDTO : DTOBase
    {
        private List<Item> _itens;
        public List<Item> Itens
        {
            get => _itens;
            set
            {
                // The check is by reference: assigning the same list instance does nothing, and
                // adding to or removing from the current list never notifies.
                if (_itens == value)
                    return;

                _itens = value;
                NotificaChange(PropertyNames.Itens);
            }
        }

        /// <summary>
        /// The contract name and the one-letter member names are the wire names, so renaming them
        /// breaks data exchanged with any counterpart that uses the same contract.
        /// </summary>
        [DataContract(Name = "DC140", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A")]
            public int Id { get; set; }

            private DateTime? dataEmissao;
            [DataMember(Name = "B")]
            public DateTime? DataEmissao
            {
                get => dataEmissao;
                // SpecifyKind changes only the Kind and not the clock value: a 10:00 Local value
                // is stored as 10:00 Utc. A null value stays null.
                set => dataEmissao = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
            }

            private DateTime dataVencimento;
            [DataMember(Name = "C")]
            public DateTime DataVencimento
            {
                get => dataVencimento;
                set => dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            }

            private DateTime? dataDoUltimoPagamento;
            /// <summary>
            /// With EmitDefaultValue false, a null date is left out of the serialized output
            /// instead of being written as nil.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime? DataDoUltimoPagamento
            {
                get => dataDoUltimoPagamento;
                set => dataDoUltimoPagamento = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NumeroDocumento { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NumeroParcela { get; set; }

            [DataMember(Name = "G")]
            public string Tipo { get; set; }

            [DataMember(Name = "H")]
            public decimal Valor { get; set; }

            [DataMember(Name = "I")]
            public decimal ValorIntegrado { get; set; }

            /// <summary>
            /// Valor 100 with ValorIntegrado 30 gives 70, and the result is negative if more was
            /// integrated than the value. It has no DataMember, so it is not serialized and is
            /// recomputed on every read.
            /// </summary>
            public decimal SaldoAIntegrar
            {
                get { return Valor - ValorIntegrado; }
            }
        }
    }
}
