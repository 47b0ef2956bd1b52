/*
 * Carries one Arquivo row for LINQ to SQL, including a byte[] Dados column next to its descriptive
 * columns. No Column names a Storage field or sets IsDelayLoaded, so every query that loads this
 * entity reads Dados along with the rest and passes each value through its setter. Each setter
 * compares with its field, stores a differing value and then calls SendPropertyChanged with the
 * property name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Arquivo table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Arquivo")]
    public class ArquivoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Holds the row version filled by the database; it is null on a new entity unless
        /// assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        /// <summary>
        /// Nullable, so a row may carry no value here, unlike the non-nullable IdTipoDeDocumento
        /// and IdUsuario, which default to 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPasta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipoDeDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tamanho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _arquivadoEm;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _extensao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _comentarios;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _dados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;

        /// <summary>
        /// A database-generated key; after SubmitChanges LINQ to SQL writes it back through this
        /// setter.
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
        /// As the version member, TimeStamp alone decides update conflicts, so the large Dados
        /// value is not compared in the WHERE clause of an UPDATE.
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdPasta
        {
            get
            {
                return this._idPasta;
            }
            set
            {
                if (this._idPasta != value)
                {
                    this._idPasta = value;
                    this.SendPropertyChanged("IdPasta");
                }
            }
        }

        [Column]
        public int IdTipoDeDocumento
        {
            get
            {
                return this._idTipoDeDocumento;
            }
            set
            {
                if (this._idTipoDeDocumento != value)
                {
                    this._idTipoDeDocumento = value;
                    this.SendPropertyChanged("IdTipoDeDocumento");
                }
            }
        }

        /// <summary>
        /// Tamanho is set on its own: nothing here keeps it equal to Dados.Length, so replacing
        /// Dados leaves Tamanho unchanged unless the caller sets it too.
        /// </summary>
        [Column]
        public int Tamanho
        {
            get
            {
                return this._tamanho;
            }
            set
            {
                if (this._tamanho != value)
                {
                    this._tamanho = value;
                    this.SendPropertyChanged("Tamanho");
                }
            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }

        /// <summary>
        /// A non-nullable DateTime: it holds DateTime.MinValue until set, and because comparison
        /// uses ticks only, a Kind-only difference is not stored.
        /// </summary>
        [Column]
        public System.DateTime ArquivadoEm
        {
            get
            {
                return this._arquivadoEm;
            }
            set
            {
                if (this._arquivadoEm != value)
                {
                    this._arquivadoEm = value;
                    this.SendPropertyChanged("ArquivadoEm");
                }
            }
        }

        [Column]
        public string Extensao
        {
            get
            {
                return this._extensao;
            }
            set
            {
                if (this._extensao != value)
                {
                    this._extensao = value;
                    this.SendPropertyChanged("Extensao");
                }
            }
        }

        [Column]
        public string Comentarios
        {
            get
            {
                return this._comentarios;
            }
            set
            {
                // String equality is ordinal and case-sensitive, so an edit that only changes
                // letter case is stored; setting null over null is not.
                if (this._comentarios != value)
                {
                    this._comentarios = value;
                    this.SendPropertyChanged("Comentarios");
                }
            }
        }

        [Column]
        public byte[] Dados
        {
            get
            {
                return this._dados;
            }
            set
            {
                // object.Equals compares array references: assigning a new array with identical
                // bytes is a change. Editing the current array in place never passes through this
                // setter, so it is not reported.
                if (!object.Equals(this._dados, value))
                {
                    this._dados = value;
                    this.SendPropertyChanged("Dados");
                }
            }
        }

        /// <summary>
        /// Origem and IdOrigem are independent: either can be null while the other is set, and no
        /// Association ties them to another entity.
        /// </summary>
        [Column]
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                // The lifted comparison makes null to 0 a change, while 0 to 0 is not.
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }
    }
}
