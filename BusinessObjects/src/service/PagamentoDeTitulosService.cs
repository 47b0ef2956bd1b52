/*
 * Pays a batch of accounts payable described by the `lote` DTO and records it as cash outflows
 * (financial movements), payment records, accounting entries and updated payables.
 * `ExecutaPagamento` runs the steps in a fixed order. It builds optional e-mail notifications
 * first, makes an optional inter-company transfer, then builds movements that each carry a
 * ready-made accounting entry. It saves movements, then payments, then optional interest-provision
 * reversals and the validated entries. Finally it reloads and updates the payables, saves them,
 * and logs transactions before sending e-mails. Lazy properties load parameters, provisions, cost
 * centres, the year and the loan contract once per instance and share them across steps, and one
 * `repositorio` stages all saves between successive `SubmitChanges` calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.IRPF;
using DataAccess.Cache;
using Infra.TypeExtension;

namespace BusinessObjects.service
{
    public class PagamentoDeTitulosService
    {
        /// <summary>
        /// Unit of work shared by every step and by the business objects created here;
        /// `Salva`/`Associa` only stage changes, and they reach the database at the next
        /// `SubmitChanges`.
        /// </summary>
        private readonly DataAccess.Context.Repositorio repositorio = new DataAccess.Context.Repositorio();
        private readonly LancamentoIRPFService lancamentoIrpfService;
        /// <summary>
        /// Used only to tag the rows written by `RegistraTransacoesRealizadas`.
        /// </summary>
        private readonly string sessionId;
        private readonly NotificacaoDePagamentoService notificacaoService = new NotificacaoDePagamentoService();
        private readonly ReciboService reciboService = new ReciboService();
        /// <summary>
        /// The batch being paid; read by almost every member and changed in place by
        /// `DivideEmParcelas` when an installment plan is present.
        /// </summary>
        private readonly PagamentoDeTitulosDTO lote;
        /// <summary>
        /// Backing fields of the lazy properties below; null means not loaded yet.
        /// </summary>
        private string vertical;
        private AnoAgricolaBO ano;
        private List<ProvisaoContabilDeContaAPagarDTO> provisoesContabeis;
        private List<LancamentoContabilDTO> provisoesDeJuros;
        private List<CentroDeCustoBO> centrosDeCustos;
        /// <summary>
        /// Filled only through the `ContratoDeMutuo` property.
        /// `GeraEmprestimoParaPagamentoDeFornecedores` reads this field directly, so it relies on
        /// `IsNecessarioGerarEmprestimo` having gone through the property first.
        /// </summary>
        private ContratoDeMutuoBO contratoDeMutuo;
        private string historicoPadrao;

        /// <summary>
        /// Read once from the "VERTICAL" system parameter; if the parameter yields null, the `??`
        /// makes every later access query it again.
        /// </summary>
        private string Vertical
        {
            get { return vertical ?? (vertical = new ParametroDeSistemaRepository().ValorDeParametro("VERTICAL")); }
        }

        /// <summary>
        /// Year used for the interest-provision reversals. The "Agrícola" vertical takes the
        /// current year; any other value takes the year of the batch payment date, which may be
        /// created on demand.
        /// </summary>
        private AnoAgricolaBO Ano
        {
            get
            {
                if (ano != null)
                    return ano;

                if (Vertical == "Agrícola")
                    ano = repositorio.AnosAgricolas.ConsultaAnoAtual();
                else
                {
                    ano = repositorio.AnosAgricolas.ConsultaOuCriaAno(lote.DataDePagamento);
                    // An `Id` of 0 means the year was just built and not stored; it is saved and
                    // committed right away so that `Ano.Id` is a real key, and the year cache is
                    // cleared after the insert.
                    if (ano.Id == 0)
                    {
                        repositorio.AnosAgricolas.SalvaAno(ano);
                        repositorio.SubmitChanges();
                        repositorio.AnosAgricolas.LimpaCache();
                    }
                }

                // Gives the year this unit of work when it came back without one.
                ano.Repositorio = ano.Repositorio ?? repositorio;
                return ano;
            }
        }

        private List<ProvisaoContabilDeContaAPagarDTO> ProvisoesContabeis
        {
            // One query for the accounting provisions of every paid title.
            // `contabilizaBaixaDasContasAPagar` groups them by `IdContaAPagar` to split debits,
            // and both description builders read their `Historico`.
            get { return provisoesContabeis ?? (provisoesContabeis = repositorio.ContasAPagar.ListaProvisoesContabeis(lote.IdsTitulosPagos)); }
        }

        private List<LancamentoContabilDTO> ProvisoesDeJuros
        {
            get
            {
                if (provisoesDeJuros != null)
                    return provisoesDeJuros;

                // Utilizado para evitar a seleção de todas as provisões de estorno.
                if (lote.Pagamentos.All(p => p.ValorBaixaProvisaoJuros == decimal.Zero))
                {
                    provisoesDeJuros = new List<LancamentoContabilDTO>();
                    return provisoesDeJuros;
                }

                // Interest provisions recorded directly against the paid titles.
                provisoesDeJuros = new LancamentoContabilReader().Lista("ProvisaoDeJuros", lote.IdsTitulosPagos);

                // uma conta a pagar de provisão de financiamento pode ser paga com 
                // outros títulos, sendo assim, é preciso recuperar as provisões de jurus dos
                // financiamentos pagos indiretamente
                var idsDeProvisoesDeFinanciamentos = lote.TitulosPagos
                    .Where(t => t.Origem == "Financiamento")
                    .Select(t => t.IdOrigem.GetValueOrDefault()).Distinct().ToList();

                if (idsDeProvisoesDeFinanciamentos.Any())
                {
                    var financiamentosSelecionados =
                        new LancamentoContabilReader().Lista("Financiamento - Provisão Juros",
                            idsDeProvisoesDeFinanciamentos);

                    // Adds to the same cached list, so both kinds of provision are handed together
                    // to `CriaBaixasDeProvisoesDeJuros`.
                    provisoesDeJuros.AddRange(financiamentosSelecionados);
                }

                return provisoesDeJuros;
            }
        }

        private List<CentroDeCustoBO> CentrosDeCustos
        {
            get
            {
                if (centrosDeCustos != null)
                    return centrosDeCustos;

                // When the batch names no cost centres the list stays empty without a query; it is
                // used to turn a classification's cost centre into its business unit.
                centrosDeCustos = lote.IdsCentrosDeCustos.Any()
                    ? repositorio.CentrosDeCustos.Lista(lote.IdsCentrosDeCustos)
                    : new List<CentroDeCustoBO>();

                return centrosDeCustos;
            }
        }

        private ContratoDeMutuoBO ContratoDeMutuo
        {
            get
            {
                // Batches that are not between affiliated companies never need a contract, so null
                // is returned without a lookup.
                if (!lote.IsTitulosDeColigada)
                    return null;

                if (contratoDeMutuo != null)
                    return contratoDeMutuo;

                // Contract between the paying company and the batch company. A null result is not
                // cached, so each later access repeats the query.
                contratoDeMutuo = new ContratoDeMutuoRepository().ConsultaContrato(lote.IdEmpresaPagadora, lote.IdEmpresa);
                return contratoDeMutuo;
            }
        }

        private bool IsPermitePagamentosDeColigadasSemContratoDeMutuo
        {
            // Read from the parameter on every access, not cached.
            get { return new ParametroDeSistemaRepository().ValorDeParametroAsBool("UTILIZA_CONTAS_CORRENTES_CORPORATIVAS"); }
        }

        private bool IsNecessarioGerarEmprestimo
        {
            // True only for affiliate batches. Example: an affiliate batch with no contract (or an
            // inactive one) while "UTILIZA_CONTAS_CORRENTES_CORPORATIVAS" is true gives false, and
            // the payment leaves the drawn account directly. With the parameter false it gives
            // true, and `GeraEmprestimoParaPagamentoDeFornecedores` then throws on the missing or
            // inactive contract.
            get
            {
                if (!lote.IsTitulosDeColigada)
                    return false;

                if ((ContratoDeMutuo == null || !ContratoDeMutuo.Ativo) && IsPermitePagamentosDeColigadasSemContratoDeMutuo)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Template for movement descriptions: bracketed placeholders such as `[NomeDoFornecedor]`
        /// are replaced, and the section between `{` and `}` is treated as the part to repeat per
        /// title by the multi-title builder.
        /// </summary>
        public string HistoricoPadrao
        {
            get
            {
                return historicoPadrao ??
                       (historicoPadrao = repositorio.ParametrosDeSistema.ValorDeParametro("HISTORICO_PAGAMENTOS_DE_TITULOS"));
            }
        }

        public PagamentoDeTitulosService(string sessionId, PagamentoDeTitulosDTO lote)
        {
            this.sessionId = sessionId;
            this.lote = lote;
            // The IRPF service receives the same repository, so its changes join this unit of
            // work.
            lancamentoIrpfService = new LancamentoIRPFService(repositorio);
        }

        /// <summary>
        /// Order matters. Movements must exist before their payments and entries are saved, entries
        /// are validated before any is stored, and payables are reloaded only after the entries.
        /// The transaction log needs the movement ids assigned by the earlier saves.
        /// </summary>
        public void ExecutaPagamento()
        {
            // Notifications are built from the batch before anything is saved; an empty list
            // stands for "not requested" so the later `Any()` checks simply skip the e-mail steps.
            var notificacoes = lote.NotificarFavorecidos ? notificacaoService.GeraNotificacoes(lote): new List<NotificacaoDePagamentoDTO>();

            // The transfer into the contract's payment account must happen before the movements,
            // because `GeraMovimentacoesFinanceiras` then draws the payments from that same
            // account.
            if (IsNecessarioGerarEmprestimo)
                GeraEmprestimoParaPagamentoDeFornecedores();

            // Each movement already holds its accounting entry, built while the movement was
            // created.
            var movimentacoesFinanceiras = GeraMovimentacoesFinanceiras();

            // Movements and then their payment records are committed in two separate submits.
            SalvaMovimentacoesFinanceiras(movimentacoesFinanceiras);
            SalvaPagamentosDosTitulos(movimentacoesFinanceiras);

            // When the parameter is false, `ValorBaixaProvisaoJuros` values produce no accounting
            // entries at all.
            var contabilizarProvisoesDeJuros = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR");

            if (contabilizarProvisoesDeJuros)
                ContabilizaBaixasDeProvisoesDeJuros(movimentacoesFinanceiras);
          
            // Only gathers the entries built earlier and attaches them to the repository.
            var lancamentos = GeraLancamentosContabeis(movimentacoesFinanceiras);

            // All entries are validated before any is saved; the first failing `Valida` stops the
            // run before `SalvaLancamentosContabeis`.
            ValidaLancamentos(lancamentos);
            SalvaLancamentosContabeis(lancamentos);

            // Runs after the entries were committed, passing the same list.
            lancamentoIrpfService.AtualizaLancamentoIRPF(lancamentos);

            var idsTitulosPagos = lote.Pagamentos.Select(p => p.IdContaAPagar).ToList();
            // Payables are reloaded from the repository and keyed by id, then attached so the
            // changes below are tracked.
            var contasAPagar = repositorio.ContasAPagar.Lista(idsTitulosPagos).ToDictionary(c => c.Id);

            repositorio.Associa(contasAPagar.Values);

            // The same title appearing in several batch payments has all of them applied to the
            // one loaded payable.
            AtualizaContasAPagar(contasAPagar);

            // Only the first payment's currency id is checked, so the whole batch follows it; any
            // id other than 1 triggers the exchange-variation update.
            var isDinheiro = lote.Pagamentos.First().IdMoeda != 1;
            if (isDinheiro)
                AtualizaVariacaoCambialDasContasAPagar(contasAPagar);

            // Both the payable changes and any exchange-variation entries staged above are
            // committed by this one submit.
            repositorio.ContasAPagar.Salva(contasAPagar.Values);
            repositorio.SubmitChanges();

            AtualizaContatosFavorecidos(contasAPagar);

            // Receipts are built only when requested; otherwise null is what `EnviaNotificacoes`
            // receives.
            var recibos = lote.AnexarRecibo ? reciboService.GeraRecibos(lote, movimentacoesFinanceiras) : null;

            RegistraTransacoesRealizadas(movimentacoesFinanceiras, notificacoes);

            // E-mails go out last, after every save and the transaction log.
            if (notificacoes.Any())
                notificacaoService.EnviaNotificacoes(notificacoes, recibos);
        }

        /// <summary>
        /// Maps each batch payment, in order, to a payment record; all of them share the same date,
        /// payment form, drawn account, cheque number and receipt number.
        /// </summary>
        private List<PagamentoDeTituloBO> criaPagamentos(IEnumerable<PagamentoDeTitulosDTO.Pagamento> pagamentosDoLote, DateTime dataPagamento, string formaDePagamento, int? idContaCorrente, string numeroDoCheque, string numeroDoComprovante, IRepositorio repositorio)
        {
            var pagamentos = new List<PagamentoDeTituloBO>();
            foreach (var pagamentoDoLote in pagamentosDoLote)
            {
                var pagamento = criaPagamento(pagamentoDoLote, dataPagamento, formaDePagamento, idContaCorrente, numeroDoCheque, numeroDoComprovante, repositorio);
                pagamentos.Add(pagamento);
            }
            return pagamentos;
        }

        /// <summary>
        /// Copies the batch payment into a new payment record tied to the given repository.
        /// `ValorPago` comes from `ValorParaPagamento`, and `IdContaCorrente` is whatever account
        /// the caller passes, which every caller sets to `lote.IdContaSacada`.
        /// </summary>
        private PagamentoDeTituloBO criaPagamento(PagamentoDeTitulosDTO.Pagamento pagamentoDoLote, DateTime dataPagamento, string formaDePagamento, int? idContaCorrente, string numeroDoCheque, string numeroDoComprovante, IRepositorio repositorio)
        {
            var pagamento = new PagamentoDeTituloBO(repositorio)
            {
                DataPagamento = dataPagamento,
                DataVencimento = pagamentoDoLote.DataVencimento,
                FormaPagamento = formaDePagamento,
                IdContaAPagar = pagamentoDoLote.IdContaAPagar,
                IdContaCorrente = idContaCorrente,
                IdFornecedor = pagamentoDoLote.IdFornecedor,
                IdNotificacao = pagamentoDoLote.IdNotificacao,
                NumeroDocumento = pagamentoDoLote.NumeroDocumento,
                NumeroCheque = numeroDoCheque,
                NumeroComprovante = numeroDoComprovante,
                NumeroParcela = pagamentoDoLote.NumeroParcela,
                TaxaDeCambio = pagamentoDoLote.TaxaDeCambio,
                ValorBaixaProvisaoJuros = pagamentoDoLote.ValorBaixaProvisaoJuros,
                ValorDaMulta = pagamentoDoLote.ValorDaMulta,
                ValorDaVariacaoCambial = pagamentoDoLote.ValorDaVariacaoCambial,
                ValorDeOutrosAcrescimos = pagamentoDoLote.ValorDeOutrosAcrescimos,
                ValorDosDescontos = pagamentoDoLote.ValorDosDescontos,
                ValorDosJuros = pagamentoDoLote.ValorDosJuros,
                ValorDosJurosEmMoedaEstrangeira = pagamentoDoLote.ValorDosJurosEmMoedaEstrangeira,
                ValorPago = pagamentoDoLote.ValorParaPagamento,
                ValorPrincipal = pagamentoDoLote.ValorPrincipal,
                ValorPrincipalEmMoedaEstrangeira = pagamentoDoLote.ValorPrincipalEmMoedaEstrangeira,
            };

            return pagamento;
        }
        /// <summary>
        /// Chooses one of five layouts from `IsConsolidado`, `Parcelamento` and
        /// `IsArquivoDePagamentos`. The conditions cover every combination exactly once; a
        /// consolidated batch ignores the file flag. Every movement gets its description and its
        /// accounting entry before it is added to the list.
        /// </summary>
        private List<MovimentacaoFinanceiraBO> criaMovimentacoesFinanceiras(int idContaCorrente)
        {
            var movimentacoes = new List<MovimentacaoFinanceiraBO>();

            // Consolidated with no installments gives a single movement for the whole batch, whose
            // value is the sum of all `ValorParaPagamento`.
            if (lote.IsConsolidado && lote.Parcelamento == null)
            {
                // Example: suppliers 5, 5 and 8 count as 2, so the favoured name becomes
                // "FORNECEDORES DIVERSOS" and the supplier id 0; a single supplier keeps its own
                // name and id.
                var totalDeFornecedoresDiversos = lote.Pagamentos.Select(p => p.IdFornecedor).Distinct().Count();

                var movimentacao = new MovimentacaoFinanceiraBO
                {
                    Repositorio = repositorio,
                    IdContaCorrente = idContaCorrente,
                    IdAnoAgricola = lote.Pagamentos.First().IdAnoAgricola,
                    Data = lote.DataDePagamento,
                    NumeroDoDocumento = string.IsNullOrEmpty(lote.NumeroDoCheque) ? lote.NumeroDoComprovante : "CHEQUE " + lote.NumeroDoCheque,
                    Natureza = "SAIDA",
                    IdOperacao = OperacaoFinanceiraVO.Pagamento.Id,
                    Valor = lote.Pagamentos.Sum(c => c.ValorParaPagamento),
                    NomeFavorecido = totalDeFornecedoresDiversos > 1 ? "FORNECEDORES DIVERSOS" : lote.Pagamentos.First().NomeDoFornecedor,
                    Origem = "Contas a pagar",
                    Situacao = "N",
                    IdClienteFornecedor = totalDeFornecedoresDiversos > 1 ? 0 : lote.Pagamentos.First().IdFornecedor,
                    PagamentosDeTitulos = criaPagamentos(lote.Pagamentos, lote.DataDePagamento, lote.FormaDePagamento, lote.IdContaSacada, lote.NumeroDoCheque, lote.NumeroDoComprovante, repositorio),
                };

                // Set after the initializer, because it reads the current account that the
                // initializer pointed to.
                movimentacao.IdEmpresa = movimentacao.ContaCorrente.IdEmpresa;
                movimentacao.DataVencimento = movimentacao.ContaCorrente.ProximoVencimentoComCarencia(lote.DataDePagamento, 10);
                // The description and company must be filled before the entry is built, since
                // `contabilizaBaixaDasContasAPagar` copies `Descricao` into the entry's
                // `Historico` and also copies `IdEmpresa`.
                movimentacao.Descricao = geraDescricaoParaAMovimentacaoFinanceira(movimentacao.NomeFavorecido, movimentacao.PagamentosDeTitulos);
                movimentacao.LancamentoContabil = contabilizaBaixaDasContasAPagar(movimentacao);

                movimentacoes.Add(movimentacao);
            }
            else if (lote.IsConsolidado && lote.Parcelamento != null)
            {
                // Splits the batch payments into the installment plan; after this
                // `PagamentosDaParcela` returns the payments that belong to each installment.
                lote.DivideEmParcelas();

                // One movement per installment, due on that installment's date and valued at
                // `parcela.Valor`.
                foreach (var parcela in lote.Parcelamento.Parcelas)
                {
                    var totalDeFornecedoresDiversos = lote.Pagamentos.Select(p => p.IdFornecedor).Distinct().Count();

                    var movimentacao = new MovimentacaoFinanceiraBO
                    {
                        Repositorio = repositorio,
                        IdContaCorrente = idContaCorrente,
                        IdAnoAgricola = lote.Pagamentos.First().IdAnoAgricola,
                        Data = lote.DataDePagamento,
                        DataVencimento = parcela.Vencimento,
                        NumeroDoDocumento = string.IsNullOrEmpty(lote.NumeroDoCheque) ? lote.NumeroDoComprovante : "CHEQUE " + lote.NumeroDoCheque,
                        Natureza = "SAIDA",
                        IdOperacao = OperacaoFinanceiraVO.Pagamento.Id,
                        Valor = parcela.Valor,
                        NomeFavorecido = totalDeFornecedoresDiversos > 1 ? "FORNECEDORES DIVERSOS" : lote.Pagamentos.First().NomeDoFornecedor,
                        Origem = "Contas a pagar",
                        Situacao = "N",
                        IdClienteFornecedor = totalDeFornecedoresDiversos > 1 ? 0 : lote.Pagamentos.First().IdFornecedor,
                        PagamentosDeTitulos = criaPagamentos(lote.PagamentosDaParcela(parcela.Numero), lote.DataDePagamento, lote.FormaDePagamento, lote.IdContaSacada, lote.NumeroDoCheque, lote.NumeroDoComprovante, repositorio),
                    };

                    movimentacao.IdEmpresa = movimentacao.ContaCorrente.IdEmpresa;
                    movimentacao.Descricao = geraDescricaoParaAMovimentacaoFinanceira(movimentacao.NomeFavorecido, movimentacao.PagamentosDeTitulos);
                    movimentacao.LancamentoContabil = contabilizaBaixaDasContasAPagar(movimentacao);

                    movimentacoes.Add(movimentacao);
                }

                // Checked after all movements are built but before anything is saved. Example: an
                // installment of 50.00 whose payments add up to 49.99 aborts the whole payment.
                foreach (var parcela in lote.Parcelamento.Parcelas)
                {
                    // se o total original não foi calculado corretamente ("dízima periódica") - abortar a operação!
                    var totalDaParcela = lote.PagamentosDaParcela(parcela.Numero).Sum(p => p.ValorParaPagamento);

                    if (totalDaParcela != parcela.Valor)
                        throw new Exception("Não foi possível ajustar o parcelamento aos valores dos pagamentos. É necessário parcelar o pagamento de cada título em separado!");
                }
            }
            else if (!lote.IsConsolidado && lote.Parcelamento == null && !lote.IsArquivoDePagamentos)
            {
                foreach (var pagamento in lote.Pagamentos)
                {
                    // A matching title must exist in `TitulosPagos`, since its financing contract,
                    // observations and LCDPR history are read below.
                    var titulo = lote.TitulosPagos.FirstOrDefault(t => t.Id == pagamento.IdContaAPagar);

                    var movimentacao = new MovimentacaoFinanceiraBO
                    {
                        Data = lote.DataDePagamento,
                        IdAnoAgricola = pagamento.IdAnoAgricola,
                        IdClienteFornecedor = pagamento.IdFornecedor,
                        IdContaCorrente = idContaCorrente,
                        IdContratoDeFinanciamento = titulo.IdContratoDeFinanciamento,
                        IdOperacao = OperacaoFinanceiraVO.Pagamento.Id,
                        Natureza = "SAIDA",
                        NomeFavorecido = pagamento.NomeDoFornecedor,
                        NumeroDoDocumento = string.IsNullOrEmpty(lote.NumeroDoCheque) ? lote.NumeroDoComprovante : "CHEQUE " + lote.NumeroDoCheque,
                        Origem = "Contas a pagar",
                        Situacao = "N",
                        PagamentosDeTitulos =
                            new List<PagamentoDeTituloBO>
                        {
                            criaPagamento(pagamento, lote.DataDePagamento, lote.FormaDePagamento, lote.IdContaSacada,
                                lote.NumeroDoCheque, lote.NumeroDoComprovante, repositorio),
                        },
                        Repositorio = repositorio,
                        Valor = pagamento.ValorParaPagamento
                    };

                    movimentacao.IdEmpresa = movimentacao.ContaCorrente.IdEmpresa;
                    movimentacao.DataVencimento = movimentacao.ContaCorrente.ProximoVencimentoComCarencia(
                        lote.DataDePagamento, 10);
                    // Uses the single-payment description builder, which can also fill
                    // `[Observacoes]` and `[HistoricoLCDPR]` from the title.
                    movimentacao.Descricao = geraDescricaoParaAMovimentacaoFinanceira(pagamento, titulo.Observacoes, titulo.HistoricoLCDPR);
                    movimentacao.LancamentoContabil = contabilizaBaixaDasContasAPagar(movimentacao);

                    movimentacoes.Add(movimentacao);
                }
            }
            else if (!lote.IsConsolidado && lote.Parcelamento != null && !lote.IsArquivoDePagamentos)
            {
                // Separate payments with installments: each payment's own `Parcelas` gives one
                // movement per installment, with one payment record per installment.
                lote.DivideEmParcelas();

                foreach (var pagamento in lote.Pagamentos)
                {
                    // `i` pairs the payment's n-th installment with the n-th entry of the batch
                    // plan to take its due date. Example: a payment split in three reads
                    // `Parcelas[0]`, `[1]` and `[2]`, so no payment may have more installments
                    // than the plan.
                    var i = 0;

                    foreach (var parcela in pagamento.Parcelas)
                    {
                        var movimentacao = new MovimentacaoFinanceiraBO
                        {
                            IdContaCorrente = idContaCorrente,
                            IdAnoAgricola = pagamento.IdAnoAgricola,
                            Data = lote.DataDePagamento,
                            DataVencimento = lote.Parcelamento.Parcelas[i].Vencimento,
                            NumeroDoDocumento = string.IsNullOrEmpty(lote.NumeroDoCheque) ? lote.NumeroDoComprovante : "CHEQUE " + lote.NumeroDoCheque,
                            Natureza = "SAIDA",
                            IdOperacao = OperacaoFinanceiraVO.Pagamento.Id,
                            Valor = parcela.ValorParaPagamento,
                            NomeFavorecido = pagamento.NomeDoFornecedor,
                            Origem = "Contas a pagar",
                            Situacao = "N",
                            IdClienteFornecedor = pagamento.IdFornecedor,
                            PagamentosDeTitulos = new List<PagamentoDeTituloBO>
                            {
                                criaPagamento(parcela, lote.DataDePagamento, lote.FormaDePagamento, lote.IdContaSacada, lote.NumeroDoCheque, lote.NumeroDoComprovante, repositorio)
                            },
                            Repositorio = repositorio,
                        };

                        movimentacao.IdEmpresa = movimentacao.ContaCorrente.IdEmpresa;
                        movimentacao.Descricao = geraDescricaoParaAMovimentacaoFinanceira(movimentacao.NomeFavorecido, movimentacao.PagamentosDeTitulos);
                        movimentacao.LancamentoContabil = contabilizaBaixaDasContasAPagar(movimentacao);

                        movimentacoes.Add(movimentacao);

                        i++;
                    }
                }
            }
            else if (!lote.IsConsolidado && lote.IsArquivoDePagamentos)
            {
                // Deposits are grouped by supplier so that each supplier receives one movement
                // covering all its titles.
                var pagamentosDeTitulosParaDepositar = lote.Pagamentos.Where(p => p.FormaDeCobranca == "Depósito").ToLookup(p => p.IdFornecedor);
                var pagamentosDeTitulosParaAContaDefinida = lote.Pagamentos.Where(p => p.FormaDeCobranca == "Boleto");

                foreach (var pagamentosDeTituloGroup in pagamentosDeTitulosParaDepositar)
                {
                    var primeiroPagamentoDeTituloDoFornecedor = pagamentosDeTituloGroup.First();

                    // The movement value is the first payment's `ValorDoDepositoAoFornecedor`, not
                    // a sum over the group; the document number is the receipt number only, with
                    // no cheque prefix.
                    var movimentacao = new MovimentacaoFinanceiraBO()
                    {
                         IdContaCorrente = idContaCorrente,
                         IdAnoAgricola = primeiroPagamentoDeTituloDoFornecedor.IdAnoAgricola,
                         Data = lote.DataDePagamento,

                        NumeroDoDocumento = lote.NumeroDoComprovante,
                        Natureza = "SAIDA",
                        IdOperacao = OperacaoFinanceiraVO.Pagamento.Id,
                        Valor = primeiroPagamentoDeTituloDoFornecedor.ValorDoDepositoAoFornecedor,
                        NomeFavorecido = primeiroPagamentoDeTituloDoFornecedor.NomeDoFornecedor,
                        Origem = "Contas a pagar",
                        Situacao = "N",
                        IdClienteFornecedor = primeiroPagamentoDeTituloDoFornecedor.IdFornecedor,
                        PagamentosDeTitulos = criaPagamentos(
                            pagamentosDeTituloGroup.ToList(),
                            lote.DataDePagamento,
                            lote.FormaDePagamento,
                            lote.IdContaSacada,
                            lote.NumeroDoCheque,
                            lote.NumeroDoComprovante,
                            repositorio),
                        Repositorio = repositorio
                    };

                    movimentacao.IdEmpresa = movimentacao.ContaCorrente.IdEmpresa;
                    movimentacao.DataVencimento = movimentacao.ContaCorrente.ProximoVencimentoComCarencia(
                        lote.DataDePagamento, 10);
                    movimentacao.Descricao = geraDescricaoParaAMovimentacaoFinanceira(primeiroPagamentoDeTituloDoFornecedor.NomeDoFornecedor, movimentacao.PagamentosDeTitulos);
                    movimentacao.LancamentoContabil = contabilizaBaixaDasContasAPagar(movimentacao);

                    movimentacoes.Add(movimentacao);
                }

                // Each "Boleto" payment gets its own movement, like the separate-payment case.
                foreach (var pagamento in pagamentosDeTitulosParaAContaDefinida)
                {
                    var titulo = lote.TitulosPagos.FirstOrDefault(t => t.Id == pagamento.IdContaAPagar);

                    var movimentacao = new MovimentacaoFinanceiraBO
                    {
                        IdContaCorrente = idContaCorrente,
                        IdAnoAgricola = pagamento.IdAnoAgricola,
                        Data = lote.DataDePagamento,
                        NumeroDoDocumento = lote.NumeroDoComprovante,
                        Natureza = "SAIDA",
                        IdOperacao = OperacaoFinanceiraVO.Pagamento.Id,
                        Valor = pagamento.ValorParaPagamento,
                        NomeFavorecido = pagamento.NomeDoFornecedor,
                        Origem = "Contas a pagar",
                        Situacao = "N",
                        IdClienteFornecedor = pagamento.IdFornecedor,
                        PagamentosDeTitulos = new List<PagamentoDeTituloBO>
                        {
                            criaPagamento(pagamento, lote.DataDePagamento, lote.FormaDePagamento, lote.IdContaSacada,
                                lote.NumeroDoCheque, lote.NumeroDoComprovante, repositorio)
                        },
                        Repositorio = repositorio
                    };

                    movimentacao.IdEmpresa = movimentacao.ContaCorrente.IdEmpresa;
                    movimentacao.DataVencimento = movimentacao.ContaCorrente.ProximoVencimentoComCarencia(
                        lote.DataDePagamento, 10);
                    movimentacao.Descricao = geraDescricaoParaAMovimentacaoFinanceira(pagamento, titulo.Observacoes, titulo.HistoricoLCDPR);
                    movimentacao.LancamentoContabil = contabilizaBaixaDasContasAPagar(movimentacao);

                    movimentacoes.Add(movimentacao);
                }
            }

            return movimentacoes;
        }

        /// <summary>
        /// Builds the entry that settles the paid titles of one movement. It debits the reversal of
        /// each title's provisions and the fine, interest, other additions and positive exchange
        /// variation. It credits discounts and negative exchange variation, and finally credits the
        /// bank's ledger account for the movement value. Lookups are rebuilt on every call from the
        /// cached lists.
        /// </summary>
        private LancamentoContabilBO contabilizaBaixaDasContasAPagar(MovimentacaoFinanceiraBO movimentacao)
        {
            // `ToDictionary` throws if `TitulosPagos` lists the same id twice.
            var titulos = lote.TitulosPagos.ToDictionary(t=>t.Id);
            var centrosDeCustos = CentrosDeCustos.ToDictionary(c => c.Id);
            var provisoes = ProvisoesContabeis.ToLookup(p=>p.IdContaAPagar);
          
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = movimentacao.Data,
                Historico = movimentacao.Descricao,
                IdAnoAgricola = movimentacao.IdAnoAgricola,
                IdEmpresa = movimentacao.IdEmpresa,
                IdOrigem = movimentacao.Id,
                NumeroDocumento = movimentacao.NumeroDoDocumento,
                Origem = "MovimentacaoFinanceira",
            };
 
            foreach (var pagamento in movimentacao.PagamentosDeTitulos)
            {
                if (!titulos.ContainsKey(pagamento.IdContaAPagar))
                    throw new Exception(string.Format("Título {0} não localizado!", pagamento.IdContaAPagar));

                var titulo = titulos[pagamento.IdContaAPagar];

                // A title with a positive principal must have provisions. A title with zero
                // principal and none passes, because the lookup then gives an empty group with a
                // total of 0.
                if (titulo.ValorPrincipal > Decimal.Zero && !provisoes.Contains(pagamento.IdContaAPagar))
                    throw new Exception(string.Format("O título {0} não foi provisionado na contabilidade!", pagamento.IdContaAPagar));


                var provisoesDoTitulo = provisoes[pagamento.IdContaAPagar].ToList();
                var totalDaProvisao = provisoesDoTitulo.Select(p => p.Valor).Sum();

                // The provisions must cover the principal being paid now; for example, provisions
                // totalling 800 against a payment principal of 1000 abort the batch.
                if (totalDaProvisao < pagamento.ValorPrincipal)
                    throw new Exception(string.Format("Valor provisionado na contabilidade para o título {0} é insuficiente!", pagamento.IdContaAPagar));

                if (pagamento.ValorPrincipal > Decimal.Zero)
                {
                    var debitos = new List<LancamentoContabilBO.Partida>();

                    foreach (var provisao in provisoesDoTitulo)
                    {
                        var debitoBaixaDeProvisao = new LancamentoContabilBO.Partida
                        {
                            IdCentroDeCustos = provisao.IdCentroDeCusto,
                            IdClienteFornecedor = provisao.IdClienteFornecedor,
                            IdContaContabil = provisao.IdContaContabil,
                            IdUnidadeDeNegocios = provisao.IdUnidadeDeNegocio,
                            ValorDebito = Decimal.Round(provisao.Valor / totalDaProvisao * pagamento.ValorPrincipal, 2),
                        };

                        lancamento.AdicionaPartida(debitoBaixaDeProvisao);
                        debitos.Add(debitoBaixaDeProvisao);
                    }

                    // The rounded debits are passed with the principal they must add up to;
                    // rounding can leave them a few cents off, for example three equal provisions
                    // against a principal of 100 give 33.33 × 3 = 99.99.
                    lancamento.AjustaDebitos(debitos, pagamento.ValorPrincipal);
                }

                if (pagamento.ValorDaMulta != Decimal.Zero)
                {
                    var debitoMulta = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lote.ClassificacaoMulta.IdConta,
                        IdCentroDeCustos = lote.ClassificacaoMulta.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lote.ClassificacaoMulta.IdCentroDeCusto.HasValue && centrosDeCustos.ContainsKey(lote.ClassificacaoMulta.IdCentroDeCusto.Value) ? centrosDeCustos[lote.ClassificacaoMulta.IdCentroDeCusto.Value].IdUnidade : lote.ClassificacaoMulta.IdUnidadeDeNegocio,
                        IdImovelRural = lote.IdImovelRural,
                        ValorDebito = pagamento.ValorDaMulta,
                    };

                    lancamento.AdicionaPartida(debitoMulta);
                }

                if (pagamento.ValorDosJuros != Decimal.Zero)
                {
                    var debitoJuros = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lote.ClassificacaoJuros.IdConta,
                        IdCentroDeCustos = lote.ClassificacaoJuros.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lote.ClassificacaoJuros.IdCentroDeCusto.HasValue && centrosDeCustos.ContainsKey(lote.ClassificacaoJuros.IdCentroDeCusto.Value) ? centrosDeCustos[lote.ClassificacaoJuros.IdCentroDeCusto.Value].IdUnidade : lote.ClassificacaoJuros.IdUnidadeDeNegocio,
                        IdImovelRural = lote.IdImovelRural,
                        ValorDebito = pagamento.ValorDosJuros,
                    };

                    lancamento.AdicionaPartida(debitoJuros);
                }

                if (pagamento.ValorDeOutrosAcrescimos != Decimal.Zero)
                {
                    var debitoOutrosAcrescimos = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lote.ClassificacaoOutrosAcrescimos.IdConta,
                        IdCentroDeCustos = lote.ClassificacaoOutrosAcrescimos.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lote.ClassificacaoOutrosAcrescimos.IdCentroDeCusto.HasValue && centrosDeCustos.ContainsKey(lote.ClassificacaoOutrosAcrescimos.IdCentroDeCusto.Value) ? centrosDeCustos[lote.ClassificacaoOutrosAcrescimos.IdCentroDeCusto.Value].IdUnidade : lote.ClassificacaoOutrosAcrescimos.IdUnidadeDeNegocio,
                        IdImovelRural = lote.IdImovelRural,
                        ValorDebito = pagamento.ValorDeOutrosAcrescimos,
                    };

                    lancamento.AdicionaPartida(debitoOutrosAcrescimos);
                }

                // A positive variation is a debit and a negative one (below) is a credit of its
                // absolute value, for example −12.50 gives a credit of 12.50; zero posts nothing.
                if (pagamento.ValorDaVariacaoCambial > Decimal.Zero)
                {
                    var debitoVariacaoCambial = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lote.ClassificacaoVariacaoCambial.IdConta,
                        IdCentroDeCustos = lote.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lote.ClassificacaoVariacaoCambial.IdCentroDeCusto.HasValue && centrosDeCustos.ContainsKey(lote.ClassificacaoVariacaoCambial.IdCentroDeCusto.Value) ? centrosDeCustos[lote.ClassificacaoVariacaoCambial.IdCentroDeCusto.Value].IdUnidade : lote.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio,
                        IdImovelRural = lote.IdImovelRural,
                        ValorDebito = pagamento.ValorDaVariacaoCambial,
                    };

                    lancamento.AdicionaPartida(debitoVariacaoCambial);
                }

                if (pagamento.ValorDosDescontos != Decimal.Zero)
                {
                    var creditoDescontos = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lote.ClassificacaoDesconto.IdConta,
                        IdCentroDeCustos = lote.ClassificacaoDesconto.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lote.ClassificacaoDesconto.IdCentroDeCusto.HasValue && centrosDeCustos.ContainsKey(lote.ClassificacaoDesconto.IdCentroDeCusto.Value) ? centrosDeCustos[lote.ClassificacaoDesconto.IdCentroDeCusto.Value].IdUnidade : lote.ClassificacaoDesconto.IdUnidadeDeNegocio,
                        IdImovelRural = lote.IdImovelRural,
                        ValorCredito = pagamento.ValorDosDescontos,
                    };

                    lancamento.AdicionaPartida(creditoDescontos);
                }

                if (pagamento.ValorDaVariacaoCambial < Decimal.Zero)
                {
                    var debitoVariacaoCambial = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = lote.ClassificacaoVariacaoCambial.IdConta,
                        IdCentroDeCustos = lote.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                        IdUnidadeDeNegocios = lote.ClassificacaoVariacaoCambial.IdCentroDeCusto.HasValue && centrosDeCustos.ContainsKey(lote.ClassificacaoVariacaoCambial.IdCentroDeCusto.Value) ? centrosDeCustos[lote.ClassificacaoVariacaoCambial.IdCentroDeCusto.Value].IdUnidade : lote.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio,
                        IdImovelRural = lote.IdImovelRural,
                        ValorCredito = -pagamento.ValorDaVariacaoCambial,
                    };

                    lancamento.AdicionaPartida(debitoVariacaoCambial);
                }
            }

            // The bank credit is added only for a positive movement value. `IdContaContabil.Value`
            // requires the current account to have a ledger account.
            if (movimentacao.Valor > decimal.Zero)
            {
                var credito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = movimentacao.ContaCorrente.IdContaContabil.Value,
                    ValorCredito = movimentacao.Valor
                };

                lancamento.AdicionaPartida(credito);
            }

            // `Valor` is taken from the debits after consolidation, so it reflects the merged
            // partidas.
            lancamento.ConsolidaPartidas();
            lancamento.Valor = lancamento.Debitos.Sum(d => d.ValorDebito.GetValueOrDefault());
            return lancamento;
        }

        /// <summary>
        /// Checks the contract, then moves the batch total from the drawn account into the
        /// contract's payment account as a loan-type transfer. Both sides' movements and entries
        /// are committed together, and the IRPF service is run on each entry afterwards.
        /// </summary>
        private void GeraEmprestimoParaPagamentoDeFornecedores()
        {
            // Reads the cached field, which the earlier `IsNecessarioGerarEmprestimo` check loaded
            // through the `ContratoDeMutuo` property.
            if (contratoDeMutuo == null)
                throw new Exception("Para esta operação é necessário um contrato de mútuo entre o pagador e o sacado!");

            if (!contratoDeMutuo.Ativo)
                throw new Exception("O contrato de mútuo entre o pagador e o sacado está inativo!");

            if (!contratoDeMutuo.PermitePagamentos)
                throw new Exception("O contrato de mútuo entre o pagador e o sacado não permite pagamentos!");

            var emprestimoBO = new TransferenciaEntreContasBO
            {
                Repositorio = repositorio,
                Data = lote.DataDePagamento,
                Valor = lote.Pagamentos.Sum(p => p.ValorParaPagamento),
                Descricao = "REPASSE PARA PAGAMENTO DE FORNECEDORES",
                IdContaDeDestino = contratoDeMutuo.IdContaCorrentePagamentos.GetValueOrDefault(),
                IdContaDeOrigem = lote.IdContaSacada,
                IdTipoDeTransferencia = TipoDeTransferenciaEntreContasVO.Emprestimo.Id,
            };

            // `Transfere` fills the origin and destination movements and entries that are saved
            // next.
            emprestimoBO.Transfere();

            repositorio.TransferenciasEntreContas.SalvaTransferencia(emprestimoBO);
            repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(emprestimoBO.MovimentacaoFinanceiraDeOrigem);
            repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(emprestimoBO.MovimentacaoFinanceiraDeDestino);
            repositorio.LancamentosContabeis.Salva(emprestimoBO.LancamentoContabilDeOrigem);
            repositorio.LancamentosContabeis.Salva(emprestimoBO.LancamentoContabilDeDestino);
            repositorio.SubmitChanges();

            new LancamentoIRPFService(repositorio).Contabiliza(emprestimoBO.LancamentoContabilDeOrigem);
            new LancamentoIRPFService(repositorio).Contabiliza(emprestimoBO.LancamentoContabilDeDestino);
        }

        private List<MovimentacaoFinanceiraBO> GeraMovimentacoesFinanceiras()
        {
            // When a loan is needed, the payments leave the contract's payment account that just
            // received the transfer; otherwise they leave the drawn account chosen in the batch.
            var idContaCorrente = IsNecessarioGerarEmprestimo ? ContratoDeMutuo.IdContaCorrentePagamentos.GetValueOrDefault() : lote.IdContaSacada;

            return criaMovimentacoesFinanceiras(idContaCorrente);
        }

        private void SalvaMovimentacoesFinanceiras(List<MovimentacaoFinanceiraBO> movimentacoesFinanceiras)
        {
            repositorio.MovimentacoesFinanceiras.SalvaMovimentacoes(movimentacoesFinanceiras);
            repositorio.SubmitChanges();
        }

        private void SalvaPagamentosDosTitulos(List<MovimentacaoFinanceiraBO> movimentacoesFinanceiras)
        {
            foreach (var movimentacao in movimentacoesFinanceiras)
            {
                // Payment records of every movement are staged and then committed in a single
                // submit.
                repositorio.PagamentosDeTitulos.SalvaPagamentos(movimentacao.PagamentosDeTitulos);
            }

            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Only movements with at least one payment having a positive `ValorBaixaProvisaoJuros` get
        /// reversal entries. These are staged here and committed by the submit in
        /// `SalvaLancamentosContabeis`.
        /// </summary>
        private void ContabilizaBaixasDeProvisoesDeJuros(List<MovimentacaoFinanceiraBO> movimentacoesFinanceiras)
        {
            foreach (var movimentacao in movimentacoesFinanceiras)
            {
                var pagamentosComJurosParaBaixarDaProvisao = movimentacao.PagamentosDeTitulos.Any(p => p.ValorBaixaProvisaoJuros > Decimal.Zero);

                if (!pagamentosComJurosParaBaixarDaProvisao)
                    continue;

                // The first call here may create the non-agricultural year through `Ano`, and it
                // loads `ProvisoesDeJuros` once for all movements.
                var lancamentosDeBaixas = new LancamentoContabilFactory().CriaBaixasDeProvisoesDeJuros(movimentacao, lote.TitulosPagos, ProvisoesDeJuros, Ano.Id);
                repositorio.Associa(lancamentosDeBaixas);
                repositorio.LancamentosContabeis.Salva(lancamentosDeBaixas);
            }
        }

        private List<LancamentoContabilBO> GeraLancamentosContabeis(List<MovimentacaoFinanceiraBO> movimentacoesFinanceiras)
        {
            var lancamentos = new List<LancamentoContabilBO>();

            foreach (var movimentacao in movimentacoesFinanceiras)
            {
                lancamentos.Add(movimentacao.LancamentoContabil);
            }

            // Attaching the pre-built entries lets the repository track them before they are
            // validated and saved.
            repositorio.Associa(lancamentos);
            return lancamentos;
        }

        private void ValidaLancamentos(List<LancamentoContabilBO> lancamentos)
        {
            foreach (var lancamento in lancamentos)
            {
                lancamento.Valida();
            }
        }

        private void SalvaLancamentosContabeis(List<LancamentoContabilBO> lancamentos)
        {
            repositorio.LancamentosContabeis.Salva(lancamentos);
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Applies each batch payment to its reloaded payable. It accumulates fine, other
        /// additions, discounts and paid interest, clears the provisioned interest, and recomputes
        /// exchange variation and the total. A payment whose title is missing from the dictionary
        /// throws before the payables are saved.
        /// </summary>
        private void AtualizaContasAPagar(Dictionary<int, ContaAPagarBO> contasAPagar)
        {
            foreach (var pagamento in lote.Pagamentos)
            {
                if (!contasAPagar.ContainsKey(pagamento.IdContaAPagar))
                    throw new Exception(string.Format("Título {0} não encontrado!", pagamento.IdContaAPagar));

                var conta = contasAPagar[pagamento.IdContaAPagar];

                conta.ValorDaMulta += pagamento.ValorDaMulta;
                conta.ValorDeOutrosAcrescimos += pagamento.ValorDeOutrosAcrescimos;
                conta.ValorDosDescontos += pagamento.ValorDosDescontos;
                conta.ValorDosJurosPagos += pagamento.ValorDosJuros;
                // Zeroed before the total is computed, so the provisioned-interest term adds
                // nothing. Example: principal 1000, discounts 20, interest paid 5, fine 10 and no
                // other additions or variation gives a `Valor` of 995.
                conta.ValorDosJurosProvisionados = Decimal.Zero;
                // Already-paid variation plus the foreign principal still open at this payment's
                // rate. Example: 50 paid, 200 foreign principal of which 150 paid, rate 5 gives 50
                // + 50 × 5 = 300.
                conta.ValorDaVariacaoCambial = conta.ValorDaVariacaoCambialPaga + ((conta.ValorPrincipalEmMoedaEstrangeira - conta.ValorPrincipalEmMoedaEstrangeiraPago) * pagamento.TaxaDeCambio);
                conta.Valor = conta.ValorPrincipal - conta.ValorDosDescontos + conta.ValorDosJurosProvisionados + conta.ValorDosJurosPagos + conta.ValorDaMulta + conta.ValorDeOutrosAcrescimos + conta.ValorDaVariacaoCambial;
            }
        }

        /// <summary>
        /// For each payment, loads the title's exchange-variation provision entry and lets the
        /// payable compute the variation still to realise at the payment date and rate. A null
        /// result means nothing to post; otherwise the entry and the foreign-currency document are
        /// staged for the submit in `ExecutaPagamento`.
        /// </summary>
        private void AtualizaVariacaoCambialDasContasAPagar(Dictionary<int, ContaAPagarBO> contasAPagar)
        {
            foreach (var pagamento in lote.Pagamentos)
            {
                if (!contasAPagar.ContainsKey(pagamento.IdContaAPagar))
                    throw new Exception(string.Format("Título {0} não encontrado!", pagamento.IdContaAPagar));

                var conta = contasAPagar[pagamento.IdContaAPagar];

                var lancamentoDeProvisaoDaVariacaoCambial = repositorio.LancamentosContabeis.Consulta("Variação cambial de conta a pagar", conta.Id);

                var lancamento = conta.AtualizaVariacaoCambialARealizar(lote.DataDePagamento, pagamento.TaxaDeCambio, lancamentoDeProvisaoDaVariacaoCambial);

                if (lancamento == null)
                    continue;

                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.DocumentosEmMoedaEstrangeira.Salva(conta.DocumentoEmMoedaEstrangeira);
            }
        }

        /// <summary>
        /// Writes the new notification e-mail of each favoured supplier whose e-mail changed,
        /// skipping suppliers not found. It commits, then clears the cache keyed by the current
        /// database name.
        /// </summary>
        private void AtualizaContatosFavorecidos(Dictionary<int, ContaAPagarBO> contasAPagar)
        {
            var favoritos = lote.FavorecidosComEmailAlterado;

            if (favoritos == null || !favoritos.Any())
                return;

            var idsFornecedores = favoritos.Select(f => f.IdFornecedor).ToList();

            if (!idsFornecedores.Any())
                return;

            foreach (var favorecido in favoritos)
            {
                var fornecedor = repositorio.ClientesFornecedores.Consulta(favorecido.IdFornecedor);

                if(fornecedor == null)
                    continue;

                fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
                fornecedor.EmailNotificacaoPagamentos = favorecido.Email;

                repositorio.ClientesFornecedores.Salva(fornecedor);
            }

            repositorio.SubmitChanges();

            CacheProvider.RemoveCache(WorkingUnit.GetDb().Connection.Database);
        }

        private void RegistraTransacoesRealizadas(List<MovimentacaoFinanceiraBO> movimentacoesFinanceiras, List<NotificacaoDePagamentoDTO> notificacoes)
        {
            // Movement ids are read here, after the saves that assigned them.
            var idsLancamentosFinanceiros = movimentacoesFinanceiras.Select(p => p.Id).ToArray();

            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "PAGAMENTO", lote.IdsTitulosPagos.ToArray());
            new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "INCLUSÃO", idsLancamentosFinanceiros);

            if (!notificacoes.Any())
                return;

            // Every notification e-mail is joined with ";" and stored alongside both the movement
            // and the title records.
            string emailsUtilizados = notificacoes.Select(n => n.Email).ToSeparatedString(";");

            new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "NOTIFICAÇÃO POR E-MAIL",
                movimentacoesFinanceiras.Select(m => m.Id), emailsUtilizados);

            new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "NOTIFICAÇÃO POR E-MAIL",
                lote.IdsTitulosPagos.ToArray(), emailsUtilizados);
        }

        /// <summary>
        /// Description for a movement that holds a single payment. It fills the template
        /// placeholders from the payment and title, removes the brace markers so the repeat section
        /// stays as plain text, and limits the result to 150 characters.
        /// </summary>
        private string geraDescricaoParaAMovimentacaoFinanceira(PagamentoDeTitulosDTO.Pagamento pagamento, string observacoes, string historicoLCDPR)
        {
            var historico = HistoricoPadrao; 

            // Payroll payments to individuals reuse the title's provision history prefixed with
            // "PGTO " and skip the template entirely; if no provision is found, the template is
            // used as usual.
            if (pagamento.OrigemDaContaAPagar == "Folha Pgto")
            {
                var fornecedor = repositorio.ClientesFornecedores.Consulta(pagamento.IdFornecedor);

                if (fornecedor != null && !fornecedor.Juridica)
                {
                    fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
                    var provisaoSalvaNaBaseDeDados = ProvisoesContabeis.FirstOrDefault(p => p.IdContaAPagar == pagamento.IdContaAPagar);

                    if (provisaoSalvaNaBaseDeDados != null)
                        return ("PGTO " + provisaoSalvaNaBaseDeDados.Historico).Truncate(150);
                }
            }

            historico = historico.Replace("[NomeDoFornecedor]", pagamento.NomeDoFornecedor);

            historico = historico.Replace("[NumeroDocumento]", pagamento.NumeroDocumento ?? String.Empty);

            var parcelas = new List<string> { "1", "01", "1/1", "01/01" };
            // First or only installments ("1", "01", "1/1", "01/01") and empty values add nothing;
            // any other value, for example "2/3", becomes " PARC.2/3".
            var numeroParcela = string.IsNullOrEmpty(pagamento.NumeroParcela) || parcelas.Contains(pagamento.NumeroParcela) ? string.Empty : " PARC." + pagamento.NumeroParcela;
            historico = historico.Replace("[NumeroParcela]", numeroParcela);

            var vencimento = "VENC." + pagamento.DataVencimento.ToString("dd/MM/yyyy");
            historico = historico.Replace("[DataVencimento]", vencimento);

            historico = historico.Replace("[Observacoes]", observacoes ?? String.Empty);

            var provisao = ProvisoesContabeis.FirstOrDefault(p => p.IdContaAPagar == pagamento.IdContaAPagar);
            historico = historico.Replace("[HistoricoDaProvisao]", provisao != null ? provisao.Historico : String.Empty);

            // `[HistoricoLCDPR]` takes the LCDPR history, else the observations; when both are
            // blank the placeholder stays in the text.
            if (historico.Contains("[HistoricoLCDPR]"))
            {
                if (!String.IsNullOrWhiteSpace(historicoLCDPR))
                    historico = historico.Replace("[HistoricoLCDPR]", historicoLCDPR);
                else if (!String.IsNullOrWhiteSpace(observacoes))
                    historico = historico.Replace("[HistoricoLCDPR]", observacoes);
            }

            historico = historico.Replace("{", "").Replace("}", "");
            // Collapses double spaces in a single pass, so three spaces become two.
            historico = historico.Replace("  ", " ");
            historico = historico.Trim(); // necessário para campos nulos que podem gerar espaços em branco no fim do texto - necessário para o preenchimento do histórico padrão ao detalhar um lançamento contábil.

            historico = historico.Truncate(150);

            return historico;
        }

        /// <summary>
        /// Description for a movement that may hold several payments. The template part starting at
        /// `{` is filled once per title, then replaced in the template by the joined list or by
        /// "TÍTULOS DIVERSOS". Outside that part only `[NomeDoFornecedor]` is replaced.
        /// </summary>
        private string geraDescricaoParaAMovimentacaoFinanceira(string nomeDoFornecedor, IEnumerable<PagamentoDeTituloBO> pagamentos)
        {
            var historico = HistoricoPadrao; 

            // Unlike the single-payment builder, this one stops with an error when the parameter
            // is empty.
            if (String.IsNullOrEmpty(historico))
            throw new Exception("Histórico padrão para pagamentos de títulos não encontrado. Verifique a tela de parâmetros do sistema!");  

            var inicio = historico.IndexOf("{", StringComparison.Ordinal);
            var final = historico.IndexOf("}", StringComparison.Ordinal);
            var tamanhoDoTexto = final - inicio;

            // The section runs from `{` up to but not including `}`. Example: "PGTO
            // [NomeDoFornecedor] {DOC [NumeroDocumento]}" gives "{DOC [NumeroDocumento]". With no
            // braces, or `}` before `{`, the section is empty and nothing is repeated.
            var estruturaParaReplicar = inicio >= 0 && final >= 0 && tamanhoDoTexto > 0
                ? historico.Substring(inicio, tamanhoDoTexto)
                : string.Empty;

            var parcelas = new List<string> { "1", "01", "1/1", "01/01" };

            var historicoDosTitulos = new List<string>();

            foreach (var pagamento in pagamentos)
            {
                var historicoDoTitulo = estruturaParaReplicar;

                var numeroDocumento = string.IsNullOrEmpty(pagamento.NumeroDocumento) ? string.Empty : pagamento.NumeroDocumento;
                historicoDoTitulo = historicoDoTitulo.Replace("[NumeroDocumento]", numeroDocumento ?? String.Empty);

                var numeroParcela = string.IsNullOrEmpty(pagamento.NumeroParcela) || parcelas.Contains(pagamento.NumeroParcela) ? string.Empty : " PARC." + pagamento.NumeroParcela;
                historicoDoTitulo = historicoDoTitulo.Replace("[NumeroParcela]", numeroParcela);

                var vencimento = "VENC." + pagamento.DataVencimento.ToString("dd/MM/yyyy");
                historicoDoTitulo = historicoDoTitulo.Replace("[DataVencimento]", vencimento);

                historicoDoTitulo = historicoDoTitulo.Replace("[Observacoes]", string.Empty);
                
                var provisao = ProvisoesContabeis.FirstOrDefault(p => p.IdContaAPagar == pagamento.IdContaAPagar);
                historicoDoTitulo = historicoDoTitulo.Replace("[HistoricoDaProvisao]", provisao != null ? provisao.Historico : String.Empty);

                historicoDoTitulo = historicoDoTitulo.Replace("[historicoLCDPR]", string.Empty);

                // The per-title copy has its leading `{` removed here; the `}` left in the
                // template is removed at the end.
                historicoDoTitulo = historicoDoTitulo.Replace("{", string.Empty).Replace("}", "");
                historicoDoTitulo = historicoDoTitulo.Replace("  ", " ");
                historicoDoTitulo = historicoDoTitulo.Trim(); // necessário para campos nulos que podem gerar espaços em branco no fim do texto - necessário para o preenchimento do histórico padrão ao detalhar um lançamento contábil.

                // Titles whose text ends up empty are left out, so the joined list has no empty
                // items.
                if (historicoDoTitulo.Length > 0)
                    historicoDosTitulos.Add(historicoDoTitulo);
            }

            historico = historico.Replace("[NomeDoFornecedor]", nomeDoFornecedor);

            if (estruturaParaReplicar.Length > 0)
            {
                // A lone payment uses its own text, or nothing if it was empty. With several
                // payments, the "DESCREVER_TITULOS_PGTOS_EM_LOTE" parameter chooses between
                // listing them joined by ", " and the fixed "TÍTULOS DIVERSOS".
                if (pagamentos.Count() == 1)
                {
                    historico = historico.Replace(estruturaParaReplicar, historicoDosTitulos.Any() ? historicoDosTitulos.FromList(", ") : string.Empty);
                }
                else
                {
                    var parametro = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DESCREVER_TITULOS_PGTOS_EM_LOTE");

                    historico = historico.Replace(estruturaParaReplicar, parametro ? historicoDosTitulos.FromList(", ") : "TÍTULOS DIVERSOS");
                }
            }

            // Removes the `}` that followed the replaced section, for example "PGTO X TÍTULOS
            // DIVERSOS}" becomes "PGTO X TÍTULOS DIVERSOS", and any other braces.
            historico = historico.Replace("{", string.Empty).Replace("}", "");
            historico = historico.Replace("  ", " ");
            historico = historico.Trim();
            
            // Same 150-character limit as the single-payment builder, applied after trimming.
            historico = historico.Truncate(150);

            return historico;
        }
    }
}
