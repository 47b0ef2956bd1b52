/*
 * Holds one ContaContabil row for LINQ to SQL. Each column sits behind a property whose setter
 * compares the incoming value with its field, stores it only on a difference and then passes the
 * property's name to the inherited SendPropertyChanged. Id is produced by the database on insert,
 * and TimeStamp is the version column checked on update and delete. Code, classification, level,
 * sequence and parent id are independent columns, none derived from another, and no association is
 * mapped, so related accounts are reached only by querying with these ids.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContaContabil table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContaContabil")]
    public class ContaContabilEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows; the two bools start false, ints at 0, and strings and
        /// nullables at null until assigned or loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _codigoReduzido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _classificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _classificacaoDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _grau;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequenciaClassificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _grupoDoDRE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _grupoDeOrcamentoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeCustoVariavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaIRPF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDaDfc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEbitda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _finalidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nivelDeAcesso;

        /// <summary>
        /// The database assigns this key on insert and LINQ to SQL writes it back through the
        /// setter, so on a new entity Id stays 0 until submit unless a caller assigned it.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals on byte arrays compares references, so a new array with identical
                // bytes replaces the stored one and raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// CodigoReduzido is a non-nullable int, and nothing in this class enforces that two
        /// accounts carry different codes.
        /// </summary>
        [Column]
        public int CodigoReduzido
        {
            get
            {
                return this._codigoReduzido;
            }
            set
            {
                if (this._codigoReduzido != value)
                {
                    this._codigoReduzido = value;
                    this.SendPropertyChanged("CodigoReduzido");
                }
            }
        }

        /// <summary>
        /// Classificacao and ClassificacaoDestino are separate strings, and setting one never
        /// copies to or compares with the other; comparison is ordinal, so "1.01" and "1.1" are
        /// different values.
        /// </summary>
        [Column]
        public string Classificacao
        {
            get
            {
                return this._classificacao;
            }
            set
            {
                if (this._classificacao != value)
                {
                    this._classificacao = value;
                    this.SendPropertyChanged("Classificacao");
                }
            }
        }

        [Column]
        public string ClassificacaoDestino
        {
            get
            {
                return this._classificacaoDestino;
            }
            set
            {
                if (this._classificacaoDestino != value)
                {
                    this._classificacaoDestino = value;
                    this.SendPropertyChanged("ClassificacaoDestino");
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

        /// <summary>
        /// Grau and SequenciaClassificacao are stored as assigned and are not computed from the
        /// Classificacao text, so changing Classificacao leaves both as they were.
        /// </summary>
        [Column]
        public int Grau
        {
            get
            {
                return this._grau;
            }
            set
            {
                if (this._grau != value)
                {
                    this._grau = value;
                    this.SendPropertyChanged("Grau");
                }
            }
        }

        [Column]
        public int SequenciaClassificacao
        {
            get
            {
                return this._sequenciaClassificacao;
            }
            set
            {
                if (this._sequenciaClassificacao != value)
                {
                    this._sequenciaClassificacao = value;
                    this.SendPropertyChanged("SequenciaClassificacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaMae
        {
            get
            {
                return this._idContaMae;
            }
            set
            {
                // Plain nullable int with no association mapped, so setting it loads no other
                // account; null to null raises nothing, while null to 3 raises IdContaMae.
                if (this._idContaMae != value)
                {
                    this._idContaMae = value;
                    this.SendPropertyChanged("IdContaMae");
                }
            }
        }

        /// <summary>
        /// Non-nullable bool defaulting to false, so a new account that never assigns Ativa is
        /// inserted with false, and assigning false again raises nothing.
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

        /// <summary>
        /// GrupoDoDRE, GrupoDeOrcamentoAgricola and TipoDeCustoVariavel take any string or null;
        /// the setter only checks that the text differs from the stored one.
        /// </summary>
        [Column]
        public string GrupoDoDRE
        {
            get
            {
                return this._grupoDoDRE;
            }
            set
            {
                if (this._grupoDoDRE != value)
                {
                    this._grupoDoDRE = value;
                    this.SendPropertyChanged("GrupoDoDRE");
                }
            }
        }

        [Column]
        public string GrupoDeOrcamentoAgricola
        {
            get
            {
                return this._grupoDeOrcamentoAgricola;
            }
            set
            {
                if (this._grupoDeOrcamentoAgricola != value)
                {
                    this._grupoDeOrcamentoAgricola = value;
                    this.SendPropertyChanged("GrupoDeOrcamentoAgricola");
                }
            }
        }

        [Column]
        public string TipoDeCustoVariavel
        {
            get
            {
                return this._tipoDeCustoVariavel;
            }
            set
            {
                if (this._tipoDeCustoVariavel != value)
                {
                    this._tipoDeCustoVariavel = value;
                    this.SendPropertyChanged("TipoDeCustoVariavel");
                }
            }
        }

        /// <summary>
        /// IdContaIRPF and IdContaDaDfc are independent nullable ints, like IdContaMae, with no
        /// association mapped.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaIRPF
        {
            get
            {
                return this._idContaIRPF;
            }
            set
            {
                if (this._idContaIRPF != value)
                {
                    this._idContaIRPF = value;
                    this.SendPropertyChanged("IdContaIRPF");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaDaDfc
        {
            get
            {
                return this._idContaDaDfc;
            }
            set
            {
                if (this._idContaDaDfc != value)
                {
                    this._idContaDaDfc = value;
                    this.SendPropertyChanged("IdContaDaDfc");
                }
            }
        }

        /// <summary>
        /// IsEbitda also defaults to false and is not derived from GrupoDoDRE or any other column.
        /// </summary>
        [Column]
        public bool IsEbitda
        {
            get
            {
                return this._isEbitda;
            }
            set
            {
                if (this._isEbitda != value)
                {
                    this._isEbitda = value;
                    this.SendPropertyChanged("IsEbitda");
                }
            }
        }

        /// <summary>
        /// Finalidade and NivelDeAcesso are free strings here: this class applies no list of
        /// allowed values, and a change in letter case alone counts as a difference.
        /// </summary>
        [Column]
        public string Finalidade
        {
            get
            {
                return this._finalidade;
            }
            set
            {
                if (this._finalidade != value)
                {
                    this._finalidade = value;
                    this.SendPropertyChanged("Finalidade");
                }
            }
        }

        [Column]
        public string NivelDeAcesso
        {
            get
            {
                return this._nivelDeAcesso;
            }
            set
            {
                if (this._nivelDeAcesso != value)
                {
                    this._nivelDeAcesso = value;
                    this.SendPropertyChanged("NivelDeAcesso");
                }
            }
        }
    }
}
