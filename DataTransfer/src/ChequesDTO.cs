/*
 * Holds a list of cheque records for transfer, and each property setter either returns early on an
 * unchanged value or stores it and raises a change notification through the base class's
 * NotificaChange with a PropertyNames key. The nested Cheque type is serialized as a data contract
 * with one-letter member names, and both of its date setters relabel incoming values as UTC before
 * storing them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ChequesDTO : DTOBase
    {
        private List<Cheque> _cheques;
        public List<Cheque> Cheques
        {
            get => _cheques;
            set
            {
	            // Compares references, so assigning a different list holding the same items still
	            // notifies, while adding to or removing from the current list raises nothing here.
	            if (_cheques == value)
		            return;

                _cheques = value;
                NotificaChange(PropertyNames.Cheques);
            }
        }

        /// <summary>
        /// The contract name and the short member names below are what appears in serialized data,
        /// so changing any of them changes the wire format.
        /// </summary>
        [DataContract(Name = "DC199", Namespace = "")]
        public class Cheque : DTOBase
        {
            private int idCheque;
            /// <summary>
            /// EmitDefaultValue false omits the member when it holds its default, so an IdCheque of
            /// 0 is not written and reads back as 0.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdCheque
            {
                get => idCheque;
                set
                {
	                if (idCheque == value)
		                return;

                    idCheque = value;
                    NotificaChange(PropertyNames.IdCheque);
                }
            }

            private byte[] timeStamp;
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public byte[] TimeStamp
            {
                get => timeStamp;
                set
                {
	                // Arrays compare by reference: a new array with identical bytes is still
	                // stored and notifies again.
	                if (timeStamp == value)
		                return;

                    timeStamp = value;
                    NotificaChange(PropertyNames.TimeStamp);
                }
            }

            private int numero;
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int Numero
            {
                get => numero;
                set
                {
	                if (numero == value)
		                return;

                    numero = value;
                    NotificaChange(PropertyNames.Numero);
                }
            }

            private DateTime dataDeRegistro;
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime DataDeRegistro
            {
                get => dataDeRegistro;
                set
                {
					// DateTime equality compares ticks and ignores Kind, so assigning the same
					// instant with a different Kind returns here and keeps the stored UTC label.
					if (dataDeRegistro == value)
						return;

                    // SpecifyKind only relabels without converting: a Local 10:00 value is stored
                    // as 10:00 UTC, not shifted by the time zone offset.
                    dataDeRegistro = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    NotificaChange(PropertyNames.DataDeRegistro);
                }
            }

            private string situacao;
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Situacao
            {
                get => situacao;
                set
                {
	                if (situacao == value)
		                return;

                    situacao = value;
                    NotificaChange(PropertyNames.Situacao);
                }
            }

            private DateTime? dataDeEmissao;
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public DateTime? DataDeEmissao
            {
                get => dataDeEmissao;
                set
                {
	                if (dataDeEmissao == value)
		                return;

                    // Null passes through as null; any other value is relabelled as UTC, as
                    // DataDeRegistro does.
                    dataDeEmissao = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    NotificaChange(PropertyNames.DataDeEmissao);
                }
            }

            private string nomeDoFavorecido;
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string NomeDoFavorecido
            {
                get => nomeDoFavorecido;
                set
                {
	                if (nomeDoFavorecido == value)
		                return;

                    nomeDoFavorecido = value;
                    NotificaChange(PropertyNames.NomeDoFavorecido);
                }
            }

            private decimal? valor;
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal? Valor
            {
                get => valor;
                set
                {
	                if (valor == value)
		                return;

                    valor = value;
                    NotificaChange(PropertyNames.Valor);
                }
            }

            private int idContaCorrente;
            /// <summary>
            /// Excluded from serialization, so a deserialized Cheque always holds 0 here whatever
            /// the sending side had set.
            /// </summary>
            [IgnoreDataMember]
            public int IdContaCorrente
            {
                get => idContaCorrente;
                set
                {
	                if (idContaCorrente == value)
		                return;

                    idContaCorrente = value;
                    NotificaChange(PropertyNames.IdContaCorrente);
                }
            }
        }
    }
}
