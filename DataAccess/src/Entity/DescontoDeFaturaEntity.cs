/*
 * Maps a DescontoDeFatura row through LINQ to SQL attributes; each row links an IdFatura to an
 * IdContaContabil with a NomeDoDesconto, a Percentagem and a Valor. The properties wrap private
 * fields, and each setter calls BasicEntity's SendPropertyChanged with the property name after
 * storing a changed value. Id is database-generated and TimeStamp is the version LINQ to SQL
 * checks on update and delete.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the DescontoDeFatura table (the discounts and withholdings of an invoice, each against a ledger account). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "DescontoDeFatura")]
    public class DescontoDeFaturaEntity : BasicEntity
    {
        /// <summary>
        /// Fields are hidden from the debugger's variable views; the properties above them are what
        /// shows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns the key on insert; LINQ to SQL excludes it from the INSERT and
        /// fills it back in afterwards.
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
                // object.Equals on byte arrays compares references, so a fresh array holding the
                // same version bytes still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdFatura and IdContaContabil are non-nullable ints, so a new entity starts with both at
        /// 0 until they are assigned.
        /// </summary>
        [Column]
        public int IdFatura
        {
            get
            {
                return this._idFatura;
            }
            set
            {
                if (this._idFatura != value)
                {
                    this._idFatura = value;
                    this.SendPropertyChanged("IdFatura");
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
        public string NomeDoDesconto
        {
            get
            {
                return this._nomeDoDesconto;
            }
            set
            {
                // Ordinal, case-sensitive string comparison: changing "abc" to "ABC" counts as a
                // change, while reassigning an equal string does not.
                if (this._nomeDoDesconto != value)
                {
                    this._nomeDoDesconto = value;
                    this.SendPropertyChanged("NomeDoDesconto");
                }
            }
        }

        /// <summary>
        /// Percentagem and Valor are stored independently; this class does not derive one from the
        /// other, so setting Percentagem leaves Valor as it was.
        /// </summary>
        [Column]
        public decimal Percentagem
        {
            get
            {
                return this._percentagem;
            }
            set
            {
                // Compared by value: 5.00m assigned over 5m is unchanged, and the stored scale
                // stays that of 5m.
                if (this._percentagem != value)
                {
                    this._percentagem = value;
                    this.SendPropertyChanged("Percentagem");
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
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
