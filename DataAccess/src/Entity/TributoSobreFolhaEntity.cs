/*
 * Represents one row of the table as a LINQ to SQL entity whose Column properties each wrap a
 * private field. Setters store the value and then call SendPropertyChanged from BasicEntity with
 * the property's name. No Storage field is named, so LINQ to SQL also loads rows through these
 * setters. Id and TimeStamp override BasicEntity members, so the key and row version are reachable
 * through the base type.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TributoSobreFolha table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TributoSobreFolha")]
    public class TributoSobreFolhaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _anoDeCompetencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _mesDeCompetencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeLancamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns the key on insert; until SubmitChanges reads it back, a new object
        /// reports 0.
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
        /// Row version for optimistic concurrency: LINQ to SQL checks it on update and delete and
        /// refreshes it after each write.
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
                // Arrays compare by reference here, so equal bytes in a new array still raise a
                // change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int AnoDeCompetencia
        {
            get
            {
                return this._anoDeCompetencia;
            }
            set
            {
                // Year and month are separate ints with no range check; a month of 0 or 13 passes
                // the setter and is stored as given.
                if (this._anoDeCompetencia != value)
                {
                    this._anoDeCompetencia = value;
                    this.SendPropertyChanged("AnoDeCompetencia");
                }
            }
        }

        [Column]
        public int MesDeCompetencia
        {
            get
            {
                return this._mesDeCompetencia;
            }
            set
            {
                if (this._mesDeCompetencia != value)
                {
                    this._mesDeCompetencia = value;
                    this.SendPropertyChanged("MesDeCompetencia");
                }
            }
        }

        [Column]
        public System.DateTime DataDeLancamento
        {
            get
            {
                return this._dataDeLancamento;
            }
            set
            {
                // DateTime != ignores Kind, so replacing a Local value with a Utc one of equal
                // ticks is silent.
                if (this._dataDeLancamento != value)
                {
                    this._dataDeLancamento = value;
                    this.SendPropertyChanged("DataDeLancamento");
                }
            }
        }

        [Column]
        public System.DateTime DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal equality ignores scale: 150.5 and 150.50 are equal, so that set raises
                // nothing and keeps the old scale.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
