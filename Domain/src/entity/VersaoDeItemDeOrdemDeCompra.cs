/*
 * Maps one recorded version of a purchase-order item to a LINQ to SQL table. It captures the order
 * and item ids, the user and unit of measure, a timestamp, and the item's quantities and values.
 * Each setter stores and notifies only when the value differs. ItemChanged can be attached as a
 * PropertyChanged handler on another object. It copies that object's IdOrdem and Id into IdOrdem
 * and IdItemOrdem, which keeps this version's links in step with the source item. NomeDoUsuario
 * and NomeDaUnidadeDeMedida are unmapped and hold only what is assigned.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Reflection;
namespace Domain.entity
{
	[Table]
	public class VersaoDeItemDeOrdemDeCompra : BasicEntity
	{
		#region Variables
		private int id;
		private byte[] timeStamp;
		private int idOrdem;
		private int idItemOrdem;
		private int idUsuario;
		private int idUnidadeDeMedida;
		private DateTime dataEHora;
		private string nomeDoItem;
		private decimal quantidade;
		private decimal precoUnitario;
		private decimal valorDaCompra;
		private string situacao;
		private string operacao;
		private decimal desconto;
		private decimal valorBruto;
		private string nomeDoUsuario;
		private string nomeDaUnidadeDeMedida;
		#endregion
		#region Model Properties
		/// <summary>
		/// The database assigns the key on insert, and LINQ to SQL copies it back after submitting.
		/// </summary>
		[Column(IsPrimaryKey = true, IsDbGenerated = true)]
		public override int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				if (this.id == value)
				{
					return;
				}
				this.id = value;
				this.NotifyPropertyChanged(PropertyNames.Id);
			}
		}
		[Column(IsVersion = true)]
		public override byte[] TimeStamp
		{
			get
			{
				return this.timeStamp;
			}
			set
			{
				// Reference comparison: a new array with the same bytes still raises a
				// notification.
				if (object.Equals(this.timeStamp, value))
				{
					return;
				}
				this.timeStamp = value;
				this.NotifyPropertyChanged(PropertyNames.TimeStamp);
			}
		}
		[Column]
		public int IdOrdem
		{
			get
			{
				return this.idOrdem;
			}
			set
			{
				if (this.idOrdem == value)
				{
					return;
				}
				this.idOrdem = value;
				this.NotifyPropertyChanged(PropertyNames.IdOrdem);
			}
		}
		[Column]
		public int IdItemOrdem
		{
			get
			{
				return this.idItemOrdem;
			}
			set
			{
				if (this.idItemOrdem == value)
				{
					return;
				}
				this.idItemOrdem = value;
				this.NotifyPropertyChanged(PropertyNames.IdItemOrdem);
			}
		}
		[Column]
		public int IdUsuario
		{
			get
			{
				return this.idUsuario;
			}
			set
			{
				if (this.idUsuario == value)
				{
					return;
				}
				this.idUsuario = value;
				this.NotifyPropertyChanged(PropertyNames.IdUsuario);
			}
		}
		[Column]
		public int IdUnidadeDeMedida
		{
			get
			{
				return this.idUnidadeDeMedida;
			}
			set
			{
				if (this.idUnidadeDeMedida == value)
				{
					return;
				}
				this.idUnidadeDeMedida = value;
				this.NotifyPropertyChanged(PropertyNames.IdUnidadeDeMedida);
			}
		}
		[Column]
		public DateTime DataEHora
		{
			get
			{
				return this.dataEHora;
			}
			set
			{
				if (System.DateTime.Equals(this.dataEHora, value))
				{
					return;
				}
				// Unlike the payment entity's date, this value is stored exactly as given, with no
				// UTC conversion. Equality here compares ticks only, ignoring Kind.
				this.dataEHora = value;
				this.NotifyPropertyChanged(PropertyNames.DataEHora);
			}
		}
		[Column]
		public string NomeDoItem
		{
			get
			{
				return this.nomeDoItem;
			}
			set
			{
				if (string.Equals(this.nomeDoItem, value, StringComparison.Ordinal))
				{
					return;
				}
				this.nomeDoItem = value;
				this.NotifyPropertyChanged(PropertyNames.NomeDoItem);
			}
		}
		[Column]
		public decimal Quantidade
		{
			get
			{
				return this.quantidade;
			}
			set
			{
				// Decimal equality ignores scale, so 2.0m replacing 2.00m is skipped and no
				// notification is raised.
				if (decimal.Equals(this.quantidade, value))
				{
					return;
				}
				this.quantidade = value;
				this.NotifyPropertyChanged(PropertyNames.Quantidade);
			}
		}
		[Column]
		public decimal PrecoUnitario
		{
			get
			{
				return this.precoUnitario;
			}
			set
			{
				if (decimal.Equals(this.precoUnitario, value))
				{
					return;
				}
				this.precoUnitario = value;
				this.NotifyPropertyChanged(PropertyNames.PrecoUnitario);
			}
		}
		[Column]
		public decimal ValorDaCompra
		{
			get
			{
				return this.valorDaCompra;
			}
			set
			{
				if (decimal.Equals(this.valorDaCompra, value))
				{
					return;
				}
				this.valorDaCompra = value;
				this.NotifyPropertyChanged(PropertyNames.ValorDaCompra);
			}
		}
		/// <summary>
		/// [Column] has no Name, so LINQ to SQL uses the member name situacaoDaOrdem as the column
		/// name, even though the backing field is named situacao.
		/// </summary>
		[Column]
		public string situacaoDaOrdem
		{
			get
			{
				return this.situacao;
			}
			set
			{
				if (string.Equals(this.situacao, value, StringComparison.Ordinal))
				{
					return;
				}
				this.situacao = value;
				this.NotifyPropertyChanged(PropertyNames.situacaoDaOrdem);
			}
		}
		[Column]
		public string Operacao
		{
			get
			{
				return this.operacao;
			}
			set
			{
				if (string.Equals(this.operacao, value, StringComparison.Ordinal))
				{
					return;
				}
				this.operacao = value;
				this.NotifyPropertyChanged(PropertyNames.Operacao);
			}
		}
		[Column]
		public decimal Desconto
		{
			get
			{
				return this.desconto;
			}
			set
			{
				if (decimal.Equals(this.desconto, value))
				{
					return;
				}
				this.desconto = value;
				this.NotifyPropertyChanged(PropertyNames.Desconto);
			}
		}
		[Column]
		public decimal ValorBruto
		{
			get
			{
				return this.valorBruto;
			}
			set
			{
				if (decimal.Equals(this.valorBruto, value))
				{
					return;
				}
				this.valorBruto = value;
				this.NotifyPropertyChanged(PropertyNames.ValorBruto);
			}
		}
		/// <summary>
		/// No [Column], so LINQ to SQL neither reads nor writes this value. It holds only what
		/// other code assigns.
		/// </summary>
		public string NomeDoUsuario
		{
			get
			{
				return this.nomeDoUsuario;
			}
			set
			{
				if (string.Equals(this.nomeDoUsuario, value, StringComparison.Ordinal))
				{
					return;
				}
				this.nomeDoUsuario = value;
				this.NotifyPropertyChanged(PropertyNames.NomeDoUsuario);
			}
		}
		/// <summary>
		/// This property is also unmapped and is filled only by assignment.
		/// </summary>
		public string NomeDaUnidadeDeMedida
		{
			get
			{
				return this.nomeDaUnidadeDeMedida;
			}
			set
			{
				if (string.Equals(this.nomeDaUnidadeDeMedida, value, StringComparison.Ordinal))
				{
					return;
				}
				this.nomeDaUnidadeDeMedida = value;
				this.NotifyPropertyChanged(PropertyNames.NomeDaUnidadeDeMedida);
			}
		}
		#endregion
		#region Generated Methods
		/// <summary>
		/// Its signature matches PropertyChangedEventHandler, so it can subscribe to another
		/// object's PropertyChanged. The value is read by reflection from whatever property on the
		/// sender carries the announced name. It is assigned through this object's own setters,
		/// which raise a notification here only when the value differs.
		/// </summary>
		public void ItemChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				string propertyName;
				// A null property name skips both copies, and so does any name other than
				// "IdOrdem" or "Id".
				if ((propertyName = e.PropertyName) != null)
				{
					if (propertyName == "IdOrdem")
					{
						// Example: if the sender's IdOrdem becomes 15 and it raises "IdOrdem",
						// this.IdOrdem becomes 15. The (int) cast requires the sender's property
						// to hold a boxed int.
						this.IdOrdem = (int)sender.GetType().GetProperty("IdOrdem").GetValue(sender, null);
						return;
					}
					// Any name besides "Id" ends the handler here without changing anything.
					if (!(propertyName == "Id"))
					{
						return;
					}
					// The sender's own Id goes into IdItemOrdem, not Id. A sender raising "Id"
					// with Id = 42 sets IdItemOrdem to 42 and leaves this version's own key
					// untouched. A missing property or a non-int value throws, and the empty catch
					// below swallows the exception, so nothing is assigned.
					this.IdItemOrdem = (int)sender.GetType().GetProperty("Id").GetValue(sender, null);
				}
			}
			catch
			{
			}
		}
		#endregion
	}
}
