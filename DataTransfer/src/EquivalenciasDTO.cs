/*
 * Keeps a list of value mappings for one domain, each pairing a variable name and an original
 * value with an equivalent value stored as text. ConsultaEquivalencia is the lookup: it returns
 * the existing entry for a variable and original value, or appends a blank one and sets
 * ContemAlteracoes so callers can tell the list grew. Each Equivalencia exposes its equivalent
 * text through typed read-only views (int, nullable int, decimal, DateTime, bool). Its setter
 * raises change notifications for all of these views, so bound views re-read every conversion.
 */
using Infra.TypeExtension;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class EquivalenciasDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Dominio;

        public string Dominio
        {
            get
            {
                return this._Dominio;
            }
            set
            {
                if (string.Equals(this._Dominio, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Dominio = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Dominio);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ContemAlteracoes;

        /// <summary>
        /// Private setter: only ConsultaEquivalencia sets this, and only to true; nothing in this
        /// class resets it to false.
        /// </summary>
        public bool ContemAlteracoes
        {
            get
            {
                return this._ContemAlteracoes;
            }
            private set
            {
                if (this._ContemAlteracoes == value)
                {
                    return;
                }

                this._ContemAlteracoes = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.ContemAlteracoes);
            }
        }

        /// <summary>
        /// Public field with no initializer: it must be assigned before ConsultaEquivalencia is
        /// called, since that method reads and adds to it.
        /// </summary>
        public List<Equivalencia> Equivalencias;

        public Equivalencia ConsultaEquivalencia(string variavel, string valorOriginal)
        {
            // String == is ordinal and case-sensitive, so "X" and "x" are different keys, and null
            // matches only null. If duplicates exist, the first match wins.
            var eq = Equivalencias.FirstOrDefault(e => e.Variavel == variavel && e.ValorOriginal == valorOriginal);
            if (eq != null)
                return eq;
            // A created entry has only Variavel and ValorOriginal set: Id is 0, ValorEquivalente
            // and Dominio are null, so its bool view reads false.
            eq = new Equivalencia();
            eq.Variavel = variavel;
            eq.ValorOriginal = valorOriginal;
            Equivalencias.Add(eq);
            // Set only on creation, so looking up ("A", "1") twice adds one entry and marks the
            // set as changed once.
            ContemAlteracoes = true;
            return eq;
        }

        /// <summary>
        /// One mapping from a variable and an original value to an equivalent value, with typed
        /// read-only views of that value.
        /// </summary>
        public class Equivalencia : DTOBase
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _Id;

            public int Id
            {
                get
                {
                    return this._Id;
                }
                set
                {
                    if (this._Id == value)
                    {
                        return;
                    }

                    this._Id = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] _TimeStamp;

            public byte[] TimeStamp
            {
                get
                {
                    return this._TimeStamp;
                }
                set
                {
                    // Arrays compare by reference, so a new array with identical bytes still
                    // raises the event.
                    if (object.Equals(this._TimeStamp, value))
                    {
                        return;
                    }

                    this._TimeStamp = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Variavel;

            public string Variavel
            {
                get
                {
                    return this._Variavel;
                }
                set
                {
                    if (string.Equals(this._Variavel, value, System.StringComparison.Ordinal))
                    {
                        return;
                    }

                    this._Variavel = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.Variavel);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _ValorOriginal;

            public string ValorOriginal
            {
                get
                {
                    return this._ValorOriginal;
                }
                set
                {
                    if (string.Equals(this._ValorOriginal, value, System.StringComparison.Ordinal))
                    {
                        return;
                    }

                    this._ValorOriginal = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorOriginal);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _ValorEquivalente;

            public string ValorEquivalente
            {
                get
                {
                    return this._ValorEquivalente;
                }
                set
                {
                    if (string.Equals(this._ValorEquivalente, value, System.StringComparison.Ordinal))
                    {
                        return;
                    }

                    this._ValorEquivalente = value;
                    // The typed views have no backing fields and derive from this text, so each of
                    // them is announced here before the property itself.
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEquivalenteAsInt);
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEquivalenteAsNulableInt);
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEquivalenteAsDecimal);
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEquivalenteAsDateTime);
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEquivalenteAsBool);
                    RaisePropertyChanged(PropertyChangedEventArgsCache.ValorEquivalente);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Dominio;

            /// <summary>
            /// Excluded from data contract serialization, so a deserialized entry has Dominio null
            /// until code sets it.
            /// </summary>
            [IgnoreDataMember]
            public string Dominio
            {
                get
                {
                    return this._Dominio;
                }
                set
                {
                    if (string.Equals(this._Dominio, value, System.StringComparison.Ordinal))
                    {
                        return;
                    }

                    this._Dominio = value;
                    RaisePropertyChanged(PropertyChangedEventArgsCache.Dominio);
                }
            }

            public int ValorEquivalenteAsInt
            {
                get
                {
                    return ValorEquivalente.ToInt();
                }
            }

            public int? ValorEquivalenteAsNulableInt
            {
                get
                {
                    return ValorEquivalente.ToNulableInt();
                }
            }

            public decimal ValorEquivalenteAsDecimal
            {
                get
                {
                    return ValorEquivalente.ToDecimal();
                }
            }

            public System.DateTime ValorEquivalenteAsDateTime
            {
                get
                {
                    // Unwraps the result of ToDateTime with .Value, unlike the int and decimal
                    // views, which return the converted value directly.
                    return ValorEquivalente.ToDateTime().Value;
                }
            }

            public bool ValorEquivalenteAsBool
            {
                get
                {
                    if (ValorEquivalente == null)
                        return false;
                    // Trim and upper-case before matching: " sim " becomes "SIM" and yields true,
                    // and "não" becomes "NÃO" and yields false. ToUpper uses the current culture.
                    string txt = ValorEquivalente.Trim().ToUpper();
                    if (txt.Length == 0)
                        return false;
                    // Only exact tokens count: "0", "NÃO", "NAO" and "N" give false, and "1",
                    // "SIM" and "S" give true. Anything else, such as "2" or "TRUE", falls through
                    // to false.
                    if (txt == "0")
                        return false;
                    if (txt == "1")
                        return true;
                    if (txt == "NÃO" || txt == "NAO" || txt == "N")
                        return false;
                    if (txt == "SIM" || txt == "S")
                        return true;
                    return false;
                }
            }
        }
    }
}
