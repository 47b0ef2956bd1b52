/*
 * Holds an invoice issuer's identification and address as fourteen string properties, each backed
 * by a private field. Every setter follows one pattern: compare the new value with the stored one,
 * return early when equal, otherwise store it and raise a notification through
 * RaisePropertyChanged, which is inherited from DTOBase, passing a cached event-args instance for
 * that property. Nothing is trimmed, formatted or validated, so values reach bound views and later
 * consumers exactly as assigned.
 */
using System.Diagnostics;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Issuer identity and address for an invoice; every field is text and compared ordinally, so
    /// case or spacing differences count as changes.
    /// </summary>
    public class EmitenteDeNotaFiscalDTO : DTOBase
    {
        /// <summary>
        /// Hidden from the debugger so each value shows once, under its property, when the object
        /// is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CnpjCpf;

        /// <summary>
        /// Holds either document number as plain text; no format or check digit is validated here.
        /// </summary>
        public string CnpjCpf
        {
            get
            {
                return this._CnpjCpf;
            }
            set
            {
                // Ordinal comparison: "abc" and "ABC" differ and each assignment between them
                // raises a notification.
                if (string.Equals(this._CnpjCpf, value, System.StringComparison.Ordinal))
                {
                    // Null to null returns here without a notification, but null and the empty
                    // string are not ordinally equal, so assigning "" to a null field does notify.
                    return;
                }

                // The field is stored before the notification, so handlers that read CnpjCpf
                // during the event see the new value rather than the old one.
                this._CnpjCpf = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.CnpjCpf);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Nome;

        /// <summary>
        /// Independent of NomeFantasia; nothing here copies one into the other when either is
        /// empty.
        /// </summary>
        public string Nome
        {
            get
            {
                return this._Nome;
            }
            set
            {
                if (string.Equals(this._Nome, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Nome = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeFantasia;

        public string NomeFantasia
        {
            get
            {
                return this._NomeFantasia;
            }
            set
            {
                // Null is accepted like any other value, so an issuer without a trade name simply
                // keeps this field null.
                if (string.Equals(this._NomeFantasia, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._NomeFantasia = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.NomeFantasia);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Logradouro;

        public string Logradouro
        {
            get
            {
                return this._Logradouro;
            }
            set
            {
                if (string.Equals(this._Logradouro, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Logradouro = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Logradouro);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Numero;

        /// <summary>
        /// Being text, a house number that is not purely numeric can be stored as assigned.
        /// </summary>
        public string Numero
        {
            get
            {
                return this._Numero;
            }
            set
            {
                if (string.Equals(this._Numero, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Numero = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Numero);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Complemento;

        public string Complemento
        {
            get
            {
                return this._Complemento;
            }
            set
            {
                // Complemento may stay null or empty; both pass through the setter unchanged.
                if (string.Equals(this._Complemento, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Complemento = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Complemento);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Bairro;

        public string Bairro
        {
            get
            {
                return this._Bairro;
            }
            set
            {
                if (string.Equals(this._Bairro, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Bairro = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Bairro);
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _CodigoDoMunicipio;

        /// <summary>
        /// Kept as a string rather than a number, so any leading zeros in the code are preserved.
        /// </summary>
        public string CodigoDoMunicipio
        {
            get
            {
                return this._CodigoDoMunicipio;
            }
            set
            {
                // Compared as text, so "0123" and "123" count as different codes and switching
                // between them raises a notification.
                if (string.Equals(this._CodigoDoMunicipio, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._CodigoDoMunicipio = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.CodigoDoMunicipio);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDoMunicipio;

        public string NomeDoMunicipio
        {
            get
            {
                return this._NomeDoMunicipio;
            }
            set
            {
                if (string.Equals(this._NomeDoMunicipio, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._NomeDoMunicipio = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoMunicipio);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _SiglaDoEstado;

        public string SiglaDoEstado
        {
            get
            {
                return this._SiglaDoEstado;
            }
            set
            {
                // No upper-casing is applied, so "sp" and "SP" are stored as given and count as
                // different values.
                if (string.Equals(this._SiglaDoEstado, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._SiglaDoEstado = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.SiglaDoEstado);
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Cep;

        /// <summary>
        /// Kept as a string so formatting and leading zeros stay as entered.
        /// </summary>
        public string Cep
        {
            get
            {
                return this._Cep;
            }
            set
            {
                // A formatted and an unformatted form of the same code, such as "01000-000" and
                // "01000000", differ ordinally and both notify.
                if (string.Equals(this._Cep, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Cep = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Cep);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Telefone;

        public string Telefone
        {
            get
            {
                return this._Telefone;
            }
            set
            {
                // Digits, spaces and punctuation are kept as entered, so two spellings of one
                // number are different values here.
                if (string.Equals(this._Telefone, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Telefone = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Telefone);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _InscricaoEstadual;

        public string InscricaoEstadual
        {
            get
            {
                return this._InscricaoEstadual;
            }
            set
            {
                // The registration is stored as plain text with no format or check-digit
                // validation.
                if (string.Equals(this._InscricaoEstadual, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._InscricaoEstadual = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.InscricaoEstadual);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _InscricaoMunicipal;

        public string InscricaoMunicipal
        {
            get
            {
                return this._InscricaoMunicipal;
            }
            set
            {
                if (string.Equals(this._InscricaoMunicipal, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._InscricaoMunicipal = value;
                // As with every other property, the notification goes out only after the new value
                // is stored.
                RaisePropertyChanged(PropertyChangedEventArgsCache.InscricaoMunicipal);
            }
        }
    }
}
