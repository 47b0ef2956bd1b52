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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				if (idContaAPagar != value)
				{
					idContaAPagar = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaAPagar);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				if (idLancamento != value)
				{
					idLancamento = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdLancamento);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				if (idPartida != value)
				{
					idPartida = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdPartida);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				if (idContaContabil != value)
				{
					idContaContabil = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaContabil);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				int? num = idClienteFornecedor;
				// Nullable comparison: null and 0 count as different because HasValue is compared
				// too. Going from null to 0 therefore calls OnPropertyChanged.
				if (!(num.GetValueOrDefault() == value.GetValueOrDefault() && num.HasValue == value.HasValue))
				{
					idClienteFornecedor = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdClienteFornecedor);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				int? num = idUnidadeDeNegocio;
				if (!(num.GetValueOrDefault() == value.GetValueOrDefault() && num.HasValue == value.HasValue))
				{
					idUnidadeDeNegocio = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				int? num = idCentroDeCusto;
				if (!(num.GetValueOrDefault() == value.GetValueOrDefault() && num.HasValue == value.HasValue))
				{
					idCentroDeCusto = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdCentroDeCusto);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				int? num = idImovel;
				if (!(num.GetValueOrDefault() == value.GetValueOrDefault() && num.HasValue == value.HasValue))
				{
					idImovel = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdImovel);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				// Ordinal comparison, so a change in letter case alone counts as a change. Null
				// and an empty string also count as different.
				if (!string.Equals(historico, value, StringComparison.Ordinal))
				{
					historico = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.Historico);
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
				ProvisaoContabilDeContaAPagarDTO provisaoContabilDeContaAPagarDTO = this;
				// decimal.Equals compares by value, so 1.0m and 1.00m count as equal and do not
				// call OnPropertyChanged.
				if (!decimal.Equals(valor, value))
				{
					valor = value;
					provisaoContabilDeContaAPagarDTO.OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
				}
			}
		}
	}
}
