/*
 * Carries one InsumoDeOrdemDeServico row between a LINQ to SQL DataContext and the program. The
 * Table and Column attributes tie each public property to the column of the same name, and the
 * private fields hold the values. The context fills the properties when it reads a row and writes
 * the changed ones back on submit. Id is assigned by the database, and TimeStamp is checked as the
 * row version. Each setter stores the value, then calls SendPropertyChanged with the property's
 * name as a string literal.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the InsumoDeOrdemDeServico table: a stock item a field service order applies, with its dose per hectare, the quantities and values drawn from and returned to stock. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "InsumoDeOrdemDeServico")]
    public class InsumoDeOrdemDeServicoEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) on every backing field keeps debugger windows to the public
        /// properties, so no value is listed twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoAlvoBiologico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _dosePorHectare;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _dosePorTanque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeRetirada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDevolvida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorRetirado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDevolvido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short _sequencia;

        /// <summary>
        /// IsDbGenerated leaves the key to the database. A new instance holds the int default 0,
        /// and LINQ to SQL writes the generated key into this property once the insert is
        /// submitted.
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
        /// IsVersion makes LINQ to SQL use this value to detect conflicts. An update or delete
        /// matches the row only if its version is unchanged since it was read; a mismatch fails the
        /// submit with a change conflict instead of overwriting another writer's data.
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
                // object.Equals on arrays compares references. A different array holding the same
                // bytes counts as a change, while reassigning the same array, or null over null,
                // does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdOrdemDeServico and IdItemDeEstoque are plain int keys with no mapped association, so
        /// reading this row loads no other row.
        /// </summary>
        [Column]
        public int IdOrdemDeServico
        {
            get
            {
                return this._idOrdemDeServico;
            }
            set
            {
                if (this._idOrdemDeServico != value)
                {
                    this._idOrdemDeServico = value;
                    this.SendPropertyChanged("IdOrdemDeServico");
                }
            }
        }

        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public string NomeDoAlvoBiologico
        {
            get
            {
                return this._nomeDoAlvoBiologico;
            }
            set
            {
                // String inequality compares contents, so an equal string from another instance is
                // not a change. Null and the empty string are unequal, so switching between them
                // is.
                if (this._nomeDoAlvoBiologico != value)
                {
                    this._nomeDoAlvoBiologico = value;
                    this.SendPropertyChanged("NomeDoAlvoBiologico");
                }
            }
        }

        [Column]
        public decimal DosePorHectare
        {
            get
            {
                return this._dosePorHectare;
            }
            set
            {
                // Decimal equality ignores scale: with 2.5 stored, assigning 2.50 is not a change,
                // so the field keeps 2.5 and SendPropertyChanged is not called.
                if (this._dosePorHectare != value)
                {
                    this._dosePorHectare = value;
                    // The compiler does not check this literal against the property, so renaming
                    // the property means editing the string too, or the two will no longer match.
                    this.SendPropertyChanged("DosePorHectare");
                }
            }
        }

        [Column]
        public decimal QuantidadeTotal
        {
            get
            {
                return this._quantidadeTotal;
            }
            // No sign or range check is made here, so a negative or zero quantity is stored like
            // any other value.
            set
            {
                if (this._quantidadeTotal != value)
                {
                    this._quantidadeTotal = value;
                    this.SendPropertyChanged("QuantidadeTotal");
                }
            }
        }

        [Column]
        public decimal DosePorTanque
        {
            get
            {
                return this._dosePorTanque;
            }
            set
            {
                if (this._dosePorTanque != value)
                {
                    this._dosePorTanque = value;
                    this.SendPropertyChanged("DosePorTanque");
                }
            }
        }

        [Column]
        public decimal QuantidadeRetirada
        {
            get
            {
                return this._quantidadeRetirada;
            }
            set
            {
                // QuantidadeRetirada and QuantidadeDevolvida are independent columns. Setting one
                // leaves the other and QuantidadeTotal untouched, and this class derives no net
                // amount from them.
                if (this._quantidadeRetirada != value)
                {
                    this._quantidadeRetirada = value;
                    this.SendPropertyChanged("QuantidadeRetirada");
                }
            }
        }

        [Column]
        public decimal QuantidadeDevolvida
        {
            get
            {
                return this._quantidadeDevolvida;
            }
            set
            {
                if (this._quantidadeDevolvida != value)
                {
                    this._quantidadeDevolvida = value;
                    this.SendPropertyChanged("QuantidadeDevolvida");
                }
            }
        }

        [Column]
        public decimal ValorRetirado
        {
            get
            {
                return this._valorRetirado;
            }
            set
            {
                if (this._valorRetirado != value)
                {
                    this._valorRetirado = value;
                    this.SendPropertyChanged("ValorRetirado");
                }
            }
        }

        [Column]
        public decimal ValorDevolvido
        {
            get
            {
                return this._valorDevolvido;
            }
            set
            {
                if (this._valorDevolvido != value)
                {
                    this._valorDevolvido = value;
                    this.SendPropertyChanged("ValorDevolvido");
                }
            }
        }

        /// <summary>
        /// A short, so values run from -32768 to 32767. An int source needs a cast, which in an
        /// unchecked context wraps 40000 to -25536 before this setter sees it.
        /// </summary>
        [Column]
        public short Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
                }
            }
        }
    }
}
