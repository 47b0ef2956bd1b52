/*
 * Settles accounts payable against supplier advance balances and can reverse such a settlement.
 * ExecutaBaixa works in stages and calls SubmitChanges after each one. It inserts a payment per
 * form entry, then records an advance credit tied to that payment. Next it posts one accounting
 * entry per bill that consumes the bill's provisions and credits the advance account. It can also
 * reverse interest provisions, and finally updates bill totals and exchange variation.
 * CancelaBaixa walks back from the advance record to its payment and bill, undoes the amounts,
 * removes the accounting and IRPF entries, and deletes the advance and the payment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.DAO;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.IRPF;
using Infra.TypeExtension;

namespace BusinessObjects.service
{
	public class CompensacaoDeContasAPagarService
	{
		/// <summary>
		/// Payments and advance records are written through this context; the other records are
		/// written through repositorio, which is submitted separately.
		/// </summary>
		private readonly AppDataContext db = WorkingUnit.GetDb();
		private readonly IRepositorio repositorio = new Repositorio();
		private string historicoPadrao;

		/// <summary>
		/// Read from the system parameter on first use and cached for the life of this service
		/// instance; every history built afterwards uses the same template.
		/// </summary>
		public string HistoricoPadrao
			=> historicoPadrao ?? (historicoPadrao = repositorio.ParametrosDeSistema.ValorDeParametro("HISTORICO_COMPENSACOES_FORNECEDORES"));

		/// <summary>
		/// The order of stages matters. Payment Ids feed the advance records, advance Ids feed the
		/// accounting entries, and the collected entries feed the IRPF update at the end.
		/// </summary>
		public void ExecutaBaixa(string sessionId, CompensacaoDeContasAPagarDTO formulario)
		{
			var lancamentos = new List<LancamentoContabilBO>();

			var usuario = SessionController.GetSession(sessionId).Usuario;
			// The agricultural year is chosen by the settlement date; if none exists, nothing has
			// been written yet when this throws.
			var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(formulario.DataDaBaixa);
			if(anoAgricola == null)
				throw new Exception("Ano não cadastrado!");
			anoAgricola.Repositorio = repositorio;

			//
			//--> Faz baixa (cria pagamentos)
			//
			var pagamentos = new Dictionary<int, PagamentoDeTitulo>();
			// Keyed by bill id, so a form listing the same bill twice fails on Add with a
			// duplicate-key error.
			foreach (var baixa in formulario.Baixas)
			{
				var pagamento = criaPagamento(baixa, formulario.DataDaBaixa);
				pagamentos.Add(pagamento.IdContaAPagar, pagamento);
				db.GetTable<PagamentoDeTitulo>().InsertOnSubmit(pagamento);
			}
			// Submitting here gives each PagamentoDeTitulo its Id, which criaAdiantamentoDeBaixa
			// copies into IdOrigemDaBaixa.
			db.SubmitChanges();

			//
			//--> Recupera dados necessários
			//
			var idsContasAPagar = formulario.Baixas.Select(b => b.IdContaAPagar).ToList();

			var titulos = repositorio.ContasAPagar.Lista(idsContasAPagar).ToDictionary(t => t.Id);
			repositorio.Associa(titulos.Values);

			// A lookup returns an empty sequence for a bill without provisions instead of
			// throwing; contabiliza then rejects that bill.
			var provisoesContabeis = repositorio.ContasAPagar.ListaProvisoesContabeis(idsContasAPagar).ToLookup(p => p.IdContaAPagar);

			//
			//--> Faz baixa dos adiantamentos
			//
			var adiantamentos = new Dictionary<int, AdiantamentoAFornecedorBO>();
			// This runs after titulos and provisoesContabeis are loaded, because the local
			// function criaAdiantamentoDeBaixa reads both, along with pagamentos.
			foreach (var baixa in formulario.Baixas)
			{
				var adiantamento = criaAdiantamentoDeBaixa(baixa);
				adiantamentos.Add(baixa.IdContaAPagar, adiantamento);
			}
			repositorio.AdiantamentosAFornecedores.Salva(adiantamentos.Values);
			// Submitted before accounting, since contabiliza copies adiantamento.Id into the
			// entry's IdOrigem.
			repositorio.SubmitChanges();

			//
			//--> Contabiliza baixas
			//
			if(formulario.IdsCentrosDeCustos.Any())
				repositorio.CentrosDeCustos.CriaPool(formulario.IdsCentrosDeCustos);

			foreach (var baixa in formulario.Baixas)
			{
				var adiantamento = adiantamentos[baixa.IdContaAPagar];
				var provisoesContabeisDoTitulo = provisoesContabeis[baixa.IdContaAPagar];
				var lancamento = contabiliza(formulario, baixa, adiantamento, provisoesContabeisDoTitulo, anoAgricola.Id);
				lancamento.Repositorio = repositorio;
				// Each entry is validated before it is queued for saving; the first invalid entry
				// stops the loop.
				lancamento.Valida();
				lancamentos.Add(lancamento);
				repositorio.LancamentosContabeis.Salva(lancamento);
			}
			repositorio.SubmitChanges();

			//
			//--> Lança contabilmente provisão dos juros de financiamento
			//
			var contabilizarProvisoes = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR");
			if (contabilizarProvisoes)
			{
				// These are bill-level interest provisions, looked up by the ids of every bill in
				// the form.
				var provisoesDeJuros = repositorio.LancamentosContabeis.Lista("ProvisaoDeJuros", idsContasAPagar);

				// IdOrigem.Value throws if a financing bill has no origin id; Distinct avoids
				// loading the same financing twice when several of its installments are settled
				// together.
				var idsDosFinanciamentosComProvisoes = titulos.Values.Where(t => t.Origem == "Financiamento").Select(t => t.IdOrigem.Value).Distinct().ToList();
				if (idsDosFinanciamentosComProvisoes.Any())
				{
					var provisoesDosFinanciamentos = repositorio.LancamentosContabeis.Lista("Financiamento - Provisão Juros", idsDosFinanciamentosComProvisoes);
					provisoesDeJuros.AddRange(provisoesDosFinanciamentos);
				}

				foreach (var baixa in formulario.Baixas)
				{
					// Entries with no interest provision to reverse produce no extra accounting
					// entry.
					if (baixa.ValorBaixaProvisaoJuros == 0)
						continue;

					var titulo = titulos.ContainsKey(baixa.IdContaAPagar) ? titulos[baixa.IdContaAPagar] : null;
					if (titulo == null)
						throw new Exception($"Título {baixa.IdContaAPagar} não encontrado!");

					// Bills from a financing use the interest provision of that financing. Any
					// other bill takes its own "ProvisaoDeJuros" entry from the list loaded for
					// all the bills in the form.
					var provisaoDeJuros = titulo.Origem == "Financiamento"
													? provisoesDeJuros.FirstOrDefault(p => p.Origem == "Financiamento - Provisão Juros" && p.IdOrigem == titulo.IdOrigem)
													: provisoesDeJuros.FirstOrDefault(p => p.Origem == "ProvisaoDeJuros" && p.IdOrigem == titulo.Id);
					if (provisaoDeJuros == null)
						throw new Exception($"Provisão contábil dos juros do título {titulo.Id} não encontrada!");

					// The reversal entry is also added to lancamentos, so the IRPF update below
					// sees it alongside the settlement entries.
					var lancamento = new LancamentoContabilFactory().CriaBaixaDeProvisaoDeJuros(baixa, provisaoDeJuros, formulario.DataDaBaixa, formulario.IdEmpresa);
					lancamento.Repositorio = repositorio;
					lancamentos.Add(lancamento);
					repositorio.LancamentosContabeis.Salva(lancamento);
				}
				repositorio.SubmitChanges();
			}

			//
			//--> Atualiza títulos
			//
			var idContasAPagar = formulario.Baixas.Select(p => p.IdContaAPagar).ToList();
			// The bills are loaded again here instead of reusing titulos, and these reloaded
			// objects are the ones updated and saved.
			var contasAPagar = repositorio.ContasAPagar.Lista(idContasAPagar).ToDictionary(c => c.Id);
			repositorio.Associa(contasAPagar.Values);

			atualizaContas(ref formulario, contasAPagar);
			// Only the first entry's exchange rate decides whether variation is updated for every
			// entry. An empty Baixas list reaches this line without error and then throws in
			// First.
			var primeiroTituloPossuiVariacao = formulario.Baixas.First().TaxaDeCambio > 0;
			if(primeiroTituloPossuiVariacao)
				atualizaContasComVariacaoCambial(ref formulario, contasAPagar, repositorio);

			repositorio.ContasAPagar.Salva(contasAPagar.Values);
			repositorio.SubmitChanges();

			// Receives both the settlement entries and any interest-provision reversals created
			// above.
			new LancamentoIRPFService(repositorio).AtualizaLancamentoIRPF(lancamentos);

			new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "PAGAMENTO", idsContasAPagar.ToArray());
			// The keys of adiantamentos are bill ids, not advance ids, so this audit record lists
			// the bills whose advances were drawn down.
			new TransacaoRealizadaService().Salva(sessionId, "ADIANTAMENTOS", "BAIXA", adiantamentos.Keys.ToArray());

			// Local function that captures pagamentos, titulos, provisoesContabeis, anoAgricola,
			// usuario and formulario from the enclosing method. The credit equals
			// ValorParaPagamento, which is the amount later credited to the advance account in
			// contabiliza.
			AdiantamentoAFornecedorBO criaAdiantamentoDeBaixa(CompensacaoDeContasAPagarDTO.Baixa baixa)
			{
				var pagamento = pagamentos[baixa.IdContaAPagar];
				var titulo = titulos.ContainsKey(baixa.IdContaAPagar) ? titulos[baixa.IdContaAPagar] : null;
				if(titulo == null)
					throw new Exception($"Título {baixa.IdContaAPagar} não encontrado!");
				var provisoesContabeisDoTitulo = provisoesContabeis[baixa.IdContaAPagar].ToList();
				var adiantamento = new AdiantamentoAFornecedorBO
				{
					Data = formulario.DataDaBaixa,
					DataEHora = DateTime.Now,
					Historico = criaHistoricoDeBaixa(titulo, provisoesContabeisDoTitulo),
					IdAnoAgricola = anoAgricola.Id,
					IdContaDeAdiantamento = formulario.IdContaDeAdiantamento,
					IdUsuario = usuario.Id,
					Natureza = "CREDITO",
					NumeroDocumento = baixa.NumeroDocumento,
					Tipo = "Baixa",
					Valor = baixa.ValorParaPagamento,
					ValorCredito = baixa.ValorParaPagamento,
					OrigemDaBaixa = "Pagamento de Título",
					IdOrigemDaBaixa = pagamento.Id
				};
				return adiantamento;
			}
		}

		/// <summary>
		/// Works from the payment id back to the advance record, then the payment, then the bill;
		/// any missing link throws before anything is changed.
		/// </summary>
		public void CancelaBaixa(string sessionId, int idPagamento)
		{
			var adiantamento = new AdiantamentoDAO().ConsultaBaixa("Pagamento de Título", idPagamento);
			if(adiantamento == null)
				throw new Exception("Baixa de adiantamento não encontrada!");
			var pagamento = new PagamentoDeTituloDAO().Consulta(adiantamento.IdOrigemDaBaixa.Value);
			if(pagamento == null)
			    throw new Exception("Registro do pagamento não encontrado!");
			var titulo = new ContaAPagarDAO().Consulta(pagamento.IdContaAPagar);
			if (titulo == null)
			    throw new Exception("Título não encontrado!");

			// Each amount added by atualizaContas is subtracted again. The provisioned interest
			// goes the other way: it was reduced at settlement, so it is restored here.
			titulo.ValorDosDescontos -= pagamento.ValorDosDescontos;
			titulo.ValorDaMulta -= pagamento.ValorDaMulta;
			titulo.ValorDosJurosPagos -= pagamento.ValorDosJuros;
			titulo.ValorDeOutrosAcrescimos -= pagamento.ValorDeOutrosAcrescimos;
			titulo.ValorDosJurosProvisionados += pagamento.ValorBaixaProvisaoJuros;
			// Same total formula as atualizaContas, so the bill's Valor returns to what it was
			// before the settlement, apart from any exchange variation recorded meanwhile.
			titulo.Valor = titulo.ValorPrincipal - titulo.ValorDosDescontos + titulo.ValorDaMulta + titulo.ValorDosJurosPagos + titulo.ValorDosJurosProvisionados + titulo.ValorDeOutrosAcrescimos + titulo.ValorDaVariacaoCambial;

			var lancamento = repositorio.LancamentosContabeis.Consulta("Adiantamento", adiantamento.Id);
			if (lancamento != null)
			{
				lancamento.Repositorio = repositorio;
				// The year of the entry is checked before it is deleted, so a failure here leaves
				// the entry, advance and payment in place.
				lancamento.ValidaAnoAgricola();
				repositorio.LancamentosContabeis.Exclui("Adiantamento", adiantamento.Id);
				// The IRPF record is removed only when IRPF is enabled and the entry falls after
				// the IRPF closing date.
				if(repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamento.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
					repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamento.Id);
				repositorio.SubmitChanges();
			}

			db.GetTable<Adiantamento>().DeleteOnSubmit(adiantamento);
			db.GetTable<PagamentoDeTitulo>().DeleteOnSubmit(pagamento);

			db.SubmitChanges();

			new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "CANCELAMENTO DE BAIXA", pagamento.IdContaAPagar);
		}

		/// <summary>
		/// Builds the payment from the form entry with FormaPagamento "Adiantamento"; the caller
		/// inserts and submits it.
		/// </summary>
		private PagamentoDeTitulo criaPagamento(CompensacaoDeContasAPagarDTO.Baixa baixa, DateTime dataDaBaixa)
		{
			var pagamento = new PagamentoDeTitulo
			{
				IdContaAPagar = baixa.IdContaAPagar,
				DataPagamento = dataDaBaixa,
				FormaPagamento = "Adiantamento",
				TaxaDeCambio = baixa.TaxaDeCambio,
				ValorPrincipal = baixa.ValorPrincipal,
				ValorPrincipalEmMoedaEstrangeira = baixa.ValorPrincipalEmMoedaEstrangeira,
				ValorDosJuros = baixa.ValorDosJuros,
				ValorDosJurosEmMoedaEstrangeira = baixa.ValorDosJurosEmMoedaEstrangeira,
				ValorDaMulta = baixa.ValorDaMulta,
				ValorDeOutrosAcrescimos = baixa.ValorDeOutrosAcrescimos,
				ValorDaVariacaoCambial = baixa.ValorDaVariacaoCambial,
				ValorDosDescontos = baixa.ValorDosDescontos,
				ValorPago = baixa.ValorParaPagamento,
				ValorBaixaProvisaoJuros = baixa.ValorBaixaProvisaoJuros
			};
			return pagamento;
		}

		/// <summary>
		/// Fills the [..] placeholders of HistoricoPadrao from the bill and its first provision;
		/// the result never exceeds 150 characters.
		/// </summary>
		private string criaHistoricoDeBaixa(ContaAPagarBO titulo, IEnumerable<ProvisaoContabilDeContaAPagarDTO> provisoesContabeisDoTitulo)
		{
			var historico = HistoricoPadrao;

			// Payroll bills for individuals skip the template and reuse the first provision's
			// history prefixed with "PGTO ". If there is no provision they fall through to the
			// template.
			if (titulo.Origem == "Folha Pgto" && titulo.Fornecedor.IsPessoaFisica)
			{
				var provisaoDaFolha = provisoesContabeisDoTitulo.FirstOrDefault();
				if (provisaoDaFolha != null)
					return ("PGTO " + provisaoDaFolha.Historico).Truncate(150);
			}

			historico = historico.Replace("[NomeDoFornecedor]", titulo.Fornecedor.Nome);
			historico = historico.Replace("[NumeroDocumento]", titulo.NumeroDocumento ?? string.Empty);

			// A single-installment marker adds nothing. For example "2/5" becomes " PARC.2/5",
			// while "01/01" or an empty value becomes "".
			var parcelasNaoHistoricaveis = new List<string> { "1", "01", "1/1", "01/01" };
			var numeroParcela = string.IsNullOrEmpty(titulo.NumeroParcela) || parcelasNaoHistoricaveis.Contains(titulo.NumeroParcela)
				? string.Empty
				: " PARC." + titulo.NumeroParcela;
			historico = historico.Replace("[NumeroParcela]", numeroParcela);

			var dataDeVencimento = "VENC." + titulo.DataVencimento.ToString("dd/MM/yyyy");
			historico = historico.Replace("[DataVencimento]", dataDeVencimento);

			historico = historico.Replace("[Observacoes]", titulo.Observacoes ?? string.Empty);

			var provisao = provisoesContabeisDoTitulo.FirstOrDefault();
			historico = historico.Replace("[HistoricoDaProvisao]", provisao?.Historico ?? string.Empty);

			// Braces around optional parts are dropped. One pass of Replace turns pairs of spaces
			// into one, so a run of three spaces still leaves two.
			historico = historico.Replace("{", "").Replace("}", "");
			historico = historico.Replace("  ", " ");
			historico = historico.Trim();

			historico = historico.Truncate(150);
			return historico;
		}

		/// <summary>
		/// Builds one balanced entry per bill. The principal is debited across the bill's provision
		/// accounts. Fines, interest, other additions and positive variation are debited to their
		/// classifications. The advance account, discounts and negative variation are credited.
		/// </summary>
		private LancamentoContabilBO contabiliza(CompensacaoDeContasAPagarDTO formulario, CompensacaoDeContasAPagarDTO.Baixa baixa, AdiantamentoAFornecedorBO adiantamento, IEnumerable<ProvisaoContabilDeContaAPagarDTO> provisoesContabeis, int idAnoAgricola)
		{
			if (!provisoesContabeis.Any())
				throw new Exception("Títulos não provisionados na contabilidade!");

			var valorProvisionado = provisoesContabeis.Sum(p => p.Valor);
			// The principal settled may not exceed the sum of the bill's provisions; a smaller
			// principal consumes them proportionally below.
			if (baixa.ValorPrincipal > valorProvisionado)
				throw new Exception("Provisão contábil insuficiente!");

			var lancamento = new LancamentoContabilBO
			{
				DataReferencia = adiantamento.Data,
				Historico = adiantamento.Historico,
				IdAnoAgricola = idAnoAgricola,
				IdEmpresa = formulario.IdEmpresa,
				IdOrigem = adiantamento.Id,
				NumeroDocumento = adiantamento.NumeroDocumento,
				Origem = "Adiantamento",
				Valor = baixa.ValorParaPagamento + baixa.ValorDosDescontos + (baixa.ValorDaVariacaoCambial < 0 ? -baixa.ValorDaVariacaoCambial : 0)
			};
			lancamento.Repositorio = repositorio;

			LancamentoContabilBO.Partida partida;

			foreach (var provisao in provisoesContabeis)
			{
				// Provisions of 600 and 400 with a principal of 500 give debits of 300 and 200.
				// With three equal provisions and a principal of 100, each share rounds to 33.33,
				// so the debits total 99.99 before AjustaDebitos is called with the principal.
				var valor = Math.Round(provisao.Valor / valorProvisionado * baixa.ValorPrincipal, 2);
				if(valor == 0)
					continue;
				partida = new LancamentoContabilBO.Partida
				{
					IdClienteFornecedor = baixa.IdFornecedor,
					IdContaContabil = provisao.IdContaContabil,
					ValorDebito = valor
				};
				lancamento.AdicionaPartida(partida);
			}
			lancamento.AjustaDebitos(lancamento.Partidas, baixa.ValorPrincipal);

			if (baixa.ValorDaMulta != 0)
			{
				partida = new LancamentoContabilBO.Partida
				{
					IdContaContabil = formulario.ClassificacaoMulta.IdConta,
					IdCentroDeCustos = formulario.ClassificacaoMulta.IdCentroDeCusto,
					ValorDebito = baixa.ValorDaMulta,
					Repositorio = repositorio
				};
				// The business unit comes from the cost center when one resolves, otherwise from
				// the classification itself; the same rule is used for each classified line below.
				partida.IdUnidadeDeNegocios = partida.CentroDeCusto?.IdUnidade ?? formulario.ClassificacaoMulta.IdUnidadeDeNegocio;
				lancamento.AdicionaPartida(partida);
			}

			if (baixa.ValorDosJuros != 0)
			{
				partida = new LancamentoContabilBO.Partida
				{
					IdContaContabil = formulario.ClassificacaoJuros.IdConta,
					IdCentroDeCustos = formulario.ClassificacaoJuros.IdCentroDeCusto,
					ValorDebito = baixa.ValorDosJuros,
					Repositorio = repositorio
				};
				partida.IdUnidadeDeNegocios = partida.CentroDeCusto?.IdUnidade ?? formulario.ClassificacaoJuros.IdUnidadeDeNegocio;
				lancamento.AdicionaPartida(partida);
			}

			if (baixa.ValorDeOutrosAcrescimos != 0)
			{
				partida = new LancamentoContabilBO.Partida
				{
					IdContaContabil = formulario.ClassificacaoOutrosAcrescimos.IdConta,
					IdCentroDeCustos = formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto,
					ValorDebito = baixa.ValorDeOutrosAcrescimos,
					Repositorio = repositorio
				};
				partida.IdUnidadeDeNegocios = partida.CentroDeCusto?.IdUnidade ?? formulario.ClassificacaoOutrosAcrescimos.IdUnidadeDeNegocio;
				lancamento.AdicionaPartida(partida);
			}

			// Variation is split by sign: a positive amount is debited here, and a negative one is
			// credited further down with its sign flipped.
			if (baixa.ValorDaVariacaoCambial > 0)
			{
				partida = new LancamentoContabilBO.Partida
				{
					IdContaContabil = formulario.ClassificacaoVariacaoCambial.IdConta,
					IdCentroDeCustos = formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
					ValorDebito = baixa.ValorDaVariacaoCambial,
					Repositorio = repositorio
				};
				partida.IdUnidadeDeNegocios = partida.CentroDeCusto?.IdUnidade ?? formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio;
				lancamento.AdicionaPartida(partida);
			}

			// The advance account is credited with the amount drawn from the advance, which is
			// ValorParaPagamento.
			partida = new LancamentoContabilBO.Partida
			{
				IdClienteFornecedor = baixa.IdFornecedor,
				IdContaContabil = formulario.IdContaContabilVinculadaAosAdiantamentos,
				ValorCredito = adiantamento.Valor,
				Repositorio = repositorio
			};
			lancamento.AdicionaPartida(partida);

			if (baixa.ValorDosDescontos != 0)
			{
				partida = new LancamentoContabilBO.Partida
				{
					IdContaContabil = formulario.ClassificacaoDesconto.IdConta,
					IdCentroDeCustos = formulario.ClassificacaoDesconto.IdCentroDeCusto,
					ValorCredito = baixa.ValorDosDescontos,
					Repositorio = repositorio
				};
				partida.IdUnidadeDeNegocios = partida.CentroDeCusto?.IdUnidade ?? formulario.ClassificacaoDesconto.IdUnidadeDeNegocio;
				lancamento.AdicionaPartida(partida);
			}

			if (baixa.ValorDaVariacaoCambial < 0)
			{
				partida = new LancamentoContabilBO.Partida
				{
					IdContaContabil = formulario.ClassificacaoVariacaoCambial.IdConta,
					IdCentroDeCustos = formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
					ValorCredito = -baixa.ValorDaVariacaoCambial,
					Repositorio = repositorio
				};
				partida.IdUnidadeDeNegocios = partida.CentroDeCusto?.IdUnidade ?? formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio;
				lancamento.AdicionaPartida(partida);
			}

			lancamento.ConsolidaPartidas();
			return lancamento;
		}

		/// <summary>
		/// Adds this settlement's amounts to the running totals of each bill and recomputes Valor.
		/// For example, principal 1000, provisioned interest 30, interest paid 10 and a provision
		/// reversal of 30 give 1000 + 0 + 10 = 1010, plus any existing variation.
		/// </summary>
		private void atualizaContas(ref CompensacaoDeContasAPagarDTO formulario, Dictionary<int, ContaAPagarBO> contasAPagar)
		{
			foreach (var baixa in formulario.Baixas)
			{
				if (!contasAPagar.ContainsKey(baixa.IdContaAPagar))
					throw new Exception($"Título {baixa.IdContaAPagar} não encontrado!");
				var titulo = contasAPagar[baixa.IdContaAPagar];

				titulo.ValorDaMulta += baixa.ValorDaMulta;
				titulo.ValorDeOutrosAcrescimos += baixa.ValorDeOutrosAcrescimos;
				titulo.ValorDosDescontos += baixa.ValorDosDescontos;
				titulo.ValorDosJurosPagos += baixa.ValorDosJuros;
				titulo.ValorDosJurosProvisionados -= baixa.ValorBaixaProvisaoJuros;
				titulo.Valor = titulo.ValorPrincipal - titulo.ValorDosDescontos + titulo.ValorDosJurosProvisionados + titulo.ValorDosJurosPagos + titulo.ValorDaMulta + titulo.ValorDeOutrosAcrescimos + titulo.ValorDaVariacaoCambial;
			}
		}

		/// <summary>
		/// For each bill, the existing variation entry and the settlement rate are passed to
		/// AtualizaVariacaoCambialARealizar. A returned entry is saved together with the bill's
		/// foreign-currency document, and a null one means nothing to save.
		/// </summary>
		private void atualizaContasComVariacaoCambial(ref CompensacaoDeContasAPagarDTO formulario, Dictionary<int, ContaAPagarBO> contasAPagar, IRepositorio repositorio)
		{
			foreach (var baixa in formulario.Baixas)
			{
				if (!contasAPagar.ContainsKey(baixa.IdContaAPagar))
					throw new Exception($"Título {baixa.IdContaAPagar} não encontrado!");
				var conta = contasAPagar[baixa.IdContaAPagar];
				var variacao = repositorio.LancamentosContabeis.Consulta("Variação cambial de conta a pagar", conta.Id);
				var lancamento = conta.AtualizaVariacaoCambialARealizar(formulario.DataDaBaixa, baixa.TaxaDeCambio, variacao);

				if(lancamento == null)
					continue;
				repositorio.LancamentosContabeis.Salva(lancamento);
				repositorio.DocumentosEmMoedaEstrangeira.Salva(conta.DocumentoEmMoedaEstrangeira);
			}
		}
	}
}
