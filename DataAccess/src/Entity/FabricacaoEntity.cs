/*
 * Holds one Fabricacao row for LINQ to SQL through debugger-hidden fields and mapped public
 * properties. Each setter stores its value and calls SendPropertyChanged with its property's name
 * only when the value changed. No Storage is set, so loading rows also runs these setters.
 * IdLoteDeProduto is the only member typed to accept NULL. Id and TimeStamp override base members
 * and are filled by the database.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Fabricacao table: a production run that makes a quantity of one product from raw materials.
    /// </summary>
    [Table(Name = "Fabricacao")]
    public class FabricacaoEntity : BasicEntity
    {
        /// <summary>
        /// The fields are hidden from the debugger so that inspection shows the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroProducao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagemDoProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLoteDeProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDeProduto;

        /// <summary>
        /// This database-generated key stays 0 on a new instance until LINQ to SQL writes back the
        /// inserted value.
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
        /// LINQ to SQL refreshes this version value after writes and checks it on updates to catch
        /// concurrent edits. The setter compares array references.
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

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // The comparison ignores DateTimeKind and uses ticks only, so a Kind-only change
                // is discarded.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public string NumeroProducao
        {
            get
            {
                return this._numeroProducao;
            }
            set
            {
                // The string != operator compares content ordinally. A differently cased number
                // counts as a change.
                if (this._numeroProducao != value)
                {
                    this._numeroProducao = value;
                    this.SendPropertyChanged("NumeroProducao");
                }
            }
        }

        [Column]
        public int IdProduto
        {
            get
            {
                return this._idProduto;
            }
            set
            {
                if (this._idProduto != value)
                {
                    this._idProduto = value;
                    this.SendPropertyChanged("IdProduto");
                }
            }
        }

        [Column]
        public int IdLocalDeArmazenagemDoProduto
        {
            get
            {
                return this._idLocalDeArmazenagemDoProduto;
            }
            set
            {
                if (this._idLocalDeArmazenagemDoProduto != value)
                {
                    this._idLocalDeArmazenagemDoProduto = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagemDoProduto");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLoteDeProduto
        {
            get
            {
                return this._idLoteDeProduto;
            }
            set
            {
                // The lifted != treats two nulls as equal and null versus any number as different.
                // Clearing a set lot to null therefore notifies, and null over null does not.
                if (this._idLoteDeProduto != value)
                {
                    this._idLoteDeProduto = value;
                    this.SendPropertyChanged("IdLoteDeProduto");
                }
            }
        }

        [Column]
        public decimal QuantidadeDeProduto
        {
            get
            {
                return this._quantidadeDeProduto;
            }
            set
            {
                // Scale is ignored: 2.000m over 2m is no change, and the field keeps 2.
                if (this._quantidadeDeProduto != value)
                {
                    this._quantidadeDeProduto = value;
                    this.SendPropertyChanged("QuantidadeDeProduto");
                }
            }
        }
    }
}
