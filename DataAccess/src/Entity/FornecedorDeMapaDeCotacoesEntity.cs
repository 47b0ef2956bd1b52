/*
 * Holds one FornecedorDeMapaDeCotacoes row as a LINQ to SQL entity. The row links an IdMapa to an
 * IdFornecedor, with a Sequencia number and a contact name. Each setter stores a differing value
 * in its hidden field and then calls the inherited SendPropertyChanged with the property name. The
 * key and version columns override BasicEntity members, so base-type code can read and set them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the FornecedorDeMapaDeCotacoes table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "FornecedorDeMapaDeCotacoes")]
    public class FornecedorDeMapaDeCotacoesEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMapa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoContato;

        /// <summary>
        /// The database generates this key. LINQ to SQL fills it in after the insert is submitted.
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
        /// This version column drives LINQ to SQL's optimistic concurrency check when the row is
        /// updated or deleted.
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
                // Arrays compare by reference, so only assigning the very same array instance
                // skips the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdMapa
        {
            get
            {
                return this._idMapa;
            }
            set
            {
                // Both link ids are non-nullable ints. Every row must carry some value, and zero
                // is what a new entity holds before assignment.
                if (this._idMapa != value)
                {
                    this._idMapa = value;
                    this.SendPropertyChanged("IdMapa");
                }
            }
        }

        [Column]
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        [Column]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                // Only an actual change in the number is stored and notified. Setting 3 over 3
                // does nothing, and nothing here checks uniqueness or range.
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
                }
            }
        }

        [Column]
        public string NomeDoContato
        {
            get
            {
                return this._nomeDoContato;
            }
            set
            {
                // Ordinal string comparison: a change of letter case counts as a change, and null
                // differs from "".
                if (this._nomeDoContato != value)
                {
                    this._nomeDoContato = value;
                    this.SendPropertyChanged("NomeDoContato");
                }
            }
        }
    }
}
