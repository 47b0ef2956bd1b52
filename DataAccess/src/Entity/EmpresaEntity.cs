/*
 * Maps one Empresa row to LINQ to SQL with a generated key, a version stamp and many columns of
 * text, flags, integers, optional integer links and a binary image. Every setter follows one
 * pattern: compare the incoming value with the backing field using the type's own comparison, and
 * only on a difference store it and call SendPropertyChanged with the property's name. Id and
 * TimeStamp override BasicEntity members, and the change call also comes from there. No column
 * names a Storage field, so loading a row from the database also runs through these setters. No
 * setter checks format, length or relations between columns.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Empresa table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Empresa")]
    public class EmpresaEntity : BasicEntity
    {
        /// <summary>
        /// Fields hold their type defaults until set: 0 for ints, false for bools, null for
        /// strings, arrays and nullable ints.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjCpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpfProdutorRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _razaoSocial;
        /// <summary>
        /// The image is kept as a raw byte array, and only its reference is held, so the caller and
        /// the entity share the same array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _logotipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNFServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _municipioNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _optanteSimplesNacional;
        /// <summary>
        /// The nullable ints can hold no value at all, which is distinct from 0; non-nullable ints
        /// such as _codigoRegimeTributario cannot.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _naturezaTributacaoMunicipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idRegimeTributacaoMunicipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _incentivadorCultural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroCertificadoNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _atividadePrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _telefone;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeCertificadoNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _codigoRegimeTributario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _controlarComprasPorEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idEmpresaPrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _urlWebServiceNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _urlWebServiceHomologacaoNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAmbienteDeProducaoNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _senhaWebServiceNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isPossuiIncentivoFiscalMunicipio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroCertificadoCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rntrc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroGGN;

        /// <summary>
        /// The key comes from the database on insert; a new instance shows 0 until the insert is
        /// submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column that LINQ to SQL compares on update and delete; its setter is public so
        /// the framework can write the new stamp back.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Arrays are compared by reference, so even a byte-for-byte copy of the current
                // stamp triggers a change call.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // String inequality is ordinal and case-sensitive: "Acme" over "ACME" counts as a
                // change, and so does an empty string over null.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Natureza
        {
            get
            {
                return this._natureza;
            }
            set
            {
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
                }
            }
        }

        [Column]
        public string CnpjCpf
        {
            get
            {
                return this._cnpjCpf;
            }
            set
            {
                // Stored exactly as given, with no formatting or digit check; "12.345" and "12345"
                // are different values here.
                if (this._cnpjCpf != value)
                {
                    this._cnpjCpf = value;
                    this.SendPropertyChanged("CnpjCpf");
                }
            }
        }

        [Column]
        public string CpfProdutorRural
        {
            get
            {
                return this._cpfProdutorRural;
            }
            set
            {
                if (this._cpfProdutorRural != value)
                {
                    this._cpfProdutorRural = value;
                    this.SendPropertyChanged("CpfProdutorRural");
                }
            }
        }

        /// <summary>
        /// Assigning false to a new instance raises nothing, because a bool field already starts as
        /// false.
        /// </summary>
        [Column]
        public bool Ativa
        {
            get
            {
                return this._ativa;
            }
            set
            {
                if (this._ativa != value)
                {
                    this._ativa = value;
                    this.SendPropertyChanged("Ativa");
                }
            }
        }

        [Column]
        public string RazaoSocial
        {
            get
            {
                return this._razaoSocial;
            }
            set
            {
                if (this._razaoSocial != value)
                {
                    this._razaoSocial = value;
                    this.SendPropertyChanged("RazaoSocial");
                }
            }
        }

        [Column]
        public byte[] Logotipo
        {
            get
            {
                return this._logotipo;
            }
            set
            {
                // object.Equals on arrays is reference equality, so assigning a new array with the
                // same image bytes still replaces the field and raises the change, while editing
                // the current array in place raises nothing.
                if (!object.Equals(this._logotipo, value))
                {
                    this._logotipo = value;
                    this.SendPropertyChanged("Logotipo");
                }
            }
        }

        [Column]
        public string SerieNFServicos
        {
            get
            {
                return this._serieNFServicos;
            }
            set
            {
                if (this._serieNFServicos != value)
                {
                    this._serieNFServicos = value;
                    this.SendPropertyChanged("SerieNFServicos");
                }
            }
        }

        [Column]
        public string MunicipioNFSe
        {
            get
            {
                return this._municipioNFSe;
            }
            set
            {
                if (this._municipioNFSe != value)
                {
                    this._municipioNFSe = value;
                    this.SendPropertyChanged("MunicipioNFSe");
                }
            }
        }

        /// <summary>
        /// This value is a string, not a bool, so any text is accepted; "S" and "s" count as
        /// different values.
        /// </summary>
        [Column]
        public string OptanteSimplesNacional
        {
            get
            {
                return this._optanteSimplesNacional;
            }
            set
            {
                if (this._optanteSimplesNacional != value)
                {
                    this._optanteSimplesNacional = value;
                    this.SendPropertyChanged("OptanteSimplesNacional");
                }
            }
        }

        [Column]
        public System.Nullable<int> NaturezaTributacaoMunicipal
        {
            get
            {
                return this._naturezaTributacaoMunicipal;
            }
            set
            {
                // Lifted nullable comparison: 2 over null is a change, null over null is not, and
                // 0 over null is a change as well.
                if (this._naturezaTributacaoMunicipal != value)
                {
                    this._naturezaTributacaoMunicipal = value;
                    this.SendPropertyChanged("NaturezaTributacaoMunicipal");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdRegimeTributacaoMunicipal
        {
            get
            {
                return this._idRegimeTributacaoMunicipal;
            }
            set
            {
                // Same nullable comparison as NaturezaTributacaoMunicipal; the two values are set
                // independently.
                if (this._idRegimeTributacaoMunicipal != value)
                {
                    this._idRegimeTributacaoMunicipal = value;
                    this.SendPropertyChanged("IdRegimeTributacaoMunicipal");
                }
            }
        }

        [Column]
        public string IncentivadorCultural
        {
            get
            {
                return this._incentivadorCultural;
            }
            set
            {
                if (this._incentivadorCultural != value)
                {
                    this._incentivadorCultural = value;
                    this.SendPropertyChanged("IncentivadorCultural");
                }
            }
        }

        [Column]
        public string NumeroCertificadoNFSe
        {
            get
            {
                return this._numeroCertificadoNFSe;
            }
            set
            {
                // Kept as a string, so any leading zeros are preserved.
                if (this._numeroCertificadoNFSe != value)
                {
                    this._numeroCertificadoNFSe = value;
                    this.SendPropertyChanged("NumeroCertificadoNFSe");
                }
            }
        }

        [Column]
        public string AtividadePrincipal
        {
            get
            {
                return this._atividadePrincipal;
            }
            set
            {
                if (this._atividadePrincipal != value)
                {
                    this._atividadePrincipal = value;
                    this.SendPropertyChanged("AtividadePrincipal");
                }
            }
        }

        [Column]
        public string Telefone
        {
            get
            {
                return this._telefone;
            }
            set
            {
                if (this._telefone != value)
                {
                    this._telefone = value;
                    this.SendPropertyChanged("Telefone");
                }
            }
        }

        [Column]
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                if (this._email != value)
                {
                    this._email = value;
                    this.SendPropertyChanged("Email");
                }
            }
        }

        [Column]
        public string NomeCertificadoNFe
        {
            get
            {
                return this._nomeCertificadoNFe;
            }
            set
            {
                if (this._nomeCertificadoNFe != value)
                {
                    this._nomeCertificadoNFe = value;
                    this.SendPropertyChanged("NomeCertificadoNFe");
                }
            }
        }

        [Column]
        public int CodigoRegimeTributario
        {
            get
            {
                return this._codigoRegimeTributario;
            }
            set
            {
                // Non-nullable, so 0 stands in the field until a value is assigned, and assigning
                // 0 then raises nothing.
                if (this._codigoRegimeTributario != value)
                {
                    this._codigoRegimeTributario = value;
                    this.SendPropertyChanged("CodigoRegimeTributario");
                }
            }
        }

        [Column]
        public bool ControlarComprasPorEmpenho
        {
            get
            {
                return this._controlarComprasPorEmpenho;
            }
            set
            {
                // Plain bool with no link to the other columns; the class does not check it
                // against anything else.
                if (this._controlarComprasPorEmpenho != value)
                {
                    this._controlarComprasPorEmpenho = value;
                    this.SendPropertyChanged("ControlarComprasPorEmpenho");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdEmpresaPrincipal
        {
            get
            {
                return this._idEmpresaPrincipal;
            }
            set
            {
                // Nullable key with no check that it differs from Id, so a row can hold its own
                // key here.
                if (this._idEmpresaPrincipal != value)
                {
                    this._idEmpresaPrincipal = value;
                    this.SendPropertyChanged("IdEmpresaPrincipal");
                }
            }
        }

        [Column]
        public string UrlWebServiceNFSe
        {
            get
            {
                return this._urlWebServiceNFSe;
            }
            set
            {
                // Any text is accepted; the class neither validates the address nor checks it
                // against UrlWebServiceHomologacaoNFSe.
                if (this._urlWebServiceNFSe != value)
                {
                    this._urlWebServiceNFSe = value;
                    this.SendPropertyChanged("UrlWebServiceNFSe");
                }
            }
        }

        [Column]
        public string UrlWebServiceHomologacaoNFSe
        {
            get
            {
                return this._urlWebServiceHomologacaoNFSe;
            }
            set
            {
                if (this._urlWebServiceHomologacaoNFSe != value)
                {
                    this._urlWebServiceHomologacaoNFSe = value;
                    this.SendPropertyChanged("UrlWebServiceHomologacaoNFSe");
                }
            }
        }

        [Column]
        public bool IsAmbienteDeProducaoNFSe
        {
            get
            {
                return this._isAmbienteDeProducaoNFSe;
            }
            set
            {
                // This flag and the two web service address strings are separate columns; the
                // class never chooses an address from it.
                if (this._isAmbienteDeProducaoNFSe != value)
                {
                    this._isAmbienteDeProducaoNFSe = value;
                    this.SendPropertyChanged("IsAmbienteDeProducaoNFSe");
                }
            }
        }

        [Column]
        public string SenhaWebServiceNFSe
        {
            get
            {
                return this._senhaWebServiceNFSe;
            }
            set
            {
                // Stored and compared as plain text like the other string columns, so it is
                // exposed through the getter as given.
                if (this._senhaWebServiceNFSe != value)
                {
                    this._senhaWebServiceNFSe = value;
                    this.SendPropertyChanged("SenhaWebServiceNFSe");
                }
            }
        }

        [Column]
        public bool IsPossuiIncentivoFiscalMunicipio
        {
            get
            {
                return this._isPossuiIncentivoFiscalMunicipio;
            }
            set
            {
                // Defaults to false; it is set independently of IncentivadorCultural, which is a
                // string column.
                if (this._isPossuiIncentivoFiscalMunicipio != value)
                {
                    this._isPossuiIncentivoFiscalMunicipio = value;
                    this.SendPropertyChanged("IsPossuiIncentivoFiscalMunicipio");
                }
            }
        }

        [Column]
        public string NumeroCertificadoCTe
        {
            get
            {
                return this._numeroCertificadoCTe;
            }
            set
            {
                // Kept as a string, separate from NumeroCertificadoNFSe; setting one never touches
                // the other.
                if (this._numeroCertificadoCTe != value)
                {
                    this._numeroCertificadoCTe = value;
                    this.SendPropertyChanged("NumeroCertificadoCTe");
                }
            }
        }

        [Column]
        public string Rntrc
        {
            get
            {
                return this._rntrc;
            }
            set
            {
                // Ordinal string comparison, so a value that differs only in case is a change.
                if (this._rntrc != value)
                {
                    this._rntrc = value;
                    this.SendPropertyChanged("Rntrc");
                }
            }
        }

        [Column]
        public string NumeroGGN
        {
            get
            {
                return this._numeroGGN;
            }
            set
            {
                // Last mapped column; like the others it is read and written by LINQ to SQL
                // through this accessor.
                if (this._numeroGGN != value)
                {
                    this._numeroGGN = value;
                    this.SendPropertyChanged("NumeroGGN");
                }
            }
        }
    }
}
