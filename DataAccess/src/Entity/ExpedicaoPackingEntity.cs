/*
 * Maps rows of the ExpedicaoPacking table to objects through LINQ to SQL. It holds a production
 * order reference, an issue date, origin and destination identifiers, a driver identifier and a
 * vehicle plate. All columns except the plate are value types, so each is always written, and any
 * left unassigned go in as 0 or default(DateTime). Setters change the field and notify the base
 * entity only when the value actually differs.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="ExpedicaoPacking")]
	public class ExpedicaoPackingEntity : global::Domain.entity.BasicEntity
	{
		
		private int _Id;
		
		private byte[] _TimeStamp;
		
		private int _IdOrdemDeProducao;
		
		private System.DateTime _DataDeEmissao;
		
		private int _IdPackingHouseDeOrigem;
		
		private int _IdArmazemDeDestino;
		
		private int _IdMotorista;
		
		private string _PlacaDoVeiculo;
		
		/// <summary>
		/// Because IsDbGenerated is false, the caller supplies the key; two unsaved entities both
		/// left at 0 would collide on insert.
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
					// The notification carries the literal property name, so renaming the property
					// requires changing this string too.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// LINQ to SQL refreshes this value after inserts and updates and checks it on later
		/// writes, which detects concurrent edits.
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
				// Reference comparison: reassigning a copied array with the same content still
				// raises a change.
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
		public System.DateTime DataDeEmissao
		{
			get
			{
				return this._DataDeEmissao;
			}
			set
			{
				// Only ticks are compared, so values differing just in Kind are considered equal
				// and no change is reported.
				if ((this._DataDeEmissao != value))
				{
					this._DataDeEmissao = value;
					this.SendPropertyChanged("DataDeEmissao");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public int IdPackingHouseDeOrigem
		{
			get
			{
				return this._IdPackingHouseDeOrigem;
			}
			set
			{
				if ((this._IdPackingHouseDeOrigem != value))
				{
					this._IdPackingHouseDeOrigem = value;
					this.SendPropertyChanged("IdPackingHouseDeOrigem");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public int IdArmazemDeDestino
		{
			get
			{
				return this._IdArmazemDeDestino;
			}
			set
			{
				if ((this._IdArmazemDeDestino != value))
				{
					this._IdArmazemDeDestino = value;
					this.SendPropertyChanged("IdArmazemDeDestino");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public int IdMotorista
		{
			get
			{
				return this._IdMotorista;
			}
			set
			{
				if ((this._IdMotorista != value))
				{
					this._IdMotorista = value;
					this.SendPropertyChanged("IdMotorista");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public string PlacaDoVeiculo
		{
			get
			{
				return this._PlacaDoVeiculo;
			}
			set
			{
				// String inequality is by content, so assigning equal text from another instance
				// is ignored.
				if ((this._PlacaDoVeiculo != value))
				{
					this._PlacaDoVeiculo = value;
					this.SendPropertyChanged("PlacaDoVeiculo");
				}
			}
		}
	}
}
