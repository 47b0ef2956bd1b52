/*
 * Holds one InscricaoEstadual row as a LINQ to SQL entity whose public properties map to columns
 * of the same names. Every getter returns a private field hidden from the debugger, and every
 * setter compares with != before storing and passing the literal property name to
 * SendPropertyChanged from BasicEntity. Series, automatic-numbering flags and ambiente strings
 * come in separate sets for NF/NFe, MDFe and CTe, alongside EFD and SPED settings. The class keeps
 * no rule tying these sets together. The database produces Id, and TimeStamp is the row version.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the InscricaoEstadual table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "InscricaoEstadual")]
    public class InscricaoEstadualEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger, and the matching properties show the same
        /// values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idEndereco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieNF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isNumeracaoAutomatica;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEmissaoDeNFeHabilitada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ambienteNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modoNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modoDeProcessamentoNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraContingencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _perfilEFD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContabilista;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _possuiDireitoCreditoIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _indicadorAtividadeSped;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieMDFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isNumeracaoAutomaticaMDFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ambienteMDFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serieCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isNumeracaoAutomaticaCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ambienteCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modoCTe;

        /// <summary>
        /// IsDbGenerated leaves Id out of the INSERT. LINQ to SQL writes the new key back here
        /// after SubmitChanges, so a new object reads 0 until then.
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
        /// IsVersion puts this value into the match for updates and deletes. If someone else
        /// changed the row, SubmitChanges reports a conflict instead of overwriting.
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
                // Arrays compare by reference here. A refreshed version is reported even when its
                // bytes are unchanged.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                // Numero is a string, so leading zeros and punctuation are kept as typed. Because
                // != compares exact text, the same digits with different punctuation count as a
                // change.
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                // IdEmpresa is a plain int and cannot be null. IdEndereco, by contrast, is
                // nullable and may be left empty.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public bool Ativa
        {
            get
            {
                return this._ativa;
            }
            set
            {
                // A new object starts with Ativa false. Assigning false first raises nothing.
                if (this._ativa != value)
                {
                    this._ativa = value;
                    this.SendPropertyChanged("Ativa");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdEndereco
        {
            get
            {
                return this._idEndereco;
            }
            set
            {
                // Lifted != on int?: null to null raises nothing, but null to any number, or back,
                // is a change.
                if (this._idEndereco != value)
                {
                    this._idEndereco = value;
                    this.SendPropertyChanged("IdEndereco");
                }
            }
        }

        [Column]
        public string SerieNF
        {
            get
            {
                return this._serieNF;
            }
            set
            {
                // != on strings is case-sensitive, so changing only the letter case of SerieNF is
                // reported.
                if (this._serieNF != value)
                {
                    this._serieNF = value;
                    this.SendPropertyChanged("SerieNF");
                }
            }
        }

        [Column]
        public bool IsNumeracaoAutomatica
        {
            get
            {
                return this._isNumeracaoAutomatica;
            }
            set
            {
                // This flag without a suffix sits beside SerieNF. MDFe and CTe have separate
                // flags, so changing this one leaves them untouched.
                if (this._isNumeracaoAutomatica != value)
                {
                    this._isNumeracaoAutomatica = value;
                    this.SendPropertyChanged("IsNumeracaoAutomatica");
                }
            }
        }

        [Column]
        public bool IsEmissaoDeNFeHabilitada
        {
            get
            {
                return this._isEmissaoDeNFeHabilitada;
            }
            set
            {
                // IsEmissaoDeNFeHabilitada is stored independently. Nothing here clears or
                // validates AmbienteNFe or ModoNFe when it turns false.
                if (this._isEmissaoDeNFeHabilitada != value)
                {
                    this._isEmissaoDeNFeHabilitada = value;
                    this.SendPropertyChanged("IsEmissaoDeNFeHabilitada");
                }
            }
        }

        [Column]
        public string AmbienteNFe
        {
            get
            {
                return this._ambienteNFe;
            }
            set
            {
                // AmbienteNFe, ModoNFe and ModoDeProcessamentoNFe are free strings with no list of
                // allowed values in this class, so any text, including null, is stored.
                if (this._ambienteNFe != value)
                {
                    this._ambienteNFe = value;
                    this.SendPropertyChanged("AmbienteNFe");
                }
            }
        }

        [Column]
        public string ModoNFe
        {
            get
            {
                return this._modoNFe;
            }
            set
            {
                if (this._modoNFe != value)
                {
                    this._modoNFe = value;
                    this.SendPropertyChanged("ModoNFe");
                }
            }
        }

        [Column]
        public string ModoDeProcessamentoNFe
        {
            get
            {
                return this._modoDeProcessamentoNFe;
            }
            set
            {
                if (this._modoDeProcessamentoNFe != value)
                {
                    this._modoDeProcessamentoNFe = value;
                    this.SendPropertyChanged("ModoDeProcessamentoNFe");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraContingencia
        {
            get
            {
                return this._dataEHoraContingencia;
            }
            set
            {
                // Lifted != on DateTime?: null to null raises nothing, and two readings with equal
                // ticks but different Kind also count as equal.
                if (this._dataEHoraContingencia != value)
                {
                    this._dataEHoraContingencia = value;
                    this.SendPropertyChanged("DataEHoraContingencia");
                }
            }
        }

        [Column]
        public string PerfilEFD
        {
            get
            {
                return this._perfilEFD;
            }
            set
            {
                // PerfilEFD is free text with no check of allowed values here.
                if (this._perfilEFD != value)
                {
                    this._perfilEFD = value;
                    this.SendPropertyChanged("PerfilEFD");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContabilista
        {
            get
            {
                return this._idContabilista;
            }
            set
            {
                // IdContabilista is nullable, so a row may have none. Clearing it is reported as a
                // change.
                if (this._idContabilista != value)
                {
                    this._idContabilista = value;
                    this.SendPropertyChanged("IdContabilista");
                }
            }
        }

        [Column]
        public bool PossuiDireitoCreditoIcms
        {
            get
            {
                return this._possuiDireitoCreditoIcms;
            }
            set
            {
                // PossuiDireitoCreditoIcms defaults to false on a new object.
                if (this._possuiDireitoCreditoIcms != value)
                {
                    this._possuiDireitoCreditoIcms = value;
                    this.SendPropertyChanged("PossuiDireitoCreditoIcms");
                }
            }
        }

        [Column]
        public System.Nullable<int> IndicadorAtividadeSped
        {
            get
            {
                return this._indicadorAtividadeSped;
            }
            set
            {
                // IndicadorAtividadeSped is an int? rather than a string. Null and 0 compare as
                // different, so switching between them is reported.
                if (this._indicadorAtividadeSped != value)
                {
                    this._indicadorAtividadeSped = value;
                    this.SendPropertyChanged("IndicadorAtividadeSped");
                }
            }
        }

        [Column]
        public string SerieMDFe
        {
            get
            {
                return this._serieMDFe;
            }
            set
            {
                // The MDFe series, numbering flag and ambiente are stored apart from the NF/NFe
                // ones. Setting one set never copies into another.
                if (this._serieMDFe != value)
                {
                    this._serieMDFe = value;
                    this.SendPropertyChanged("SerieMDFe");
                }
            }
        }

        [Column]
        public bool IsNumeracaoAutomaticaMDFe
        {
            get
            {
                return this._isNumeracaoAutomaticaMDFe;
            }
            set
            {
                if (this._isNumeracaoAutomaticaMDFe != value)
                {
                    this._isNumeracaoAutomaticaMDFe = value;
                    this.SendPropertyChanged("IsNumeracaoAutomaticaMDFe");
                }
            }
        }

        [Column]
        public string AmbienteMDFe
        {
            get
            {
                return this._ambienteMDFe;
            }
            set
            {
                // AmbienteMDFe is free text, independent of AmbienteNFe and AmbienteCTe.
                if (this._ambienteMDFe != value)
                {
                    this._ambienteMDFe = value;
                    this.SendPropertyChanged("AmbienteMDFe");
                }
            }
        }

        [Column]
        public string SerieCTe
        {
            get
            {
                return this._serieCTe;
            }
            set
            {
                // The CTe set mirrors the MDFe one and adds ModoCTe. Each value is stored on its
                // own.
                if (this._serieCTe != value)
                {
                    this._serieCTe = value;
                    this.SendPropertyChanged("SerieCTe");
                }
            }
        }

        [Column]
        public bool IsNumeracaoAutomaticaCTe
        {
            get
            {
                return this._isNumeracaoAutomaticaCTe;
            }
            set
            {
                if (this._isNumeracaoAutomaticaCTe != value)
                {
                    this._isNumeracaoAutomaticaCTe = value;
                    this.SendPropertyChanged("IsNumeracaoAutomaticaCTe");
                }
            }
        }

        [Column]
        public string AmbienteCTe
        {
            get
            {
                return this._ambienteCTe;
            }
            set
            {
                if (this._ambienteCTe != value)
                {
                    this._ambienteCTe = value;
                    this.SendPropertyChanged("AmbienteCTe");
                }
            }
        }

        [Column]
        public string ModoCTe
        {
            get
            {
                return this._modoCTe;
            }
            set
            {
                // ModoCTe has no MDFe counterpart. Like ModoNFe, it is a free string compared by
                // exact text.
                if (this._modoCTe != value)
                {
                    this._modoCTe = value;
                    this.SendPropertyChanged("ModoCTe");
                }
            }
        }
    }
}
