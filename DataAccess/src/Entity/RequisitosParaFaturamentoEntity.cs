/*
 * Holds one RequisitosParaFaturamento row for LINQ to SQL: a database-generated Id, a row version,
 * the customer in IdCliente and four yes/no flags. Values go in and out through the property
 * setters. Each setter compares the new value with its private field, stores it, then calls the
 * inherited SendPropertyChanged with the property's name as a literal.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the RequisitosParaFaturamento table: what a customer requires before it can be billed. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "RequisitosParaFaturamento")]
    public class RequisitosParaFaturamentoEntity : BasicEntity
    {
        /// <summary>
        /// Fields are hidden from the debugger, so variable windows list only the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _autorizacaoDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _notaFiscalEmPdf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _notaFiscalEmXml;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _requisicaoDeServicoExterno;

        /// <summary>
        /// LINQ to SQL leaves this column out of inserts and copies the database-assigned key back
        /// through this setter. Id therefore changes from 0 on a newly inserted object.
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
        /// Checked on update and delete for optimistic concurrency, and refreshed after each write.
        /// object.Equals compares array references, so an equal but separate byte array still
        /// counts as a change.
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
        /// Non-nullable int. A new entity holds 0 here until it is set, and a database NULL cannot
        /// be loaded into it.
        /// </summary>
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
        /// The bool flags default to false. Assigning false to a fresh entity changes nothing and
        /// raises nothing, while assigning true stores and notifies.
        /// </summary>
        [Column]
        public bool AutorizacaoDeServico
        {
            get
            {
                return this._autorizacaoDeServico;
            }
            set
            {
                if (this._autorizacaoDeServico != value)
                {
                    this._autorizacaoDeServico = value;
                    this.SendPropertyChanged("AutorizacaoDeServico");
                }
            }
        }

        [Column]
        public bool NotaFiscalEmPdf
        {
            get
            {
                return this._notaFiscalEmPdf;
            }
            set
            {
                if (this._notaFiscalEmPdf != value)
                {
                    this._notaFiscalEmPdf = value;
                    this.SendPropertyChanged("NotaFiscalEmPdf");
                }
            }
        }

        [Column]
        public bool NotaFiscalEmXml
        {
            get
            {
                return this._notaFiscalEmXml;
            }
            set
            {
                if (this._notaFiscalEmXml != value)
                {
                    this._notaFiscalEmXml = value;
                    this.SendPropertyChanged("NotaFiscalEmXml");
                }
            }
        }

        /// <summary>
        /// Like the other flags, this one is independent. This class does not require any
        /// combination of the four to be set.
        /// </summary>
        [Column]
        public bool RequisicaoDeServicoExterno
        {
            get
            {
                return this._requisicaoDeServicoExterno;
            }
            set
            {
                if (this._requisicaoDeServicoExterno != value)
                {
                    this._requisicaoDeServicoExterno = value;
                    this.SendPropertyChanged("RequisicaoDeServicoExterno");
                }
            }
        }
    }
}
