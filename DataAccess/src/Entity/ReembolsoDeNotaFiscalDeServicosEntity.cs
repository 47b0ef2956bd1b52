/*
 * Holds one row of the ReembolsoDeNotaFiscalDeServicos table for LINQ to SQL, with one property
 * per column that calls SendPropertyChanged only on a real change. The Column attributes name no
 * Storage, so loading rows runs these setters. The three amounts are stored independently, and
 * nothing here computes one from the others. Id and TimeStamp override BasicEntity members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ReembolsoDeNotaFiscalDeServicos table (expenses a service invoice bills back to the customer). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ReembolsoDeNotaFiscalDeServicos")]
    public class ReembolsoDeNotaFiscalDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoReembolso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquido;

        /// <summary>
        /// The key is generated by the database and copied back after SubmitChanges.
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
        /// Row version used in the update and delete checks. Arrays are compared by reference, so
        /// an equal copy counts as a change.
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

        /// <summary>
        /// Plain integer with no Association mapping here, so it does not load the related row.
        /// </summary>
        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                // Static object.Equals returns false when only one side is null and otherwise uses
                // string.Equals, so it behaves like the ordinal != used elsewhere. "x" to "X" is a
                // change.
                if (!object.Equals(this._descricao, value))
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so 50.0m after 50.00m raises nothing and the old scale
        /// is kept.
        /// </summary>
        [Column]
        public decimal ValorDoReembolso
        {
            get
            {
                return this._valorDoReembolso;
            }
            set
            {
                if (this._valorDoReembolso != value)
                {
                    this._valorDoReembolso = value;
                    this.SendPropertyChanged("ValorDoReembolso");
                }
            }
        }

        [Column]
        public decimal ValorDoDesconto
        {
            get
            {
                return this._valorDoDesconto;
            }
            set
            {
                if (this._valorDoDesconto != value)
                {
                    this._valorDoDesconto = value;
                    this.SendPropertyChanged("ValorDoDesconto");
                }
            }
        }

        /// <summary>
        /// Stored exactly as assigned. For example, setting ValorDoReembolso to 100 and
        /// ValorDoDesconto to 10 leaves ValorLiquido unchanged until a caller sets it, for instance
        /// to 90.
        /// </summary>
        [Column]
        public decimal ValorLiquido
        {
            get
            {
                return this._valorLiquido;
            }
            set
            {
                if (this._valorLiquido != value)
                {
                    this._valorLiquido = value;
                    this.SendPropertyChanged("ValorLiquido");
                }
            }
        }
    }
}
