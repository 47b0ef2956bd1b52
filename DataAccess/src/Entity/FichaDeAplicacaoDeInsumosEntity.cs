/*
 * Describes one input-application sheet row for LINQ to SQL. Eight private fields back eight
 * mapped properties, whose setters call SendPropertyChanged with the property name only when the
 * value really changes. IdAnoAgricola, IdFazenda and IdLocalDeArmazenagem are plain int and so
 * always hold a number, unlike the nullable IdAnoAgricola on FaturaEntity. DataAtualizacao is the
 * only nullable column. Id and TimeStamp override BasicEntity members for the key and the version.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the FichaDeAplicacaoDeInsumos table: the sheet of one day's input applications of a farm, drawn from one storage place. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "FichaDeAplicacaoDeInsumos")]
    public class FichaDeAplicacaoDeInsumosEntity : BasicEntity
    {
        /// <summary>
        /// Kept out of debugger views, so inspection shows the properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaAplicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoAutor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataAtualizacao;

        /// <summary>
        /// The database fills this on insert and LINQ to SQL copies it back after SubmitChanges; a
        /// sheet not yet submitted has Id 0.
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
        /// LINQ to SQL uses this for optimistic concurrency: an update whose stored version no
        /// longer matches the row fails with a change conflict.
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
                // object.Equals on two arrays is reference equality, so a new array with the same
                // bytes raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // As a plain int, this key cannot be cleared. It reads 0 until set, and assigning
                // 0 to a fresh sheet sends nothing.
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public int IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                if (this._idFazenda != value)
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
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
        public System.DateTime DataDaAplicacao
        {
            get
            {
                return this._dataDaAplicacao;
            }
            set
            {
                // Only ticks are compared, so the same instant with a different DateTime Kind is
                // no change and the old Kind is kept.
                if (this._dataDaAplicacao != value)
                {
                    this._dataDaAplicacao = value;
                    this.SendPropertyChanged("DataDaAplicacao");
                }
            }
        }

        [Column]
        public string NomeDoAutor
        {
            get
            {
                return this._nomeDoAutor;
            }
            set
            {
                // String comparison is ordinal and case-sensitive, so changing only the letter
                // case of the name still counts as a change.
                if (this._nomeDoAutor != value)
                {
                    this._nomeDoAutor = value;
                    this.SendPropertyChanged("NomeDoAutor");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataAtualizacao
        {
            get
            {
                return this._dataAtualizacao;
            }
            set
            {
                // Null to a value, or a value to null, raises the notification; null to null does
                // not. Nothing here sets this column when other columns change.
                if (this._dataAtualizacao != value)
                {
                    this._dataAtualizacao = value;
                    this.SendPropertyChanged("DataAtualizacao");
                }
            }
        }
    }
}
