/*
 * Holds one row of the ManutencaoDeAtivoFixo table for LINQ to SQL, each [Column] property mapped
 * to a column of the same name and read and written through its accessors. Every setter compares
 * the incoming value with its private field, stores it, then calls the inherited
 * SendPropertyChanged with the property name. Id and TimeStamp override BasicEntity members and
 * carry the key and row-version roles. DataReferencia, IdItemDeImobilizado and IdAnoAgricola are
 * non-nullable, so an entity built in code and never given them holds DateTime.MinValue and 0;
 * HorimetroOdometro and IdFornecedor may be null.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ManutencaoDeAtivoFixo table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ManutencaoDeAtivoFixo")]
    public class ManutencaoDeAtivoFixoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado;
        /// <summary>
        /// Non-nullable DateTime: until set it holds DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _notas;
        /// <summary>
        /// Nullable, so a row may lack this value; null to 0 counts as a change because the lifted
        /// comparison separates null from any number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _horimetroOdometro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;

        /// <summary>
        /// Database-generated key: 0 on a new entity unless set, then filled in by LINQ to SQL
        /// after the insert is submitted.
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
                // object.Equals compares the arrays by reference, so a new array with identical
                // bytes still raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                // String comparison is by content, so repeating the same text raises nothing.
                if (this._tipo != value)
                {
                    this._tipo = value;
                    this.SendPropertyChanged("Tipo");
                }
            }
        }

        [Column]
        public int IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        [Column]
        public System.DateTime DataReferencia
        {
            get
            {
                return this._dataReferencia;
            }
            set
            {
                // Compares ticks only, so a DateTime that differs just in Kind raises no change.
                if (this._dataReferencia != value)
                {
                    this._dataReferencia = value;
                    this.SendPropertyChanged("DataReferencia");
                }
            }
        }

        [Column]
        public string Notas
        {
            get
            {
                return this._notas;
            }
            set
            {
                if (this._notas != value)
                {
                    this._notas = value;
                    this.SendPropertyChanged("Notas");
                }
            }
        }

        [Column]
        public System.Nullable<int> HorimetroOdometro
        {
            get
            {
                return this._horimetroOdometro;
            }
            set
            {
                // Example: 1200 to 1200 raises nothing, 1200 to null raises HorimetroOdometro.
                if (this._horimetroOdometro != value)
                {
                    this._horimetroOdometro = value;
                    this.SendPropertyChanged("HorimetroOdometro");
                }
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                // Non-nullable int: it holds 0 unless set.
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                // Nullable, so a row need not name an IdFornecedor; null over null raises nothing.
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }
    }
}
