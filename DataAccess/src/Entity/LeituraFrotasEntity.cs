/*
 * Holds one LeituraFrotas row as a LINQ to SQL entity. Apart from Id and TimeStamp, which it
 * overrides from BasicEntity, it stores a timestamp, a client id and three integer counts. Every
 * setter compares the incoming value with its private field and, only when they differ, stores it
 * and calls the inherited SendPropertyChanged with the property's name. Reading a property just
 * returns the field.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LeituraFrotas table: one read of a client's fleet-management data, with what it brought. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LeituraFrotas")]
    public class LeituraFrotasEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden from debugger windows, so only the properties appear when an
        /// instance is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeOrdensDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeOrcamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeTaxasDeManutencao;

        /// <summary>
        /// The database generates this key on insert, and LINQ to SQL writes it back after the
        /// submit, so a new reading holds 0 until then.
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
        /// LINQ to SQL checks this version when updating or deleting the row and reloads it after a
        /// successful submit. A copy whose version is out of date causes a change conflict.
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
                // object.Equals on arrays tests references, so assigning an equal but separate
                // array raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so a reading created without a time carries DateTime.MinValue.
        /// </summary>
        [Column]
        public System.DateTime DataEHora
        {
            get
            {
                return this._dataEHora;
            }
            set
            {
                // Only ticks are compared, so the same instant with a different DateTimeKind is
                // treated as unchanged and the old Kind stays.
                if (this._dataEHora != value)
                {
                    this._dataEHora = value;
                    this.SendPropertyChanged("DataEHora");
                }
            }
        }

        [Column]
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        /// <summary>
        /// The three counts are plain ints with no range check, so any value, including negative
        /// ones, is stored and mapped as given.
        /// </summary>
        [Column]
        public int NumeroDeOrdensDeServico
        {
            get
            {
                return this._numeroDeOrdensDeServico;
            }
            set
            {
                // A change of count, for example from 0 to 3, stores the value and raises the
                // notification, while repeating 3 does nothing.
                if (this._numeroDeOrdensDeServico != value)
                {
                    this._numeroDeOrdensDeServico = value;
                    this.SendPropertyChanged("NumeroDeOrdensDeServico");
                }
            }
        }

        [Column]
        public int NumeroDeOrcamentos
        {
            get
            {
                return this._numeroDeOrcamentos;
            }
            set
            {
                if (this._numeroDeOrcamentos != value)
                {
                    this._numeroDeOrcamentos = value;
                    this.SendPropertyChanged("NumeroDeOrcamentos");
                }
            }
        }

        [Column]
        public int NumeroDeTaxasDeManutencao
        {
            get
            {
                return this._numeroDeTaxasDeManutencao;
            }
            set
            {
                if (this._numeroDeTaxasDeManutencao != value)
                {
                    this._numeroDeTaxasDeManutencao = value;
                    this.SendPropertyChanged("NumeroDeTaxasDeManutencao");
                }
            }
        }
    }
}
