/*
 * Keeps one earlier value of a participant field as a LINQ to SQL row: the owning
 * IdClienteFornecedor, the moment of change, which field and what it held. Each property wraps a
 * private field, and after an inequality check its setter stores the value and calls
 * SendPropertyChanged from BasicEntity. The string it passes is the property's name as written,
 * and that string does not follow a rename of the property.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AlteracaoParticipanteSped table: a client's or supplier's former content of a SPED participant field. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AlteracaoParticipanteSped")]
    public class AlteracaoParticipanteSpedEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idClienteFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataAlteracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoCampo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _conteudoAnterior;

        /// <summary>
        /// The key comes from the database on insert, so Id stays 0 on a new object until the row
        /// is submitted.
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
        /// Version column: updates and deletes check it, so a row edited elsewhere after loading
        /// fails the submit instead of being overwritten.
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
                // Arrays are compared by reference, so an equal copy of the bytes still triggers
                // the notification.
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
                // A plain int that is not nullable, so an entity whose IdClienteFornecedor is
                // never assigned points at id 0.
                if (this._idClienteFornecedor != value)
                {
                    this._idClienteFornecedor = value;
                    this.SendPropertyChanged("IdClienteFornecedor");
                }
            }
        }

        [Column]
        public System.DateTime DataAlteracao
        {
            get
            {
                return this._dataAlteracao;
            }
            set
            {
                if (this._dataAlteracao != value)
                {
                    this._dataAlteracao = value;
                    this.SendPropertyChanged("DataAlteracao");
                }
            }
        }

        /// <summary>
        /// NumeroDoCampo is text, so "02" and "2" are different values, and a change between them
        /// raises the event.
        /// </summary>
        [Column]
        public string NumeroDoCampo
        {
            get
            {
                return this._numeroDoCampo;
            }
            set
            {
                if (this._numeroDoCampo != value)
                {
                    this._numeroDoCampo = value;
                    this.SendPropertyChanged("NumeroDoCampo");
                }
            }
        }

        [Column]
        public string ConteudoAnterior
        {
            get
            {
                return this._conteudoAnterior;
            }
            set
            {
                // Content comparison: null and an empty string differ, so clearing
                // ConteudoAnterior either way raises a change.
                if (this._conteudoAnterior != value)
                {
                    this._conteudoAnterior = value;
                    this.SendPropertyChanged("ConteudoAnterior");
                }
            }
        }
    }
}
