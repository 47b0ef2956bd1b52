/*
 * Adjusts or deletes payable forecasts when payables or installments that reference them are
 * settled, and keeps each forecast's accounting entry in step. One overload works on ContaAPagar
 * entities tracked by the shared data context; the other works on a DTO whose installments point
 * to ContaAPagarBO forecasts that are saved through the repository. Both return early unless the
 * system parameter is on. They then load the referenced forecasts and their entries keyed by
 * origin id, and apply each item's settlement mode: "Atualizar o valor" subtracts, "Excluir"
 * deletes. Finally they submit context changes, delete entries whose value fell to zero or below,
 * save the rest and log transactions.
 */
using Constants;
using DataAccess.DAO;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Administracao;
using Domain.entity;
using Domain.Financeiro;
using System;
using System.Linq;
using System.Collections.Generic;
using DataAccess.Context;
using System.Data.Linq;

namespace BusinessObjects.service
{
	public class AtualizadorDePrevisoesDeContasAPagar
	{
		/// <summary>
		/// Shared context; deletions queued by the entity overload of ExcluirLancamentoContabil
		/// reach the database only when SubmitChanges runs on it.
		/// </summary>
		private readonly AppDataContext db = WorkingUnit.GetDb();
		private readonly Domain.interfaces.IRepositorio repositorio = new Repositorio();
		public void AtualizaPrevisoes(IEnumerable<ContaAPagar> contasAPagar, Domain.dto.Session session)
		{
			if (!repositorio.ParametrosDeSistema.ValorDeParametroAsBool("UTILIZAR_PREVISOES_DE_CONTAS_A_PAGAR")) return;
			// An id of 0 means no forecast; Distinct loads each forecast once even when several
			// payables share it.
			var idsDasPrevisoes = contasAPagar.Where(c => c.IdPrevisaoBase != 0).Select(c => c.IdPrevisaoBase).Distinct().ToList();
			if (!idsDasPrevisoes.Any()) return;
			var previsoes = new ContaAPagarDAO().Lista(idsDasPrevisoes).ToDictionary(p => p.Id);
			// Deleted forecasts stay in the dictionary, so this set stops a later payable from
			// adjusting or re-queuing one already queued for deletion.
			var previsoesExcluidas = new HashSet<int>();
			// Assumes at most one entry per forecast; a repeated IdOrigem makes ToDictionary
			// throw.
			var lancamentos = new LancamentoContabilRepository()
				.Lista("ContasAPagar", idsDasPrevisoes)
				.ToDictionary(l => l.IdOrigem);
			foreach (var contaAPagar in contasAPagar)
			{
				if (contaAPagar.IdPrevisaoBase == 0 || string.IsNullOrEmpty(contaAPagar.FormaDeBaixaDaPrevisao)) continue;
				if (!previsoes.ContainsKey(contaAPagar.IdPrevisaoBase) || previsoesExcluidas.Contains(contaAPagar.IdPrevisaoBase)) continue;
				var previsao = previsoes[contaAPagar.IdPrevisaoBase];
				var lancamentoContabil = lancamentos.ContainsKey(previsao.Id) ? lancamentos[previsao.Id] : null;
				switch (contaAPagar.FormaDeBaixaDaPrevisao)
				{
					case "Atualizar o valor":
						// A payable covering the whole forecast removes it: forecast 1000 and
						// payable 1000 deletes it, while payable 300 leaves 700.
						if (previsao.ValorPrincipal <= contaAPagar.ValorPrincipal)
						{
							ExcluirLancamentoContabil(previsao, lancamentoContabil);
							previsoesExcluidas.Add(previsao.Id);
							break;

						}
						AtualizarValorDaPrevisao(previsao, contaAPagar.ValorPrincipal, lancamentoContabil);
						break;
					case "Excluir":
						ExcluirLancamentoContabil(previsao, lancamentoContabil);
						previsoesExcluidas.Add(previsao.Id);
						break;
				}
			}

			// Flushes queued deletes and in-place value changes before entries are handled.
			db.SubmitChanges();
			// Entries zeroed by ExcluirLancamentoContabil fall here and are deleted; untouched
			// positive entries are saved again below.
			var idsDosLancamentosAExcluir = lancamentos.Values.Where(l => l.Valor <= 0).Select(l => l.Id).ToList();
			repositorio.LancamentosContabeis.Exclui(idsDosLancamentosAExcluir);
			var lancamentosAAlterar = lancamentos.Values.Where(l => l.Valor > 0).ToList();
			repositorio.LancamentosContabeis.Salva(lancamentosAAlterar);
			// Logs every loaded forecast, including ones no payable changed.
			GeraLogDeTransacaoDeContasAPagar(previsoes, session);
		}

		public void AtualizaPrevisoes(LancamentoDeContasAPagarDTO lancamento, Domain.dto.Session session)
		{
			if (!repositorio.ParametrosDeSistema.ValorDeParametroAsBool("UTILIZAR_PREVISOES_DE_CONTAS_A_PAGAR")) return;
			// Only installments naming an existing forecast with a non-blank settlement mode take
			// part.
			var parcelasComPrevisao = lancamento.Parcelas.Where(p => p.Previsao != null && p.Previsao.Id > 0 && !string.IsNullOrWhiteSpace(p.Previsao.FormaDeBaixa));
			var parcelas = parcelasComPrevisao.ToList();
			if (!parcelas.Any()) return;
			var idsDasPrevisoes = parcelas.Select(c => c.Previsao.Id).Distinct().ToList();
			var previsoes = repositorio.ContasAPagar.Lista(idsDasPrevisoes).ToDictionary(p => p.Id);
			var lancamentos = new LancamentoContabilRepository()
				.Lista("ContasAPagar", idsDasPrevisoes)
				.ToDictionary(l => l.IdOrigem);
			foreach (var parcela in parcelas)
			{
				if (!previsoes.ContainsKey(parcela.Previsao.Id)) continue;
				var previsao = previsoes[parcela.Previsao.Id];
				var lancamentoContabil = lancamentos.ContainsKey(previsao.Id) ? lancamentos[previsao.Id] : null;
				switch (parcela.Previsao.FormaDeBaixa)
				{
					case "Atualizar o valor":
						if (previsao.ValorPrincipal <= parcela.ValorPrincipal)
						{
							ExcluirLancamentoContabil(previsao, lancamentoContabil);
							// Removing the forecast makes later installments skip it and keeps it
							// out of the save and the log below.
							previsoes.Remove(parcela.Previsao.Id);
							break;

						}
						AtualizarValorDaPrevisao(previsao, parcela.ValorPrincipal, lancamentoContabil);
						break;
					case "Excluir":
						ExcluirLancamentoContabil(previsao, lancamentoContabil);
						previsoes.Remove(parcela.Previsao.Id);
						break;
				}
			}

			// BO forecasts are not tracked by the context, so the ones left are saved explicitly.
			if (previsoes.Any()) repositorio.ContasAPagar.Salva(previsoes.Values);
			db.SubmitChanges();
			var idsDosLancamentosAExcluir = lancamentos.Values.Where(l => l.Valor <= 0).Select(l => l.Id).ToList();
			repositorio.LancamentosContabeis.Exclui(idsDosLancamentosAExcluir);
			var lancamentosAAlterar = lancamentos.Values.Where(l => l.Valor > 0).ToList();
			repositorio.LancamentosContabeis.Salva(lancamentosAAlterar);
			GeraLogDeTransacaoDeContasAPagar2(previsoes, session);
		}

		/// <summary>
		/// Subtracts from both principal and total, then mirrors the new total on the entry: Valor
		/// 1050, principal 1000, deducting 300 gives 750 and 700, and the entry becomes 750 before
		/// debits and credits are recalculated.
		/// </summary>
		internal static void AtualizarValorDaPrevisao(ContaAPagar previsao, decimal valorADeduzir, LancamentoContabilBO lancamentoContabil)
		{
			previsao.ValorPrincipal -= valorADeduzir;
			previsao.Valor -= valorADeduzir;

			if (lancamentoContabil == null) return;

			lancamentoContabil.Valor = previsao.Valor;
			lancamentoContabil.RecalculaDebitos();
			lancamentoContabil.RecalculaCreditos();
		}

		/// <summary>
		/// Queues the forecast's deletion and zeroes its entry so the caller's Valor &lt;= 0 filter
		/// deletes the entry too.
		/// </summary>
		private void ExcluirLancamentoContabil(ContaAPagar previsao, LancamentoContabilBO lancamentoContabil)
		{
			db.GetTable<ContaAPagar>().DeleteOnSubmit(previsao);
			if (lancamentoContabil == null) return;

			lancamentoContabil.Valor = 0;
		}

		private void GeraLogDeTransacaoDeContasAPagar(Dictionary<int, ContaAPagar> previsoes, Domain.dto.Session session)
		{
			var transacoesRealizadas = new List<TransacaoRealizadaDTO>();
			var transacoesRealizadasFactory = new TransacaoRealizadaFactory();
			foreach (var previsao in previsoes.Values)
			{
				var acao = previsao.Valor > 0 ? "ALTERAÇÃO" : "EXCLUSÃO";
				// Duration is the time since the context's connection began, or zero when db is
				// null.
				var transacaoRealizada = transacoesRealizadasFactory.Cria(session, "CONTAS A PAGAR", acao, previsao.Id, DateTime.Now.Subtract(db == null ? DateTime.Now : WorkingUnit.GetDb().InicioDaConexao));
				transacoesRealizadas.Add(transacaoRealizada);
			}

			new TransacaoRealizadaRepository().Salva(transacoesRealizadas);
		}

		/// <summary>
		/// Same arithmetic as the entity overload, applied to the BO forecast.
		/// </summary>
		internal static void AtualizarValorDaPrevisao(ContaAPagarBO previsao, decimal valorADeduzir, LancamentoContabilBO lancamentoContabil)
		{
			previsao.ValorPrincipal -= valorADeduzir;
			previsao.Valor -= valorADeduzir;

			if (lancamentoContabil == null) return;

			lancamentoContabil.Valor = previsao.Valor;
			lancamentoContabil.RecalculaDebitos();
			lancamentoContabil.RecalculaCreditos();
		}

		private void ExcluirLancamentoContabil(ContaAPagarBO previsao, LancamentoContabilBO lancamentoContabil)
		{
			// Deletes through the repository right away instead of queuing on the context.
			repositorio.ContasAPagar.ExcluiContaAPagar(previsao.Id);
			if (lancamentoContabil == null) return;

			lancamentoContabil.Valor = 0;
		}

		/// <summary>
		/// Receives only forecasts still in the dictionary, so deleted ones get no log entry here.
		/// </summary>
		private void GeraLogDeTransacaoDeContasAPagar2(Dictionary<int, ContaAPagarBO> previsoes, Domain.dto.Session session)
		{
			var transacoesRealizadas = new List<TransacaoRealizadaDTO>();
			var transacoesRealizadasFactory = new TransacaoRealizadaFactory();
			foreach (var previsao in previsoes.Values)
			{
				var acao = previsao.Valor > 0 ? "ALTERAÇÃO" : "EXCLUSÃO";
				var transacaoRealizada = transacoesRealizadasFactory.Cria(session, "CONTAS A PAGAR", acao, previsao.Id, DateTime.Now.Subtract(db == null ? DateTime.Now : WorkingUnit.GetDb().InicioDaConexao));
				transacoesRealizadas.Add(transacaoRealizada);
			}

			new TransacaoRealizadaRepository().Salva(transacoesRealizadas);
		}
	}
}
