/*
 * Pairs two Item snapshots, MovimentacaoFinanceira and Budget, each with opening balance, inflows
 * and outflows. Change notification is hand-written through DTOBase's OnPropertyChanged with
 * cached event args, not woven by Fody.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
	public class FechamentoDasApropriacoesDoBudgetDTO : DTOBase
	{
		public class Item
		{
			public decimal SaldoInicial
			{
				get;
				set;
			}

			public decimal Entradas
			{
				get;
				set;
			}

			public decimal Saidas
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Hidden from debugger views, so each value shows only once, through its public property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Item movimentacaoFinanceira;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Item budget;

		public Item MovimentacaoFinanceira
		{
			get
			{
				return movimentacaoFinanceira;
			}
			set
			{
				// Item does not override Equals, so this compares references. Changing fields of
				// the same Item never calls OnPropertyChanged.
				if (!object.Equals(movimentacaoFinanceira, value))
				{
					movimentacaoFinanceira = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.MovimentacaoFinanceira);
				}
			}
		}

		public Item Budget
		{
			get
			{
				return budget;
			}
			set
			{
				// Assigning null while the field is already null raises nothing either.
				if (!object.Equals(budget, value))
				{
					budget = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Budget);
				}
			}
		}
	}
}
