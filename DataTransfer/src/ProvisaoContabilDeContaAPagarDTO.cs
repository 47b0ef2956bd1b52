/*
 * Holds four required int ids (IdContaAPagar, IdLancamento, IdPartida, IdContaContabil), four
 * optional int? ids, a Historico string and a decimal Valor. The class has only properties and no
 * methods, so it neither validates nor derives any value. The nullable ids can tell "unset" (null)
 * apart from 0, while the required ids start at 0 and have no separate unset state. Callers that
 * need to know whether a required id was filled in must therefore treat 0 as "not set".
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Provision of one bill to pay as an accounting entry. Each setter calls OnPropertyChanged only when the new
	/// value differs from the stored one, so assigning the same value again has no effect.
	/// </summary>
	public class ProvisaoContabilDeContaAPagarDTO : DTOBase
	{
		/// <summary>
		/// On a new object every int field is 0, so assigning 0 to IdContaAPagar, IdLancamento,
		/// IdPartida or IdContaContabil at that point calls no OnPropertyChanged.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idContaAPagar;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idLancamento;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idPartida;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idContaContabil;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idClienteFornecedor;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idUnidadeDeNegocio;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idCentroDeCusto;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int? idImovel;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string historico;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal valor;

		public int IdContaAPagar
		{
			get
			{
				return idContaAPagar;
			}
			set
			{
				if (idContaAPagar != value)
				{
					idContaAPagar = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaAPagar);
				}
			}
		}

		public int IdLancamento
		{
			get
			{
				return idLancamento;
			}
			set
			{
				if (idLancamento != value)
				{
					idLancamento = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdLancamento);
				}
			}
		}

		public int IdPartida
		{
			get
			{
				return idPartida;
			}
			set
			{
				if (idPartida != value)
				{
					idPartida = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdPartida);
				}
			}
		}

		public int IdContaContabil
		{
			get
			{
				return idContaContabil;
			}
			set
			{
				if (idContaContabil != value)
				{
					idContaContabil = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaContabil);
				}
			}
		}

		public int? IdClienteFornecedor
		{
			get
			{
				return idClienteFornecedor;
			}
			set
			{
				int? current = idClienteFornecedor;
				// Nullable comparison: null and 0 count as different because HasValue is compared
				// too. Going from null to 0 therefore calls OnPropertyChanged.
				if (!(current.GetValueOrDefault() == value.GetValueOrDefault() && current.HasValue == value.HasValue))
				{
					idClienteFornecedor = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdClienteFornecedor);
				}
			}
		}

		public int? IdUnidadeDeNegocio
		{
			get
			{
				return idUnidadeDeNegocio;
			}
			set
			{
				int? current = idUnidadeDeNegocio;
				// The field starts null, so assigning null to a new object calls no
				// OnPropertyChanged, but assigning 0 does.
				if (!(current.GetValueOrDefault() == value.GetValueOrDefault() && current.HasValue == value.HasValue))
				{
					idUnidadeDeNegocio = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
				}
			}
		}

		public int? IdCentroDeCusto
		{
			get
			{
				return idCentroDeCusto;
			}
			set
			{
				int? current = idCentroDeCusto;
				if (!(current.GetValueOrDefault() == value.GetValueOrDefault() && current.HasValue == value.HasValue))
				{
					idCentroDeCusto = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCentroDeCusto);
				}
			}
		}

		public int? IdImovel
		{
			get
			{
				return idImovel;
			}
			set
			{
				int? current = idImovel;
				if (!(current.GetValueOrDefault() == value.GetValueOrDefault() && current.HasValue == value.HasValue))
				{
					idImovel = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdImovel);
				}
			}
		}

		public string Historico
		{
			get
			{
				return historico;
			}
			set
			{
				// Ordinal: a change of letter case counts as a change, and null and "" are
				// different values.
				if (!string.Equals(historico, value, StringComparison.Ordinal))
				{
					historico = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Historico);
				}
			}
		}

		public decimal Valor
		{
			get
			{
				return valor;
			}
			set
			{
				// decimal.Equals compares by value, so 1.0m and 1.00m count as equal and do not
				// call OnPropertyChanged.
				if (!decimal.Equals(valor, value))
				{
					valor = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
				}
			}
		}
	}
}
