/*
 * Maps rows of the MapaDeCotacoes table to objects through LINQ to SQL, holding a creation date,
 * an optional requisition reference and a title. Each setter writes and reports a change only when
 * the incoming value differs.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="MapaDeCotacoes")]
	public class MapaDeCotacoesEntity : global::Domain.entity.BasicEntity
	{
		
		private int _Id;
		
		private byte[] _TimeStamp;
		
		private System.DateTime _DataDeCriacao;
		
		private System.Nullable<int> _IdRequisicao;
		
		private string _Titulo;
		
		/// <summary>
		/// IsDbGenerated is not given and defaults to false, so, as with an explicit false, the key
		/// is not fetched after insert and Id must be set beforehand.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true)]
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
		/// Used as the row version for conflict detection on update and delete.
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
		public System.DateTime DataDeCriacao
		{
			get
			{
				return this._DataDeCriacao;
			}
			set
			{
				if ((this._DataDeCriacao != value))
				{
					this._DataDeCriacao = value;
					this.SendPropertyChanged("DataDeCriacao");
				}
			}
		}
		
		/// <summary>
		/// Nullable, so a row may exist with no requisition linked; setting null over a number, or
		/// the reverse, counts as a change.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public System.Nullable<int> IdRequisicao
		{
			get
			{
				return this._IdRequisicao;
			}
			set
			{
				if ((this._IdRequisicao != value))
				{
					this._IdRequisicao = value;
					this.SendPropertyChanged("IdRequisicao");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public string Titulo
		{
			get
			{
				return this._Titulo;
			}
			set
			{
				if ((this._Titulo != value))
				{
					this._Titulo = value;
					this.SendPropertyChanged("Titulo");
				}
			}
		}
	}
}
