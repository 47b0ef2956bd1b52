/*
 * Holds one row of the ItemDeNotaFiscalDeServicos table as a LINQ to SQL entity, with each column
 * held in a private field behind a public property. Every setter compares the incoming value with
 * the stored one and, only when they differ, stores it and calls the base class's
 * SendPropertyChanged with the property's name. No property reads or writes another, so the class
 * keeps no rule between columns. The base class BasicEntity declares Id and TimeStamp, which this
 * class overrides to bind them to the key and version columns.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeNotaFiscalDeServicos table (the services a service invoice bills, each from its billable item). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeNotaFiscalDeServicos")]
    public class ItemDeNotaFiscalDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable views, so a watch on an
        /// instance shows only the mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFaturavel;

        /// <summary>
        /// The database assigns the key on insert, so a new item keeps its default of 0 until LINQ
        /// to SQL writes the generated value back after submit.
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
                // Assigning the same key again is a no-op and calls no change notification.
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// A version column, which LINQ to SQL checks on update and delete to detect that the row
        /// changed since it was read.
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
                // For byte arrays object.Equals compares references, so a new array with the same
                // bytes still counts as a change and is stored and reported.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so an item created in code carries 0 here until its invoice's id is
        /// assigned.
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

        /// <summary>
        /// Nullable, so the item may exist without a linked service; the same holds for IdContrato
        /// and IdFaturavel below.
        /// </summary>
        [Column]
        public System.Nullable<int> IdServico
        {
            get
            {
                return this._idServico;
            }
            set
            {
                // The lifted != treats null and null as equal and null and any number as
                // different, so clearing a set link is reported but clearing an empty one is not.
                if (this._idServico != value)
                {
                    this._idServico = value;
                    this.SendPropertyChanged("IdServico");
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
                // object.Equals on strings compares their text, so assigning an equal string held
                // in another instance is not reported.
                if (!object.Equals(this._descricao, value))
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal != compares numeric value and ignores scale, so assigning 2.00 over a
                // stored 2.0 keeps 2.0 and calls nothing.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public string UnidadeDeMedida
        {
            get
            {
                return this._unidadeDeMedida;
            }
            set
            {
                if (!object.Equals(this._unidadeDeMedida, value))
                {
                    this._unidadeDeMedida = value;
                    this.SendPropertyChanged("UnidadeDeMedida");
                }
            }
        }

        [Column]
        public decimal ValorUnitario
        {
            get
            {
                return this._valorUnitario;
            }
            set
            {
                if (this._valorUnitario != value)
                {
                    this._valorUnitario = value;
                    this.SendPropertyChanged("ValorUnitario");
                }
            }
        }

        /// <summary>
        /// Stored as given: setting Quantidade or ValorUnitario does not recompute it, so a caller
        /// changing either must set this too if it is meant to match, for example 3 × 10.50 =
        /// 31.50.
        /// </summary>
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

        [Column]
        public System.Nullable<int> IdContrato
        {
            get
            {
                return this._idContrato;
            }
            set
            {
                if (this._idContrato != value)
                {
                    this._idContrato = value;
                    this.SendPropertyChanged("IdContrato");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFaturavel
        {
            get
            {
                return this._idFaturavel;
            }
            set
            {
                if (this._idFaturavel != value)
                {
                    this._idFaturavel = value;
                    this.SendPropertyChanged("IdFaturavel");
                }
            }
        }
    }
}
