/*
 * Holds one delivery entry tied to a purchase order item, with quantity, unit price and reference
 * month, and raises change notifications through the inherited OnPropertyChanged. ValorTotal is
 * computed on each read rather than stored, so the Quantidade and PrecoUnitario setters also
 * announce ValorTotal. ItemDeOrdemDeCompra is loaded lazily through the inherited repositorio from
 * IdItemDeOrdemDeCompra and stays cached until that id changes.
 */
using System;
using System.Linq;

namespace Domain.Compras
{
	public class EntregaDeCompraBO : BasicBO
	{
		public int IdItemDeOrdemDeCompra
		{
			get
			{
				return this.idItemDeOrdemDeCompra;
			}
			set
			{
				if (this.idItemDeOrdemDeCompra == value)
				{
					return;
				}
				this.idItemDeOrdemDeCompra = value;
				// Changing the id clears the cached item so the next read reloads it; the clear
				// comes before the notification, so a handler reading ItemDeOrdemDeCompra
				// synchronously sees the new item.
				this.itemDeOrdemDeCompra = null;
				this.OnPropertyChanged("ItemDeOrdemDeCompra");
				this.OnPropertyChanged("IdItemDeOrdemDeCompra");
			}
		}

		public int Origem
		{
			get
			{
				return this.origem;
			}
			set
			{
				if (this.origem == value)
				{
					return;
				}
				this.origem = value;
				this.OnPropertyChanged("Origem");
			}
		}

		public int IdOrigem
		{
			get
			{
				return this.idOrigem;
			}
			set
			{
				if (this.idOrigem == value)
				{
					return;
				}
				this.idOrigem = value;
				this.OnPropertyChanged("IdOrigem");
			}
		}

		public decimal Quantidade
		{
			get
			{
				return this.quantidade;
			}
			set
			{
				// decimal.Equals compares numerically, so 1.0 and 1.00 count as equal and raise no
				// notification.
				if (decimal.Equals(this.quantidade, value))
				{
					return;
				}
				this.quantidade = value;
				// ValorTotal has no setter and depends on this value, so its change is raised here
				// as well.
				this.OnPropertyChanged("ValorTotal");
				this.OnPropertyChanged("Quantidade");
			}
		}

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
				this.OnPropertyChanged("ValorTotal");
				this.OnPropertyChanged("PrecoUnitario");
			}
		}

		public DateTime? MesDeReferencia
		{
			get
			{
				return this.mesDeReferencia;
			}
			set
			{
				// Nullable.Equals treats two nulls as equal and null against a date as different,
				// so clearing the month still notifies.
				if (Nullable.Equals<DateTime>(this.mesDeReferencia, value))
				{
					return;
				}
				this.mesDeReferencia = value;
				this.OnPropertyChanged("MesDeReferencia");
			}
		}

		public decimal ValorTotal
		{
			get
			{
				// Example: Quantidade 3 and PrecoUnitario 2.50 give 7.50; decimal multiplication
				// throws OverflowException if the product is out of decimal range.
				return this.Quantidade * this.PrecoUnitario;
			}
		}

		public OrdemDeCompraBO.ItemBO ItemDeOrdemDeCompra
		{
			get
			{
				// A cached item is returned without querying the repository again.
				if (this.itemDeOrdemDeCompra != null)
				{
					return this.itemDeOrdemDeCompra;
				}
				// Id 0 means no item is linked, so null is returned without a repository call.
				if (this.idItemDeOrdemDeCompra == 0)
				{
					return null;
				}
				OrdemDeCompraBO ordemDeCompraBO = this.repositorio.OrdensDeCompras.ConsultaOrdemPeloIdDoItem(this.idItemDeOrdemDeCompra);
				// A missing order is raised as an exception, not returned as null.
				if (ordemDeCompraBO == null)
				{
					throw new Exception("Ordem de compra não encontrada!");
				}
				// The loaded order receives this object's repository before its Itens are read.
				ordemDeCompraBO.Repositorio = this.repositorio;
				// If the order has no item with this id, the cache stays null and the next read
				// queries the repository again.
				this.itemDeOrdemDeCompra = ordemDeCompraBO.Itens.FirstOrDefault((OrdemDeCompraBO.ItemBO i) => i.Id == this.idItemDeOrdemDeCompra);
				return this.itemDeOrdemDeCompra;
			}
		}

		private int idItemDeOrdemDeCompra;

		private OrdemDeCompraBO.ItemBO itemDeOrdemDeCompra;

		private int origem;

		private int idOrigem;

		private decimal quantidade;

		private decimal precoUnitario;

		private DateTime? mesDeReferencia;
	}
}
