/*
 * Holds one row of the RequisicaoDeCompra table for LINQ to SQL, with each column in a private
 * field behind a property that calls SendPropertyChanged only when the value really changes. The
 * Column attributes name no Storage, so loading rows runs these setters. Id and TimeStamp override
 * BasicEntity members. The remaining columns, including the Uid identifier, are plain values that
 * this class never generates or validates. Status text and the two flags are independent, and no
 * setter checks them against each other.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the RequisicaoDeCompra table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "RequisicaoDeCompra")]
    public class RequisicaoDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoSolicitante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _titulo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacaoDaRequisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isCompraEncerradaManualmente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAlteracaoPermitidaAposAprovacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _comentariosDoAvaliador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid _uid;

        /// <summary>
        /// The database assigns this key on insert, and LINQ to SQL copies it back after
        /// SubmitChanges.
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
        /// Row version used by LINQ to SQL to detect concurrent edits. The comparison is by
        /// reference, so a new array with equal bytes counts as a change.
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

        /// <summary>
        /// DateTime != compares ticks only, so assigning the same instant with a different Kind
        /// raises nothing and keeps the old Kind.
        /// </summary>
        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        /// <summary>
        /// Plain integer column with no Association mapping in this class, so the related row is
        /// not loaded through it.
        /// </summary>
        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        /// <summary>
        /// Stored as free text and compared ordinally, so a case-only edit of the name raises a
        /// change.
        /// </summary>
        [Column]
        public string NomeDoSolicitante
        {
            get
            {
                return this._nomeDoSolicitante;
            }
            set
            {
                if (this._nomeDoSolicitante != value)
                {
                    this._nomeDoSolicitante = value;
                    this.SendPropertyChanged("NomeDoSolicitante");
                }
            }
        }

        [Column]
        public string Titulo
        {
            get
            {
                return this._titulo;
            }
            set
            {
                if (this._titulo != value)
                {
                    this._titulo = value;
                    this.SendPropertyChanged("Titulo");
                }
            }
        }

        /// <summary>
        /// The status is a string with no enforced set of values. Comparison is ordinal and
        /// case-sensitive, so status text must match exactly wherever it is tested.
        /// </summary>
        [Column]
        public string SituacaoDaRequisicao
        {
            get
            {
                return this._situacaoDaRequisicao;
            }
            set
            {
                if (this._situacaoDaRequisicao != value)
                {
                    this._situacaoDaRequisicao = value;
                    this.SendPropertyChanged("SituacaoDaRequisicao");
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
        /// Optional column; null-to-null is no change, and null to a value is.
        /// </summary>
        [Column]
        public System.Nullable<int> IdCentroDeCusto
        {
            get
            {
                return this._idCentroDeCusto;
            }
            set
            {
                if (this._idCentroDeCusto != value)
                {
                    this._idCentroDeCusto = value;
                    this.SendPropertyChanged("IdCentroDeCusto");
                }
            }
        }

        /// <summary>
        /// Starts as false on a new entity. No setter here links it to SituacaoDaRequisicao.
        /// </summary>
        [Column]
        public bool IsCompraEncerradaManualmente
        {
            get
            {
                return this._isCompraEncerradaManualmente;
            }
            set
            {
                if (this._isCompraEncerradaManualmente != value)
                {
                    this._isCompraEncerradaManualmente = value;
                    this.SendPropertyChanged("IsCompraEncerradaManualmente");
                }
            }
        }

        /// <summary>
        /// Also false by default. The class stores the flag but does not enforce it when other
        /// properties are set.
        /// </summary>
        [Column]
        public bool IsAlteracaoPermitidaAposAprovacao
        {
            get
            {
                return this._isAlteracaoPermitidaAposAprovacao;
            }
            set
            {
                if (this._isAlteracaoPermitidaAposAprovacao != value)
                {
                    this._isAlteracaoPermitidaAposAprovacao = value;
                    this.SendPropertyChanged("IsAlteracaoPermitidaAposAprovacao");
                }
            }
        }

        /// <summary>
        /// Ordinal string comparison, so null and "" are distinct values.
        /// </summary>
        [Column]
        public string ComentariosDoAvaliador
        {
            get
            {
                return this._comentariosDoAvaliador;
            }
            set
            {
                if (this._comentariosDoAvaliador != value)
                {
                    this._comentariosDoAvaliador = value;
                    this.SendPropertyChanged("ComentariosDoAvaliador");
                }
            }
        }

        /// <summary>
        /// Nothing in this class assigns a Guid, so a caller has to set Uid before the row is
        /// saved. Guid != compares all 16 bytes.
        /// </summary>
        [Column]
        public System.Guid Uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                if (this._uid != value)
                {
                    this._uid = value;
                    this.SendPropertyChanged("Uid");
                }
            }
        }
    }
}
