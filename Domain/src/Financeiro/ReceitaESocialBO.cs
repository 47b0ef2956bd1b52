using System.Diagnostics;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;

namespace Domain.Financeiro
{
	/// <summary>
	/// Social-security revenue code record with an optional debit account that is loaded lazily.
	/// </summary>
	public class ReceitaESocialBO : BasicBO
	{
		private int? idContaDebito;
		private ContaContabilBO contaDebito;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string codigo;

		public string Codigo
		{
			get => codigo;
			set
			{
				if (codigo == value)
					return;
				codigo = value;
				AoAlterarValor(PropertyNames.Codigo);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string descricao;

		public string Descricao
		{
			get => descricao;
			set
			{
				if (descricao == value)
					return;
				descricao = value;
				AoAlterarValor(PropertyNames.Descricao);
			}
		}

		public int? IdContaDebito
		{
			get
			{
				return idContaDebito;
			}
			set
			{
				if (idContaDebito == value)
					return;
				// Drops the cached account so ContaDebito reloads it for the new id, then notifies
				// both the navigation and the id; it is dropped before the store, as
				// PropertyChanged.Fody raises the notices right after it.
				contaDebito = null;
				idContaDebito = value;
				AoAlterarValor(PropertyNames.ContaDebito);
				AoAlterarValor(PropertyNames.IdContaDebito);
			}
		}

		public ContaContabilBO ContaDebito
		{
			get
			{
				if (contaDebito != null)
					return contaDebito;
				if (!idContaDebito.HasValue)
					return null;

				contaDebito = repositorio.ContasContabeis.ConsultaConta(idContaDebito.Value);
				// A missing account is not cached, so later reads query the repository again.
				if (contaDebito == null)
					return null;

				// The loaded account is given this record's repository when it has none, so it can
				// load its own related data.
				contaDebito.Repositorio = contaDebito.Repositorio ?? repositorio;
				return contaDebito;
			}
		}

		public void Atualiza(ReceitaESocialDTO receitaDTO)
		{
			Codigo = receitaDTO.Codigo;
			Descricao = receitaDTO.Descricao;
			IdContaDebito = receitaDTO.IdContaDebito;
			// TimeStamp is copied without a change notification, unlike the other fields.
			TimeStamp = receitaDTO.TimeStamp;
		}
	}
}
