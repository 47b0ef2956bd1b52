/*
 * Maps rows of the RelacaoNotaFiscalDeSaidaPacking table, each pairing one production order
 * identifier with one exit invoice identifier under its own key. Setters report a change only when
 * the value differs.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace DataAccess.Entity
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="RelacaoNotaFiscalDeSaidaPacking")]
	public class RelacaoNotaFiscalDeSaidaPackingEntity : global::Domain.entity.BasicEntity
	{
		
		private int _Id;
		
		private byte[] _TimeStamp;
		
		private int _IdOrdemDeProducao;
		
		private int _IdNotaFiscalDeSaida;
		
		/// <summary>
		/// The key is supplied by the caller rather than generated, so Id must be unique and set
		/// before insert.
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
		/// Row version checked by LINQ to SQL on updates and deletes to detect concurrent changes.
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
		
		/// <summary>
		/// Non-nullable, so an unassigned link is saved as 0 rather than left empty.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute()]
		public int IdNotaFiscalDeSaida
		{
			get
			{
				return this._IdNotaFiscalDeSaida;
			}
			set
			{
				if ((this._IdNotaFiscalDeSaida != value))
				{
					this._IdNotaFiscalDeSaida = value;
					this.SendPropertyChanged("IdNotaFiscalDeSaida");
				}
			}
		}
	}
}
