/*
 * Holds one line of a PedidoDeRacao. The properties marked [Column] are persisted by LINQ to SQL.
 * The farm and item names, the programmed, shipped and delivered quantities and IsSummary have no
 * mapping and exist only on the object. SaldoAProduzir is derived from QuantidadeAjustada and
 * QuantidadeProgramada, so both of those setters also announce a change of SaldoAProduzir. Every
 * setter skips notification when the value is unchanged.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity
{
	[Table]
	public class ItemDePedidoDeRacao : BasicEntity
	{
		private int _Id;
		private byte[] _TimeStamp;
		private int _IdPedidoDeRacao;
		private int _IdItemDeEstoque;
		private int _Numero;
		private int _Quantidade;
		private decimal _QuantidadePorBatelada;
		private decimal _QuantidadeAjustada;
		private int _IdGranja;
		private string _NomeDaGranja;
		private string _NomeDoItemDeEstoque;
		private decimal _QuantidadeProgramada;
		private decimal _QuantidadeEmbarcada;
		private decimal _QuantidadeEntregue;
		private bool _IsSummary;

		[Column(IsPrimaryKey = true, IsDbGenerated = true)]
		public override int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if (this._Id != value)
				{
					this._Id = value;
					base.NotifyPropertyChanged(PropertyNames.Id);
				}
			}
		}

		/// <summary>
		/// IsVersion marks this as the row version that LINQ to SQL compares on update for
		/// optimistic concurrency. object.Equals on arrays compares references, so a fresh array
		/// with the same bytes counts as a change.
		/// </summary>
		[Column(IsVersion = true)]
		public override byte[] TimeStamp
		{
			get
			{
				return this._TimeStamp;
			}
			set
			{
				if (!object.Equals(this._TimeStamp, value))
				{
					this._TimeStamp = value;
					base.NotifyPropertyChanged(PropertyNames.TimeStamp);
				}
			}
		}

		[Column]
		public int IdPedidoDeRacao
		{
			get
			{
				return this._IdPedidoDeRacao;
			}
			set
			{
				if (this._IdPedidoDeRacao != value)
				{
					this._IdPedidoDeRacao = value;
					base.NotifyPropertyChanged(PropertyNames.IdPedidoDeRacao);
				}
			}
		}

		[Column]
		public int IdItemDeEstoque
		{
			get
			{
				return this._IdItemDeEstoque;
			}
			set
			{
				if (this._IdItemDeEstoque != value)
				{
					this._IdItemDeEstoque = value;
					base.NotifyPropertyChanged(PropertyNames.IdItemDeEstoque);
				}
			}
		}

		[Column]
		public int Numero
		{
			get
			{
				return this._Numero;
			}
			set
			{
				if (this._Numero != value)
				{
					this._Numero = value;
					base.NotifyPropertyChanged(PropertyNames.Numero);
				}
			}
		}

		/// <summary>
		/// Quantidade is an int while the other quantities are decimal, so it cannot hold a
		/// fractional amount.
		/// </summary>
		[Column]
		public int Quantidade
		{
			get
			{
				return this._Quantidade;
			}
			set
			{
				if (this._Quantidade != value)
				{
					this._Quantidade = value;
					base.NotifyPropertyChanged(PropertyNames.Quantidade);
				}
			}
		}

		[Column]
		public decimal QuantidadePorBatelada
		{
			get
			{
				return this._QuantidadePorBatelada;
			}
			set
			{
				if (this._QuantidadePorBatelada != value)
				{
					this._QuantidadePorBatelada = value;
					base.NotifyPropertyChanged(PropertyNames.QuantidadePorBatelada);
				}
			}
		}

		[Column]
		public decimal QuantidadeAjustada
		{
			get
			{
				return this._QuantidadeAjustada;
			}
			set
			{
				if (this._QuantidadeAjustada != value)
				{
					this._QuantidadeAjustada = value;
					// SaldoAProduzir is announced before QuantidadeAjustada itself. SaldoAProduzir
					// has no field or setter, so this call is its only notification when the
					// adjusted amount changes.
					base.NotifyPropertyChanged(PropertyNames.SaldoAProduzir);
					base.NotifyPropertyChanged(PropertyNames.QuantidadeAjustada);
				}
			}
		}

		/// <summary>
		/// IdGranja and the properties after it carry no [Column], so the mapping neither loads nor
		/// saves them, and their values live only in memory.
		/// </summary>
		public int IdGranja
		{
			get
			{
				return this._IdGranja;
			}
			set
			{
				if (this._IdGranja != value)
				{
					this._IdGranja = value;
					base.NotifyPropertyChanged(PropertyNames.IdGranja);
				}
			}
		}

		public string NomeDaGranja
		{
			get
			{
				return this._NomeDaGranja;
			}
			set
			{
				if (!string.Equals(this._NomeDaGranja, value, StringComparison.Ordinal))
				{
					this._NomeDaGranja = value;
					base.NotifyPropertyChanged(PropertyNames.NomeDaGranja);
				}
			}
		}

		public string NomeDoItemDeEstoque
		{
			get
			{
				return this._NomeDoItemDeEstoque;
			}
			set
			{
				if (!string.Equals(this._NomeDoItemDeEstoque, value, StringComparison.Ordinal))
				{
					this._NomeDoItemDeEstoque = value;
					base.NotifyPropertyChanged(PropertyNames.NomeDoItemDeEstoque);
				}
			}
		}

		/// <summary>
		/// Changing the programmed amount also changes SaldoAProduzir, so that name is notified as
		/// well.
		/// </summary>
		public decimal QuantidadeProgramada
		{
			get
			{
				return this._QuantidadeProgramada;
			}
			set
			{
				if (this._QuantidadeProgramada != value)
				{
					this._QuantidadeProgramada = value;
					base.NotifyPropertyChanged(PropertyNames.SaldoAProduzir);
					base.NotifyPropertyChanged(PropertyNames.QuantidadeProgramada);
				}
			}
		}

		public decimal QuantidadeEmbarcada
		{
			get
			{
				return this._QuantidadeEmbarcada;
			}
			set
			{
				if (this._QuantidadeEmbarcada != value)
				{
					this._QuantidadeEmbarcada = value;
					base.NotifyPropertyChanged(PropertyNames.QuantidadeEmbarcada);
				}
			}
		}

		public decimal QuantidadeEntregue
		{
			get
			{
				return this._QuantidadeEntregue;
			}
			set
			{
				if (this._QuantidadeEntregue != value)
				{
					this._QuantidadeEntregue = value;
					base.NotifyPropertyChanged(PropertyNames.QuantidadeEntregue);
				}
			}
		}

		/// <summary>
		/// Computed on every read and never stored. With QuantidadeAjustada 100 and
		/// QuantidadeProgramada 30 it returns 70. It goes negative when more is programmed than
		/// adjusted: 30 - 100 = -70.
		/// </summary>
		public decimal SaldoAProduzir
		{
			get
			{
				return this.QuantidadeAjustada - this.QuantidadeProgramada;
			}
		}

		/// <summary>
		/// IsSummary is an in-memory flag with no column, and setting it changes none of the other
		/// values.
		/// </summary>
		public bool IsSummary
		{
			get
			{
				return this._IsSummary;
			}
			set
			{
				if (this._IsSummary != value)
				{
					this._IsSummary = value;
					base.NotifyPropertyChanged(PropertyNames.IsSummary);
				}
			}
		}
	}
}
