/*
 * Maps one row of this table to an object for LINQ to SQL, pairing each private field with a
 * public property that carries the column mapping. Reads return the field; a write compares with
 * the held value and, only on a difference, stores it and passes the property's name to
 * SendPropertyChanged from BasicEntity. The Column attributes give no Storage, so LINQ to SQL also
 * fills the object through these setters when it loads a row, and loading passes through the same
 * guard.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Cobertura table (breeding of an animal, recorded at a weighing/vaccination). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Cobertura")]
    public class CoberturaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger views so each value appears once, under its
        /// mapped property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnimal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaCobertura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoTouro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPesagemVacinacao;

        /// <summary>
        /// The database generates the key on insert, so a value set before inserting is not sent.
        /// After SubmitChanges, LINQ to SQL writes the generated key back through this setter.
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
        public int IdAnimal
        {
            get
            {
                return this._idAnimal;
            }
            set
            {
                if (this._idAnimal != value)
                {
                    this._idAnimal = value;
                    this.SendPropertyChanged("IdAnimal");
                }
            }
        }

        [Column]
        public System.DateTime DataDaCobertura
        {
            get
            {
                return this._dataDaCobertura;
            }
            set
            {
                // DateTime inequality compares ticks only. A value that differs just in Kind, such
                // as the same clock reading marked Utc instead of Local, counts as unchanged and
                // raises nothing.
                if (this._dataDaCobertura != value)
                {
                    this._dataDaCobertura = value;
                    this.SendPropertyChanged("DataDaCobertura");
                }
            }
        }

        [Column]
        public string NomeDoTouro
        {
            get
            {
                return this._nomeDoTouro;
            }
            set
            {
                if (this._nomeDoTouro != value)
                {
                    this._nomeDoTouro = value;
                    this.SendPropertyChanged("NomeDoTouro");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdPesagemVacinacao
        {
            get
            {
                return this._idPesagemVacinacao;
            }
            set
            {
                // The comparison on nullable ints is lifted: null against null is equal and null
                // against 5 is different. Clearing the value from 5 to null therefore stores it
                // and raises the change.
                if (this._idPesagemVacinacao != value)
                {
                    this._idPesagemVacinacao = value;
                    this.SendPropertyChanged("IdPesagemVacinacao");
                }
            }
        }
    }
}
