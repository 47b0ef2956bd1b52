/*
 * Maps a Cultura row through LINQ to SQL attributes: a Nome, an Ativo flag, a unit id, three
 * nullable Conta ids and two conversion figures. Every property pairs a private field with a
 * setter that assigns a changed value and then calls BasicEntity's SendPropertyChanged. No Column
 * names a Storage field, so LINQ to SQL goes through these property accessors, and loading a row
 * from the database runs the setters as well. A loaded value equal to the field's default (0,
 * null, false) is therefore skipped and raises no notification.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Cultura table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Cultura")]
    public class CulturaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger's variable windows; inspect the properties
        /// instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _comercial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _cobertura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCulturasEmFormacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCmv;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDeReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _fatorDeConversaoBushelSaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoEspecifico;

        /// <summary>
        /// The key is generated by the database: a value set on a new entity is not sent on insert
        /// and is replaced by the generated one after SubmitChanges.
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
        /// Row-version column used by LINQ to SQL for optimistic concurrency on update and delete.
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
                // Byte arrays compare by reference here, so a new array with the same bytes is
                // still treated as a change.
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
                // Ordinal, case-sensitive comparison: null and "" differ, and so do "abc" and
                // "ABC", so each of those swaps notifies.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        /// <summary>
        /// Comercial and Cobertura are plain ints with no range check here; any int, negatives
        /// included, is stored as given.
        /// </summary>
        [Column]
        public int Comercial
        {
            get
            {
                return this._comercial;
            }
            set
            {
                if (this._comercial != value)
                {
                    this._comercial = value;
                    this.SendPropertyChanged("Comercial");
                }
            }
        }

        [Column]
        public int Cobertura
        {
            get
            {
                return this._cobertura;
            }
            set
            {
                if (this._cobertura != value)
                {
                    this._cobertura = value;
                    this.SendPropertyChanged("Cobertura");
                }
            }
        }

        [Column]
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                // A new object holds false, so loading a row with Ativo false leaves the field
                // untouched and raises nothing; only true triggers SendPropertyChanged during
                // load.
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        /// <summary>
        /// Non-nullable, unlike the three Conta ids below, so every row carries a unit id, 0
        /// included.
        /// </summary>
        [Column]
        public int IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (this._idUnidadeDeMedida != value)
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }

        /// <summary>
        /// The three Conta ids are nullable and independent, so any of them may stay unset while
        /// the others are filled.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaCulturasEmFormacao
        {
            get
            {
                return this._idContaCulturasEmFormacao;
            }
            set
            {
                if (this._idContaCulturasEmFormacao != value)
                {
                    this._idContaCulturasEmFormacao = value;
                    this.SendPropertyChanged("IdContaCulturasEmFormacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaCmv
        {
            get
            {
                return this._idContaCmv;
            }
            set
            {
                if (this._idContaCmv != value)
                {
                    this._idContaCmv = value;
                    this.SendPropertyChanged("IdContaCmv");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaDeReceita
        {
            get
            {
                return this._idContaDeReceita;
            }
            set
            {
                if (this._idContaDeReceita != value)
                {
                    this._idContaDeReceita = value;
                    this.SendPropertyChanged("IdContaDeReceita");
                }
            }
        }

        /// <summary>
        /// The factor is decimal while PesoEspecifico is int; no check here keeps either positive,
        /// so 0 and negatives are accepted.
        /// </summary>
        [Column]
        public decimal FatorDeConversaoBushelSaca
        {
            get
            {
                return this._fatorDeConversaoBushelSaca;
            }
            set
            {
                // Value comparison: 0.50m assigned over 0.5m counts as unchanged, and the field
                // keeps 0.5m.
                if (this._fatorDeConversaoBushelSaca != value)
                {
                    this._fatorDeConversaoBushelSaca = value;
                    this.SendPropertyChanged("FatorDeConversaoBushelSaca");
                }
            }
        }

        [Column]
        public int PesoEspecifico
        {
            get
            {
                return this._pesoEspecifico;
            }
            set
            {
                // Whole numbers only; a fractional figure has to be rounded by the caller before
                // assignment.
                if (this._pesoEspecifico != value)
                {
                    this._pesoEspecifico = value;
                    this.SendPropertyChanged("PesoEspecifico");
                }
            }
        }
    }
}
