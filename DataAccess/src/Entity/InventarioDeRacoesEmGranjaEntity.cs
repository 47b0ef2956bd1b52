/*
 * Maps one InventarioDeRacoesEmGranja row for LINQ to SQL. It holds a database-generated Id, a
 * TimeStamp row version, the int keys IdGranja, IdLocalDeArmazenagem and IdAnoAgricola, and a
 * period kept as two separate ints, Ano and Mes. Each setter stores the new value, then calls
 * SendPropertyChanged with the property's name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the InventarioDeRacoesEmGranja table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "InventarioDeRacoesEmGranja")]
    public class InventarioDeRacoesEmGranjaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// These ids are plain ints with no mapped association, so reading them loads no other row.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idGranja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ano;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _mes;

        /// <summary>
        /// The database assigns this key on insert; a new instance holds 0 until then.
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
        /// Row version for LINQ to SQL conflict checks: a submit whose version no longer matches
        /// the stored row fails instead of overwriting it.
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
                // object.Equals compares the array references, not their bytes.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdGranja
        {
            get
            {
                return this._idGranja;
            }
            set
            {
                if (this._idGranja != value)
                {
                    this._idGranja = value;
                    this.SendPropertyChanged("IdGranja");
                }
            }
        }

        [Column]
        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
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
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        /// <summary>
        /// Ano and Mes are not validated or combined into a date here. A Mes of 0 or 13 is stored
        /// as given, and the pair is not checked against IdAnoAgricola.
        /// </summary>
        [Column]
        public int Ano
        {
            get
            {
                return this._ano;
            }
            set
            {
                if (this._ano != value)
                {
                    this._ano = value;
                    this.SendPropertyChanged("Ano");
                }
            }
        }

        [Column]
        public int Mes
        {
            get
            {
                return this._mes;
            }
            set
            {
                if (this._mes != value)
                {
                    this._mes = value;
                    this.SendPropertyChanged("Mes");
                }
            }
        }
    }
}
