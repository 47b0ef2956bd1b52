/*
 * Holds one company address as independent properties: Id and TimeStamp, the IdEmpresa link, the
 * street parts as text, and the municipality and state given by id or abbreviation plus name and
 * IBGE codes. No setter validates or normalizes its input, so null, empty or malformed values are
 * stored as given. Setting IdMunicipio does not change NomeDoMunicipio, CodigoIbgeDoMunicipio,
 * SiglaDoEstado or CodigoIbgeDoEstado, so callers must keep these consistent themselves. Each
 * setter detects a change in a way that depends on its type: integers by value, strings by ordinal
 * comparison, and the byte array by reference.
 */
namespace DataTransfer.DTO
{
    using System.Diagnostics;

    /// <summary>
    /// Address record for one company, linked through IdEmpresa. Each setter returns early when the
    /// value is unchanged, so PropertyChanged is raised only on a real change, through
    /// OnPropertyChanged with the matching PropertyChangedEventArgsCache entry.
    /// </summary>
    public class EnderecoDeEmpresaDTO : DTOBase
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows and the accessors carry
        /// DebuggerStepThrough, so the debugger shows the public properties and steps over the
        /// accessors.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        /// <summary>
        /// The getter returns this same array, so a caller that edits its bytes changes this
        /// object's value without any notification.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string logradouro;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numero;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string complemento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string bairro;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cep;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idMunicipio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoMunicipio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigoIbgeDoMunicipio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string siglaDoEstado;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigoIbgeDoEstado;

        public int Id
        {
            [DebuggerStepThrough]
            get
            {
                return this.id;
            }
            [DebuggerStepThrough]
            set
            {
                // Integers compare by value: setting Id to 5 when it is already 5 returns here and
                // notifies nothing, while setting it to 6 stores the value and notifies once.
                if (this.id == value)
                {
                    return;
                }

                this.id = value;
                // The field is stored before the call, so any handler that this call runs already
                // reads the new value.
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }

        public byte[] TimeStamp
        {
            [DebuggerStepThrough]
            get
            {
                return this.timeStamp;
            }
            [DebuggerStepThrough]
            set
            {
                // Object.Equals on arrays compares references, not contents, so a new array with
                // the same bytes counts as a change and notifies, while null replaced by null
                // returns here.
                if (System.Object.Equals(this.timeStamp, value))
                {
                    return;
                }

                this.timeStamp = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
            }
        }

        public int IdEmpresa
        {
            [DebuggerStepThrough]
            get
            {
                return this.idEmpresa;
            }
            [DebuggerStepThrough]
            set
            {
                // On a new instance the field starts at 0, so assigning 0 first raises no
                // notification.
                if (this.idEmpresa == value)
                {
                    return;
                }

                this.idEmpresa = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
            }
        }

        public string Logradouro
        {
            [DebuggerStepThrough]
            get
            {
                return this.logradouro;
            }
            [DebuggerStepThrough]
            set
            {
                // Ordinal comparison looks at the exact characters: changing "Rua A" to "rua A"
                // notifies, and so does going from null to an empty string, because
                // string.Equals(null, "") is false.
                if (string.Equals(this.logradouro, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.logradouro = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Logradouro);
            }
        }

        public string Numero
        {
            [DebuggerStepThrough]
            get
            {
                return this.numero;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.numero, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.numero = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Numero);
            }
        }

        public string Complemento
        {
            [DebuggerStepThrough]
            get
            {
                return this.complemento;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.complemento, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.complemento = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Complemento);
            }
        }

        public string Bairro
        {
            [DebuggerStepThrough]
            get
            {
                return this.bairro;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.bairro, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.bairro = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Bairro);
            }
        }

        public string Cep
        {
            [DebuggerStepThrough]
            get
            {
                return this.cep;
            }
            [DebuggerStepThrough]
            set
            {
                // Stored as text exactly as given, so "01310-100" and "01310100" are different
                // values and switching between them notifies.
                if (string.Equals(this.cep, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.cep = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Cep);
            }
        }

        public int IdMunicipio
        {
            [DebuggerStepThrough]
            get
            {
                return this.idMunicipio;
            }
            [DebuggerStepThrough]
            set
            {
                if (this.idMunicipio == value)
                {
                    return;
                }

                this.idMunicipio = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdMunicipio);
            }
        }

        public string NomeDoMunicipio
        {
            [DebuggerStepThrough]
            get
            {
                return this.nomeDoMunicipio;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.nomeDoMunicipio, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.nomeDoMunicipio = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoMunicipio);
            }
        }

        /// <summary>
        /// IBGE codes are kept as strings, so leading zeros and formatting are kept exactly as
        /// assigned and are compared character by character.
        /// </summary>
        public string CodigoIbgeDoMunicipio
        {
            [DebuggerStepThrough]
            get
            {
                return this.codigoIbgeDoMunicipio;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.codigoIbgeDoMunicipio, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.codigoIbgeDoMunicipio = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoIbgeDoMunicipio);
            }
        }

        /// <summary>
        /// The abbreviation and CodigoIbgeDoEstado are separate fields; setting one neither derives
        /// nor checks the other.
        /// </summary>
        public string SiglaDoEstado
        {
            [DebuggerStepThrough]
            get
            {
                return this.siglaDoEstado;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.siglaDoEstado, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.siglaDoEstado = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.SiglaDoEstado);
            }
        }

        public string CodigoIbgeDoEstado
        {
            [DebuggerStepThrough]
            get
            {
                return this.codigoIbgeDoEstado;
            }
            [DebuggerStepThrough]
            set
            {
                if (string.Equals(this.codigoIbgeDoEstado, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.codigoIbgeDoEstado = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoIbgeDoEstado);
            }
        }
    }
}
