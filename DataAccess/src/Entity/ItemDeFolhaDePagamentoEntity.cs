/*
 * Maps one ItemDeFolhaDePagamento row for LINQ to SQL: a database-generated Id, a TimeStamp row
 * version checked on update and delete, and IdFolha, IdContaContabil, Natureza and Valor as plain
 * columns. The properties are the path LINQ to SQL uses to read and write each value, so loading a
 * row runs the setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeFolhaDePagamento table: a debit or credit (Natureza) of a payroll (IdFolha) on an account. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeFolhaDePagamento")]
    public class ItemDeFolhaDePagamentoEntity : BasicEntity
    {
        /// <summary>
        /// Fields are hidden from debugger windows, so each value appears once, through its
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFolha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// This is a database-generated key. LINQ to SQL leaves it out of the insert and writes the
        /// new value back through this setter.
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

        /// <summary>
        /// No association is declared on IdFolha or IdContaContabil. Both start at 0 on a new
        /// entity and are written as 0 unless they are set.
        /// </summary>
        [Column]
        public int IdFolha
        {
            get
            {
                return this._idFolha;
            }
            set
            {
                if (this._idFolha != value)
                {
                    this._idFolha = value;
                    this.SendPropertyChanged("IdFolha");
                }
            }
        }

        [Column]
        public int IdContaContabil
        {
            get
            {
                return this._idContaContabil;
            }
            set
            {
                if (this._idContaContabil != value)
                {
                    this._idContaContabil = value;
                    this.SendPropertyChanged("IdContaContabil");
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
                // Any string is accepted, including null, which is written as NULL. The comparison
                // is ordinal, so "D" and "d" are different values.
                if (this._natureza != value)
                {
                    this._natureza = value;
                    this.SendPropertyChanged("Natureza");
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
                // There is no sign or range check, so a negative amount is stored as given.
                // Assigning 10.00 over a stored 10.0 is no change, because decimal equality
                // ignores scale.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
