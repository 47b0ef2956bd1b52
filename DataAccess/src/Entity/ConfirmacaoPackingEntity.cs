/*
 * Maps rows of the ConfirmacaoPacking table to objects through LINQ to SQL attributes. The
 * TableAttribute names the table, and each ColumnAttribute property is one column, named after the
 * property because no Name is given. Every setter stores a value only when it differs from the
 * current one, then reports the change to the base entity under the property's name, so assigning
 * an equal value does nothing. Id and TimeStamp override members declared by the base entity.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="ConfirmacaoPacking")]
	public class ConfirmacaoPackingEntity : global::Domain.entity.BasicEntity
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
		/// IsDbGenerated=false means LINQ to SQL does not read a key back after insert. The caller
		/// must assign a unique Id before submitting; if left unset, the row is inserted with 0.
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
					// This string has to match the property name exactly, so a rename must update
					// both.
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// IsVersion=true adds this value to the WHERE clause of updates and deletes and refreshes
		/// it after each write. A row changed elsewhere since it was loaded then raises a change
		/// conflict instead of being silently overwritten.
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
				// Arrays compare by reference here, so a new array holding identical bytes still
				// counts as a change and is reported.
				if ((this._TimeStamp != value))
				{
					this._TimeStamp = value;
					this.SendPropertyChanged("TimeStamp");
				}
			}
		}
		
		/// <summary>
		/// No Storage field is named, so LINQ to SQL loads values through this setter, and reading
		/// a row also produces change reports.
		/// </summary>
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
				// DateTime inequality compares ticks only and ignores Kind, so swapping in a value
				// with the same ticks but a different Kind is not treated as a change.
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
				// String != compares text, not references, so an equal string from another source
				// leaves the field and the notification untouched.
				if ((this._PlacaDoVeiculo != value))
				{
					this._PlacaDoVeiculo = value;
					this.SendPropertyChanged("PlacaDoVeiculo");
				}
			}
		}
	}
}
