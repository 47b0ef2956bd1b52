/*
 * Holds one ContaDoBudget row as a LINQ to SQL mapped object whose nine properties each wrap a
 * private field. A setter stores a value and calls SendPropertyChanged from BasicEntity with its
 * own property name only when the value differs from the stored one. Id and TimeStamp override
 * BasicEntity members for the generated key and row version. IdContaMae is kept only as a number:
 * this type loads no related row and checks no link between rows.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContaDoBudget table: the budget chart of accounts, a tree of up to four levels (mother account, level, order, nature, calculation base and period). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContaDoBudget")]
    public class ContaDoBudgetEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaMae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _grau;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ordem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _baseDeCalculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _competencia;

        /// <summary>
        /// Generated by the database on insert and written back by LINQ to SQL; a new, unsaved
        /// instance reads 0.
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
                // Arrays compare by reference here. Two loads of the same row give distinct
                // arrays, so assigning one instance's TimeStamp to the other raises the change
                // even when the bytes match.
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaMae
        {
            get
            {
                return this._idContaMae;
            }
            set
            {
                // Nullable comparison: null against null is equal and raises nothing, null against
                // 5 or 5 against null differs and raises, and 5 against 5 does not. A NULL column
                // loads as null.
                if (this._idContaMae != value)
                {
                    this._idContaMae = value;
                    this.SendPropertyChanged("IdContaMae");
                }
            }
        }

        [Column]
        public int Grau
        {
            get
            {
                return this._grau;
            }
            set
            {
                // Any int is accepted here, including 0 and negatives; no bound is checked by this
                // setter.
                if (this._grau != value)
                {
                    this._grau = value;
                    this.SendPropertyChanged("Grau");
                }
            }
        }

        [Column]
        public int Ordem
        {
            get
            {
                return this._ordem;
            }
            set
            {
                // Int comparison only; this class does not detect two rows sharing the same Ordem
                // value.
                if (this._ordem != value)
                {
                    this._ordem = value;
                    this.SendPropertyChanged("Ordem");
                }
            }
        }

        [Column]
        public string Natureza
        {
            get
            {
                return this._natureza;
            }
            set
            {
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
                }
            }
        }

        [Column]
        public string BaseDeCalculo
        {
            get
            {
                return this._baseDeCalculo;
            }
            set
            {
                if (this._baseDeCalculo != value)
                {
                    this._baseDeCalculo = value;
                    this.SendPropertyChanged("BaseDeCalculo");
                }
            }
        }

        [Column]
        public string Competencia
        {
            get
            {
                return this._competencia;
            }
            set
            {
                // Free text compared ordinally; no format is checked, so any string, empty or
                // null, is stored as given.
                if (this._competencia != value)
                {
                    this._competencia = value;
                    this.SendPropertyChanged("Competencia");
                }
            }
        }
    }
}
