/*
 * Holds one row of this table as properties over private fields, each marked with a LINQ to SQL
 * Column attribute so the DataContext reads and writes it under the property's own name. Every
 * setter runs the same three steps: compare with the stored value, store the new one, then call
 * SendPropertyChanged from BasicEntity with the property's name as a string. Id and TimeStamp
 * override BasicEntity members, so code holding the base type reaches these same fields.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AlteracaoItemSped table: a stock item's former description for the SPED files, with the period it applied in and when it was exported. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AlteracaoItemSped")]
    public class AlteracaoItemSpedEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so each value shows only once,
        /// through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataAlteracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoAnterior;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataExportacao;

        /// <summary>
        /// IsDbGenerated leaves Id to the database on insert, and LINQ to SQL copies the generated
        /// key back afterwards, so a new object reads 0 until it is submitted.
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
        /// IsVersion makes LINQ to SQL check this value on updates and deletes, so a row changed
        /// elsewhere since it was read makes the submit fail with a change conflict.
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
                // object.Equals on arrays compares references, so a new array holding the same
                // bytes still counts as a change and raises the event.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
        public System.DateTime DataAlteracao
        {
            get
            {
                return this._dataAlteracao;
            }
            set
            {
                // DateTime inequality compares ticks only, so the same clock value with a
                // different Kind is not a change.
                if (this._dataAlteracao != value)
                {
                    this._dataAlteracao = value;
                    this.SendPropertyChanged("DataAlteracao");
                }
            }
        }

        [Column]
        public string DescricaoAnterior
        {
            get
            {
                return this._descricaoAnterior;
            }
            set
            {
                // String inequality compares content, so "abc" over "abc" raises nothing, but null
                // over an empty string does, since they differ.
                if (this._descricaoAnterior != value)
                {
                    this._descricaoAnterior = value;
                    this.SendPropertyChanged("DescricaoAnterior");
                }
            }
        }

        [Column]
        public System.DateTime DataInicial
        {
            get
            {
                return this._dataInicial;
            }
            set
            {
                // DataInicial and DataFinal are set independently, and nothing here keeps the
                // start before the end.
                if (this._dataInicial != value)
                {
                    this._dataInicial = value;
                    this.SendPropertyChanged("DataInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataFinal
        {
            get
            {
                return this._dataFinal;
            }
            set
            {
                if (this._dataFinal != value)
                {
                    this._dataFinal = value;
                    this.SendPropertyChanged("DataFinal");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataExportacao
        {
            get
            {
                return this._dataExportacao;
            }
            set
            {
                // Lifted comparison on the nullable: null to a date or a date to null counts as a
                // change, and null to null does not.
                if (this._dataExportacao != value)
                {
                    this._dataExportacao = value;
                    this.SendPropertyChanged("DataExportacao");
                }
            }
        }
    }
}
