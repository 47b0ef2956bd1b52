/*
 * Maps rows of the EntradaDeMateriaPrimaPacking table to objects through LINQ to SQL, with one
 * ColumnAttribute property per column. Three of the columns are nullable, so a row can be stored
 * before its container count or weights are known. Each setter writes and reports a change only
 * when the new value differs from the stored one.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="EntradaDeMateriaPrimaPacking")]
	public class EntradaDeMateriaPrimaPackingEntity : global::Domain.entity.BasicEntity
	{
		
		private int _Id;
		
		private byte[] _TimeStamp;
		
		private int _IdOrdemDeProducao;
		
		private System.Nullable<int> _NumeroDeContentores;
		
		private System.Nullable<decimal> _PesoMedioPorContentor;
		
		private System.Nullable<int> _PesoLiquidoTotal;
		
		private System.DateTime _DataDeLancamento;
		
		/// <summary>
		/// The key is not database-generated, so Id must be set before insert; an unset Id goes in
		/// as 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=false)]
		public override int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// This version column drives optimistic concurrency: an update fails with a conflict if
		/// the stored value changed after this entity was read.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
		public override byte[] TimeStamp
		{
			get
			{
				return this._TimeStamp;
			}
			set
			{
				if ((this._TimeStamp != value))
				{
					this._TimeStamp = value;
					this.SendPropertyChanged("TimeStamp");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public int IdOrdemDeProducao
		{
			get
			{
				return this._IdOrdemDeProducao;
			}
			set
			{
				if ((this._IdOrdemDeProducao != value))
				{
					this._IdOrdemDeProducao = value;
					this.SendPropertyChanged("IdOrdemDeProducao");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public System.Nullable<int> NumeroDeContentores
		{
			get
			{
				return this._NumeroDeContentores;
			}
			set
			{
				// The comparison is lifted: null against null is equal and skips the write, while
				// null against any number, including 0, is a change.
				if ((this._NumeroDeContentores != value))
				{
					this._NumeroDeContentores = value;
					this.SendPropertyChanged("NumeroDeContentores");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public System.Nullable<decimal> PesoMedioPorContentor
		{
			get
			{
				return this._PesoMedioPorContentor;
			}
			set
			{
				// Decimal equality ignores scale, so replacing 1.0 with 1.00 counts as no change
				// and the earlier scale is kept.
				if ((this._PesoMedioPorContentor != value))
				{
					this._PesoMedioPorContentor = value;
					this.SendPropertyChanged("PesoMedioPorContentor");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public System.Nullable<int> PesoLiquidoTotal
		{
			get
			{
				return this._PesoLiquidoTotal;
			}
			set
			{
				if ((this._PesoLiquidoTotal != value))
				{
					this._PesoLiquidoTotal = value;
					this.SendPropertyChanged("PesoLiquidoTotal");
				}
			}
		}
		
		/// <summary>
		/// Unlike the counts and weights, this date is not nullable, so an entity never assigned
		/// one is saved with default(DateTime).
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public System.DateTime DataDeLancamento
		{
			get
			{
				return this._DataDeLancamento;
			}
			set
			{
				if ((this._DataDeLancamento != value))
				{
					this._DataDeLancamento = value;
					this.SendPropertyChanged("DataDeLancamento");
				}
			}
		}
	}
}
