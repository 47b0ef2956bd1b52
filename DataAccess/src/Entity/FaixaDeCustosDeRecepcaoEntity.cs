/*
 * Holds one FaixaDeCustosDeRecepcao row for LINQ to SQL, with each column stored in a
 * debugger-hidden field behind a mapped property. Each setter calls SendPropertyChanged with the
 * property's name after storing a differing value. Because no Storage is declared, materialization
 * uses these setters as well. Id and TimeStamp override base members and come from the database.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the FaixaDeCustosDeRecepcao table (the moisture bands of a reception cost table). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "FaixaDeCustosDeRecepcao")]
    public class FaixaDeCustosDeRecepcaoEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden in the debugger, so only the properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTabela;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _umidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _custoPorTonelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percDeRetencao;

        /// <summary>
        /// The database generates this key. It reads 0 until the insert is submitted and written
        /// back.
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
        /// LINQ to SQL updates this version value after writes and uses it to detect conflicting
        /// updates. The setter compares arrays by reference.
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
        public int IdTabela
        {
            get
            {
                return this._idTabela;
            }
            set
            {
                // This non-nullable int cannot take NULL and defaults to 0.
                if (this._idTabela != value)
                {
                    this._idTabela = value;
                    this.SendPropertyChanged("IdTabela");
                }
            }
        }

        [Column]
        public decimal Umidade
        {
            get
            {
                return this._umidade;
            }
            set
            {
                // Decimal equality ignores trailing zeros. Setting 14.50m over 14.5m is ignored,
                // and the field keeps 14.5.
                if (this._umidade != value)
                {
                    this._umidade = value;
                    this.SendPropertyChanged("Umidade");
                }
            }
        }

        [Column]
        public decimal CustoPorTonelada
        {
            get
            {
                return this._custoPorTonelada;
            }
            set
            {
                if (this._custoPorTonelada != value)
                {
                    this._custoPorTonelada = value;
                    this.SendPropertyChanged("CustoPorTonelada");
                }
            }
        }

        [Column]
        public decimal PercDeRetencao
        {
            get
            {
                return this._percDeRetencao;
            }
            set
            {
                // Equal percentages are ignored in the same way, regardless of scale.
                if (this._percDeRetencao != value)
                {
                    this._percDeRetencao = value;
                    this.SendPropertyChanged("PercDeRetencao");
                }
            }
        }
    }
}
