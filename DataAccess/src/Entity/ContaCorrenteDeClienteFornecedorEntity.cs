/*
 * Holds one row of the ContaCorrenteDeClienteFornecedor table for LINQ to SQL, with one private
 * field behind each mapped property. Each getter returns its field. Each setter compares the new
 * value with the field and, only when they differ, stores it and then calls SendPropertyChanged
 * with the property's own name. Id and TimeStamp override members of BasicEntity. The four other
 * columns take their column names from their property names, because their Column attributes set
 * no Name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContaCorrenteDeClienteFornecedor table: a bank account of a customer or supplier. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContaCorrenteDeClienteFornecedor")]
    public class ContaCorrenteDeClienteFornecedorEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from debugger variable windows, so
        /// inspecting an instance shows only the mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idClienteFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBanco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _agencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaConta;

        /// <summary>
        /// The database assigns Id on insert, and until then it holds the default 0. Assigning 0 to
        /// a new instance therefore changes nothing and raises nothing.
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
        /// As a version column, TimeStamp takes part in LINQ to SQL's optimistic concurrency check
        /// on update and delete. object.Equals on two byte arrays compares references, so a new
        /// array with the same bytes still counts as a change.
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
        public int IdClienteFornecedor
        {
            get
            {
                return this._idClienteFornecedor;
            }
            set
            {
                if (this._idClienteFornecedor != value)
                {
                    this._idClienteFornecedor = value;
                    this.SendPropertyChanged("IdClienteFornecedor");
                }
            }
        }

        [Column]
        public int IdBanco
        {
            get
            {
                return this._idBanco;
            }
            set
            {
                if (this._idBanco != value)
                {
                    this._idBanco = value;
                    this.SendPropertyChanged("IdBanco");
                }
            }
        }

        [Column]
        public string Agencia
        {
            get
            {
                return this._agencia;
            }
            set
            {
                // String inequality compares text, so setting an equal string held in another
                // instance raises nothing. Null and an empty string count as different values.
                if (this._agencia != value)
                {
                    this._agencia = value;
                    this.SendPropertyChanged("Agencia");
                }
            }
        }

        [Column]
        public string NumeroDaConta
        {
            get
            {
                return this._numeroDaConta;
            }
            set
            {
                if (this._numeroDaConta != value)
                {
                    this._numeroDaConta = value;
                    this.SendPropertyChanged("NumeroDaConta");
                }
            }
        }
    }
}
