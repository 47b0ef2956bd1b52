/*
 * Holds one JustificativaDeDiferencaDePesagem row as a LINQ to SQL entity. It links a pesagem and
 * a usuario to a date, two decimal weights and a free text. Every property follows the same
 * pattern: the getter returns the private field, and the setter stores the value and calls the
 * inherited SendPropertyChanged only when the comparison with the stored value finds a difference.
 * Id and TimeStamp override BasicEntity members, so code working with the base type reaches these
 * mapped values.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the JustificativaDeDiferencaDePesagem table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "JustificativaDeDiferencaDePesagem")]
    public class JustificativaDeDiferencaDePesagemEntity : BasicEntity
    {
        /// <summary>
        /// The private fields are kept out of debugger views, so inspecting an instance shows only
        /// the mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPesagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoJustificadoEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _pesoJustificadoSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _texto;

        /// <summary>
        /// The key is generated by the database on insert and written back by LINQ to SQL after the
        /// submit, so it stays 0 on an unsaved instance.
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
        /// LINQ to SQL compares this version with the stored row on update or delete. If another
        /// writer changed the row first, the submit reports a change conflict instead of
        /// overwriting that row.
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
                // Reference comparison: a fresh array carrying the same bytes still replaces the
                // field and raises the notification. Null against null counts as equal.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                if (this._idPesagem != value)
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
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
        /// Unmapped by name, so the column must be called Data. An unset value is
        /// DateTime.MinValue.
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
                // DateTime inequality looks only at ticks, so a value that differs from the stored
                // one only in Kind counts as equal and the old Kind is kept.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public decimal PesoJustificadoEntrada
        {
            get
            {
                return this._pesoJustificadoEntrada;
            }
            set
            {
                // Scale is ignored: replacing 10.0 with 10.00 counts as no change and the field
                // keeps 10.0.
                if (this._pesoJustificadoEntrada != value)
                {
                    this._pesoJustificadoEntrada = value;
                    this.SendPropertyChanged("PesoJustificadoEntrada");
                }
            }
        }

        [Column]
        public decimal PesoJustificadoSaida
        {
            get
            {
                return this._pesoJustificadoSaida;
            }
            set
            {
                if (this._pesoJustificadoSaida != value)
                {
                    this._pesoJustificadoSaida = value;
                    this.SendPropertyChanged("PesoJustificadoSaida");
                }
            }
        }

        [Column]
        public string Texto
        {
            get
            {
                return this._texto;
            }
            set
            {
                // String inequality compares content ordinally, so null and an empty string
                // differ, and switching between them raises the notification.
                if (this._texto != value)
                {
                    this._texto = value;
                    this.SendPropertyChanged("Texto");
                }
            }
        }
    }
}
