/*
 * Holds one row of the MedicaoDeServico table for LINQ to SQL, each [Column] property mapped to a
 * same-named column and read and written through its accessors. Every setter compares, stores,
 * then calls the inherited SendPropertyChanged with the property name. The row pairs one
 * IdItemDeOrdemDeCompra with a DataDeRealizacao, a decimal QuantidadeMedida, an int Aprovacao and
 * a Justificativa string. Id and TimeStamp override BasicEntity members and carry the key and
 * row-version roles.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the MedicaoDeServico table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "MedicaoDeServico")]
    public class MedicaoDeServicoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeOrdemDeCompra;
        /// <summary>
        /// Non-nullable DateTime: holds DateTime.MinValue until set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeRealizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeMedida;
        /// <summary>
        /// Plain int with no meaning for its values defined here; it holds 0 until set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _aprovacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _justificativa;

        /// <summary>
        /// Database-generated key: 0 on a new entity unless set, filled in after the insert is
        /// submitted.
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
        /// Row-version column LINQ to SQL checks for optimistic concurrency on update and delete.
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
                // Array comparison is by reference, so equal bytes in a new array still raise
                // TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdItemDeOrdemDeCompra
        {
            get
            {
                return this._idItemDeOrdemDeCompra;
            }
            set
            {
                if (this._idItemDeOrdemDeCompra != value)
                {
                    this._idItemDeOrdemDeCompra = value;
                    this.SendPropertyChanged("IdItemDeOrdemDeCompra");
                }
            }
        }

        [Column]
        public System.DateTime DataDeRealizacao
        {
            get
            {
                return this._dataDeRealizacao;
            }
            set
            {
                // DateTime equality uses ticks only, so a value differing just in Kind raises no
                // change.
                if (this._dataDeRealizacao != value)
                {
                    this._dataDeRealizacao = value;
                    this.SendPropertyChanged("DataDeRealizacao");
                }
            }
        }

        [Column]
        public decimal QuantidadeMedida
        {
            get
            {
                return this._quantidadeMedida;
            }
            set
            {
                // Decimal equality ignores scale: 10.0m over 10m raises nothing.
                if (this._quantidadeMedida != value)
                {
                    this._quantidadeMedida = value;
                    this.SendPropertyChanged("QuantidadeMedida");
                }
            }
        }

        [Column]
        public int Aprovacao
        {
            get
            {
                return this._aprovacao;
            }
            set
            {
                if (this._aprovacao != value)
                {
                    this._aprovacao = value;
                    this.SendPropertyChanged("Aprovacao");
                }
            }
        }

        [Column]
        public string Justificativa
        {
            get
            {
                return this._justificativa;
            }
            set
            {
                // String column, nullable; the same text again raises nothing, while null to an
                // empty string is a change.
                if (this._justificativa != value)
                {
                    this._justificativa = value;
                    this.SendPropertyChanged("Justificativa");
                }
            }
        }
    }
}
