using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Stock supplies for one storage location. Items track their own changes on their own base, so
	/// an edit inside an item is not reported to this object.
	/// </summary>
	public class InsumosDoEstoqueDTO : DTOBase
	{
		/// <summary>
		/// Obtém ou define o número do identificador do local de armazenagem.
		/// </summary>
		public int IdLocalDeArmazenagem
		{
			get
			{
				return this._idLocalDeArmazenagem;
			}
			set
			{
				if (this._idLocalDeArmazenagem != value)
				{
					this._idLocalDeArmazenagem = value;
					this.Changed(PropertyNames.IdLocalDeArmazenagem);
				}
			}
		}

		/// <summary>
		/// Obtém ou define a lista de itens de estoque.
		/// </summary>
		public List<Item> Itens
		{
			get
			{
				return this._itens;
			}
			set
			{
				// Reference comparison only. Changing items inside the current list raises nothing
				// at this level.
				if (!object.Equals(this._itens, value))
				{
					this._itens = value;
					this.Changed(PropertyNames.Itens);
				}
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _idLocalDeArmazenagem;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private List<Item> _itens;

		/// <summary>
		/// Represents the DTO for the internal object Item.
		/// </summary>
		public class Item : DTOBase
		{
			/// <summary>
			/// Obtém ou define o número do identificador do item de estoque.
			/// </summary>
			public int IdItemDeEstoque
			{
				get
				{
					return this._idItemDeEstoque;
				}
				set
				{
					if (this._idItemDeEstoque != value)
					{
						this._idItemDeEstoque = value;
						this.Changed(PropertyNames.IdItemDeEstoque);
					}
				}
			}

			/// <summary>
			/// Obtém ou define o nome do item de estoque.
			/// </summary>
			public string NomeDoItem
			{
				get
				{
					return this._nomeDoItem;
				}
				set
				{
					if (this._nomeDoItem != value)
					{
						this._nomeDoItem = value;
						this.Changed(PropertyNames.NomeDoItem);
					}
				}
			}

			/// <summary>
			/// Obtém ou define a abreviatura da unidade de medida do item de estoque.
			/// </summary>
			public string AbreviaturaDaUnidadeDeMedida
			{
				get
				{
					return this._abreviaturaDaUnidadeDeMedida;
				}
				set
				{
					if (this._abreviaturaDaUnidadeDeMedida != value)
					{
						this._abreviaturaDaUnidadeDeMedida = value;
						this.Changed(PropertyNames.AbreviaturaDaUnidadeDeMedida);
					}
				}
			}

			/// <summary>
			/// Obtém ou define o número do identificador da conta contábil de débito do item de estoque.
			/// </summary>
			public int IdContaDebito
			{
				get
				{
					return this._idContaDebito;
				}
				set
				{
					if (this._idContaDebito != value)
					{
						this._idContaDebito = value;
						this.Changed(PropertyNames.IdContaDebito);
					}
				}
			}

			/// <summary>
			/// Obtém ou define a quantidade do item em estoque.
			/// </summary>
			public decimal QuantidadeEmEstoque
			{
				get
				{
					return this._quantidadeEmEstoque;
				}
				set
				{
					// Decimal equality ignores trailing zeros, so 5.0 and 5.00 count as the same
					// quantity and nothing is reported.
					if (this._quantidadeEmEstoque != value)
					{
						this._quantidadeEmEstoque = value;
						this.Changed(PropertyNames.QuantidadeEmEstoque);
					}
				}
			}

			/// <summary>
			/// Obtém ou define a quantidade do item que deve ser recebida com base nas ordens de compra.
			/// </summary>
			public decimal QuantidadeAReceberOrdensDeCompra
			{
				get
				{
					return this._quantidadeAReceberOrdensDeCompra;
				}
				set
				{
					// Kept separate from QuantidadeEmEstoque, and the two are never added or
					// checked against each other here.
					if (this._quantidadeAReceberOrdensDeCompra != value)
					{
						this._quantidadeAReceberOrdensDeCompra = value;
						this.Changed(PropertyNames.QuantidadeAReceberOrdensDeCompra);
					}
				}
			}

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private int _idItemDeEstoque;

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private string _nomeDoItem;

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private string _abreviaturaDaUnidadeDeMedida;

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private int _idContaDebito;

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private decimal _quantidadeEmEstoque;

			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			private decimal _quantidadeAReceberOrdensDeCompra;
		}
	}
}
