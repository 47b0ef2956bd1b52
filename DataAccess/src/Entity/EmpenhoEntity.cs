/*
 * Carries one Empenho row between LINQ to SQL and the program: a generated key, a version stamp,
 * the owning company key, two number strings, a start and end date and two decimal amounts. Every
 * setter stores the new value and calls SendPropertyChanged only when it differs from the field,
 * using the built-in comparison of its type, which decides what counts as a change for dates,
 * decimals and arrays. Nothing in the class relates one value to another, so ordering of dates or
 * limits on amounts must be checked elsewhere.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Empenho table: the public-budget commitments of a company (commitment and allocation numbers, validity and the amounts committed to parts and to services). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Empenho")]
    public class EmpenhoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Not nullable, so a new instance refers to company key 0 until it is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDotacao;
        /// <summary>
        /// Both dates start as DateTime.MinValue, because a non-nullable DateTime field defaults to
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicioVigencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataTerminoVigencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorServicos;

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
                // object.Equals compares the arrays by reference, not by content, so a new array
                // with the same bytes still raises the change.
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
                // Assigning 0 to a new instance raises nothing, since the field already holds 0.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public string NumeroEmpenho
        {
            get
            {
                return this._numeroEmpenho;
            }
            set
            {
                // The number is kept as a string, so leading zeros stay; "007" over "7" counts as
                // a change.
                if (this._numeroEmpenho != value)
                {
                    this._numeroEmpenho = value;
                    this.SendPropertyChanged("NumeroEmpenho");
                }
            }
        }

        [Column]
        public string NumeroDotacao
        {
            get
            {
                return this._numeroDotacao;
            }
            set
            {
                if (this._numeroDotacao != value)
                {
                    this._numeroDotacao = value;
                    this.SendPropertyChanged("NumeroDotacao");
                }
            }
        }

        [Column]
        public System.DateTime DataInicioVigencia
        {
            get
            {
                return this._dataInicioVigencia;
            }
            set
            {
                // DateTime inequality compares ticks only, so the same instant with a different
                // Kind counts as unchanged and the field keeps its old Kind.
                if (this._dataInicioVigencia != value)
                {
                    this._dataInicioVigencia = value;
                    this.SendPropertyChanged("DataInicioVigencia");
                }
            }
        }

        [Column]
        public System.DateTime DataTerminoVigencia
        {
            get
            {
                return this._dataTerminoVigencia;
            }
            set
            {
                // Nothing here requires this date to fall on or after DataInicioVigencia; each
                // date is set on its own.
                if (this._dataTerminoVigencia != value)
                {
                    this._dataTerminoVigencia = value;
                    this.SendPropertyChanged("DataTerminoVigencia");
                }
            }
        }

        [Column]
        public decimal ValorPecas
        {
            get
            {
                return this._valorPecas;
            }
            set
            {
                // Decimal comparison is by numeric value: 10.50 over 10.5 raises nothing and the
                // field keeps the scale of 10.5.
                if (this._valorPecas != value)
                {
                    this._valorPecas = value;
                    this.SendPropertyChanged("ValorPecas");
                }
            }
        }

        [Column]
        public decimal ValorServicos
        {
            get
            {
                return this._valorServicos;
            }
            set
            {
                // Same value comparison as ValorPecas, with no check on sign or size, so negative
                // amounts are stored as given.
                if (this._valorServicos != value)
                {
                    this._valorServicos = value;
                    this.SendPropertyChanged("ValorServicos");
                }
            }
        }
    }
}
