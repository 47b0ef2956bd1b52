/*
 * Records the receipt of one or more receivable titles. It loads the titles and their provision
 * ledger lines, creates financial movements and receipt records, updates each title's balances and
 * builds the accounting entry; when IRPF_ATIVADO is on, it also builds the events it returns.
 * ExecutaRecebimento is the public entry point and stores the form, the loaded titles and the
 * provision lines in fields that every private helper reads, so the helpers work only after it has
 * set them. With IsConsolidado the whole batch shares one movimentação and one lançamento;
 * otherwise each receipt gets its own pair, matched by list position. Saving happens in stages,
 * each closed by SubmitChanges, and later stages copy ids from objects saved earlier.
 */
namespace Domain.Financeiro
{
    using Constants.VO;
    using DataTransfer.DTO;
    using Domain.ContabilidadeGerencial;
    using Domain.dto;
    using Domain.entity;
    using Domain.Evento;
    using Domain.interfaces;
    using Infra.TypeExtension;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Keeps per-call state in instance fields, so one instance serves one ExecutaRecebimento at a
    /// time; a second call replaces the form, titles and provision lines that the helpers read.
    /// </summary>
    public class RecebimentoDeTitulosService
    {
        /// <summary>
        /// Single point of data access: parameters, entity repositories and SubmitChanges all come
        /// from it, and it is also handed to the created movimentações and lançamentos through
        /// their Repositorio property.
        /// </summary>
        private readonly IRepositorio repositorio;
        /// <summary>
        /// Form of the call in progress, set at the start of ExecutaRecebimento and read by every
        /// helper for dates, bank account, classifications and the receipt list.
        /// </summary>
        private RecebimentoDeTitulosDTO formulario;
        /// <summary>
        /// Titles loaded for the form's IdContaAReceber values, keyed by Id; helpers index it
        /// directly, so a receipt whose title was not loaded throws KeyNotFoundException.
        /// </summary>
        private IDictionary<int, ContaAReceberBO> contasAReceberDic;
        /// <summary>
        /// Provision ledger lines grouped by IdContaAReceber. Indexing an ILookup with a missing
        /// key yields an empty sequence instead of throwing, which is why the debit checks test
        /// Any() on the result.
        /// </summary>
        private ILookup<int, PartidaContabilDeContaAReceberDTO> provisoesLookup;

        /// <summary>
        /// Description template for movements: square-bracket placeholders are filled per receipt,
        /// and in the consolidated form the first braced part is repeated once per receipt.
        /// </summary>
        public string HistoricoPadrao
        {
            get
            {
                // Read from the system parameters on every access; montaHistoricoConsolidado reads
                // it several times in one call.
                return this.repositorio.ParametrosDeSistema.ValorDeParametro("HISTORICO_RECEBIMENTOS_DE_TITULOS");
            }
        }

        public bool IsIrpfAtivado
        {
            get
            {
                // Decides whether ExecutaRecebimento creates and saves accounting events; when
                // false, the returned list stays empty.
                return this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IRPF_ATIVADO");
            }
        }

        public RecebimentoDeTitulosService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Returns the events saved, in generation order, and also changes the form: each matching
        /// TitulosRecebidos entry gets its balances updated, and each Recebimentos entry receives
        /// the new Id and IdMovimentacaoFinanceira.
        /// </summary>
        public List<EventoBO> ExecutaRecebimento(RecebimentoDeTitulosDTO formulario)
        {
            // Stored before anything else because every helper called below reads this.formulario.
            this.formulario = formulario;
            var lstEventos = new List<EventoBO>();
            // Ids stay in form order, and both queries below use this same list.
            var idContasAReceber = formulario.Recebimentos.Select(r => r.IdContaAReceber).ToList();
            // ToDictionary throws if Lista returns two titles with the same Id.
            this.contasAReceberDic = this.repositorio.ContasAReceber.Lista(idContasAReceber).ToDictionary(c => c.Id);
            this.repositorio.Associa(this.contasAReceberDic.Values);
            // Only the debit lines are used later: they gate the accounting and supply the account
            // data for the principal credit.
            this.provisoesLookup = this.repositorio.ContasAReceber.ListaPartidasContabeis(idContasAReceber).ToLookup(c => c.IdContaAReceber);

            // Consolidated mode: one movimentação for the total and one lançamento covering all
            // titles.
            if (formulario.IsConsolidado)
            {
                // Every receipt's title must have at least one debit provision line. The check
                // runs before any save, so one title without a debit line stops the whole batch
                // with nothing written.
                if (formulario.Recebimentos.Any(r => !this.provisoesLookup[r.IdContaAReceber].Any(p => p.IsDebito))) throw new Exception("Título não contabilizado!");
                // The movimentação is submitted before the recebimentos are built because each
                // recebimento copies its Id.
                var movimentacaoFinanceira = this.criaMovimentacaoFinanceiraConsolidada();
                this.repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacaoFinanceira);
                this.repositorio.SubmitChanges();

                // All recebimentos point to the one movimentação and follow the order of
                // formulario.Recebimentos, which the Id write-back at the end depends on.
                var recebimentos = this.criaRecebimentos(movimentacaoFinanceira);
                this.repositorio.Associa(recebimentos);

                // Recebimentos are submitted before the titles change, so their ids exist for the
                // write-back at the end.
                this.repositorio.RecebimentosDeTitulos.SalvaRecebimentos(recebimentos);
                this.repositorio.SubmitChanges();

                // Applies each receipt twice: to the loaded title through Atualiza and to the
                // matching TitulosRecebidos entry of the form.
                foreach (var recebimento in recebimentos)
                {
                    var contaAReceber = this.contasAReceberDic[recebimento.IdContaAReceber];
                    contaAReceber.Atualiza(recebimento);

                    var titulo = formulario.TitulosRecebidos.FirstOrDefault(t => t.Id == recebimento.IdContaAReceber);
                    // Remaining amounts never drop below zero. With 50 of discount still to apply,
                    // a receipt discount of 20 leaves 30, while a discount of 60 leaves 0 instead
                    // of -10.
                    titulo.ValorDosDescontosAAplicar = recebimento.ValorDosDescontos > titulo.ValorDosDescontosAAplicar ? 0 : titulo.ValorDosDescontosAAplicar - recebimento.ValorDosDescontos;
                    titulo.ValorDaMultaAReceber = recebimento.ValorDaMulta > titulo.ValorDaMultaAReceber ? 0 : titulo.ValorDaMultaAReceber - recebimento.ValorDaMulta;
                    titulo.ValorDosJurosAReceber = recebimento.ValorDosJuros > titulo.ValorDosJurosAReceber ? 0 : titulo.ValorDosJurosAReceber - recebimento.ValorDosJuros;
                    titulo.ValorDeOutrosAcrescimosAReceber = recebimento.ValorDeOutrosAcrescimos > titulo.ValorDeOutrosAcrescimosAReceber ? 0 : titulo.ValorDeOutrosAcrescimosAReceber - recebimento.ValorDeOutrosAcrescimos;

                    // Received totals accumulate across receipts of the same title, and the last
                    // receipt processed sets DataDoUltimoRecebimento.
                    titulo.ValorPrincipalRecebido += recebimento.ValorPrincipal;
                    titulo.ValorDosDescontosAplicados += recebimento.ValorDosDescontos;
                    titulo.ValorDaMultaRecebida += recebimento.ValorDaMulta;
                    titulo.ValorDosJurosRecebidos += recebimento.ValorDosJuros;
                    titulo.ValorDeOutrosAcrescimosRecebidos += recebimento.ValorDeOutrosAcrescimos;
                    titulo.ValorDaVariacaoCambialRecebida += recebimento.ValorDaVariacaoCambial;
                    titulo.DataDoUltimoRecebimento = recebimento.DataRecebimento;
                    // Every updated title takes the form's liquidation and allocation numbers,
                    // whatever its earlier values.
                    titulo.NumeroDaLiquidacao = this.formulario.NumeroDaLiquidacao;
                    titulo.NumeroDaDotacao = this.formulario.NumeroDaDotacao;
                }

                // Saves every loaded title; that save is submitted together with the lançamento
                // below.
                var contasAReceberAtualizadas = this.contasAReceberDic.Values;
                this.repositorio.ContasAReceber.Salva(contasAReceberAtualizadas);

                // One entry covering every recebimento; its partidas are built per receipt and
                // then combined.
                LancamentoContabilBO lancamento = this.contabilizaRecebimentoConsolidado(movimentacaoFinanceira, recebimentos);
                this.repositorio.LancamentosContabeis.Salva(lancamento);
                this.repositorio.SubmitChanges();

                // One event for the single lançamento, saved in a submit of its own.
                if (this.IsIrpfAtivado)
                {
                    EventoBO evento = lancamento.GeraEventoDeContabilizacaoRealizada();
                    lstEventos.Add(evento);
                    this.repositorio.Eventos.SalvaEvento(evento);
                    this.repositorio.SubmitChanges();
                }

                // Writes the new ids back by position. Index i means the same receipt in both
                // lists because criaRecebimentos walks the form in order.
                for (int i = 0; i < recebimentos.Count; i++)
                {
                    this.formulario.Recebimentos[i].Id = recebimentos[i].Id;
                    this.formulario.Recebimentos[i].IdMovimentacaoFinanceira = recebimentos[i].IdMovimentacaoFinanceira;
                }
            }
            else
            {
                // SALVA UMA MOVIMENTAÇÃO FINANCEIRA PARA CADA RECEBIMENTO
                var movimentacoesFinanceiras = this.criaMovimentacoesFinanceiras();
                // Per-title mode: movimentação i belongs to formulario.Recebimentos[i]. Both
                // criaRecebimentos and the accounting loop below pair items by index, so all these
                // lists must keep the form's order.
                this.repositorio.Associa(movimentacoesFinanceiras);
                this.repositorio.MovimentacoesFinanceiras.SalvaMovimentacoes(movimentacoesFinanceiras);
                // Submitted here so that each recebimento built next can copy its movimentação's
                // Id.
                this.repositorio.SubmitChanges();

                // CRIA OS RECEBIMENTOS COM BASE NAS MOVIMENTAÇÕES
                var recebimentos = this.criaRecebimentos(movimentacoesFinanceiras);
                this.repositorio.Associa(recebimentos);

                // SALVA OS RECEBIMENTOS
                this.repositorio.RecebimentosDeTitulos.SalvaRecebimentos(recebimentos);
                this.repositorio.SubmitChanges();

                // ALTERA OS TÍTULOS COM BASE NOS RECEBIMENTOS
                foreach (var recebimento in recebimentos)
                {
                    var contaAReceber = this.contasAReceberDic[recebimento.IdContaAReceber];
                    contaAReceber.Atualiza(recebimento);

                    // SingleOrDefault throws InvalidOperationException when TitulosRecebidos holds
                    // two entries with this Id; the consolidated branch takes the first one
                    // instead.
                    var titulo = this.formulario.TitulosRecebidos.Where(t => t.Id == recebimento.IdContaAReceber).SingleOrDefault();
                    // Same clamping at zero as the consolidated branch, for example 50 still to
                    // apply minus 60 received gives 0.
                    titulo.ValorDosDescontosAAplicar = recebimento.ValorDosDescontos > titulo.ValorDosDescontosAAplicar ? 0 : titulo.ValorDosDescontosAAplicar - recebimento.ValorDosDescontos;
                    titulo.ValorDaMultaAReceber = recebimento.ValorDaMulta > titulo.ValorDaMultaAReceber ? 0 : titulo.ValorDaMultaAReceber - recebimento.ValorDaMulta;
                    titulo.ValorDosJurosAReceber = recebimento.ValorDosJuros > titulo.ValorDosJurosAReceber ? 0 : titulo.ValorDosJurosAReceber - recebimento.ValorDosJuros;
                    titulo.ValorDeOutrosAcrescimosAReceber = recebimento.ValorDeOutrosAcrescimos > titulo.ValorDeOutrosAcrescimosAReceber ? 0 : titulo.ValorDeOutrosAcrescimosAReceber - recebimento.ValorDeOutrosAcrescimos;

                    titulo.ValorPrincipalRecebido += recebimento.ValorPrincipal;
                    titulo.ValorDosDescontosAplicados += recebimento.ValorDosDescontos;
                    titulo.ValorDaMultaRecebida += recebimento.ValorDaMulta;
                    titulo.ValorDosJurosRecebidos += recebimento.ValorDosJuros;
                    titulo.ValorDeOutrosAcrescimosRecebidos += recebimento.ValorDeOutrosAcrescimos;
                    titulo.ValorDaVariacaoCambialRecebida += recebimento.ValorDaVariacaoCambial;
                    titulo.DataDoUltimoRecebimento = recebimento.DataRecebimento;
                    titulo.NumeroDaLiquidacao = this.formulario.NumeroDaLiquidacao;
                    titulo.NumeroDaDotacao = this.formulario.NumeroDaDotacao;
                }

                // Saving the titles is submitted together with the lançamentos below.
                var contasAReceberAtualizadas = this.contasAReceberDic.Values;
                this.repositorio.ContasAReceber.Salva(contasAReceberAtualizadas);

                // LANÇAMENTO CONTÁBIL
                var lancamentos = new List<LancamentoContabilBO>();
                // Builds one lançamento per receipt, taking movimentação i and recebimento i and
                // fetching the title through the recebimento's IdContaAReceber.
                for (int i = 0; i < this.formulario.Recebimentos.Count; i++)
                {
                    MovimentacaoFinanceiraBO movimentacaoFinanceira = movimentacoesFinanceiras.ElementAt(i);
                    RecebimentoDeTituloBO recebimento = recebimentos.ElementAt(i);
                    ContaAReceberBO contaAReceber = this.contasAReceberDic[recebimento.IdContaAReceber];
                    // Throws if this title has no debit provision line. In this branch that check
                    // is made only here, inside contabilizaRecebimento.
                    LancamentoContabilBO lancamento = this.contabilizaRecebimento(movimentacaoFinanceira, recebimento, contaAReceber);
                    lancamentos.Add(lancamento);
                }
                // All lançamentos and the title updates go to the store in this one SubmitChanges.
                this.repositorio.LancamentosContabeis.Salva(lancamentos);
                this.repositorio.SubmitChanges();

                if (this.IsIrpfAtivado)
                {
                    // One event per lançamento, in receipt order.
                    lstEventos.AddRange(lancamentos.Select(l => l.GeraEventoDeContabilizacaoRealizada()));
                    this.repositorio.Eventos.SalvaEventos(lstEventos);
                    this.repositorio.SubmitChanges();
                }

                // Same positional write-back as in the consolidated branch; recebimento i was
                // built from form receipt i.
                for (int i = 0; i < recebimentos.Count; i++)
                {
                    this.formulario.Recebimentos[i].Id = recebimentos[i].Id;
                    this.formulario.Recebimentos[i].IdMovimentacaoFinanceira = recebimentos[i].IdMovimentacaoFinanceira;
                }
            }

            return lstEventos;
        }

        /// <summary>
        /// Builds the single movement of a consolidated receipt, dated on the form's
        /// DataDeRecebimento and valued at the sum of every ValorParaRecebimento.
        /// </summary>
        private MovimentacaoFinanceiraBO criaMovimentacaoFinanceiraConsolidada()
        {
            // Counts distinct IdCliente values. Receipts from clients 7, 7 and 9 give 2, so the
            // movement names no single client.
            int qtdClientes = this.formulario.Recebimentos.Select(r => r.IdCliente).Distinct().Count();
            // With more than one client the name becomes "CLIENTES DIVERSOS" and
            // IdClienteFornecedor below is 0; otherwise both come from the first receipt.
            var nomeDoCliente = qtdClientes > 1
                ? "CLIENTES DIVERSOS"
                : this.formulario.Recebimentos.First().NomeDoCliente;

            // IdAnoAgricola is taken from the first receipt only; First() throws when Recebimentos
            // is empty.
            var movimentacaoFinanceira = new MovimentacaoFinanceiraBO
            {
                Data = this.formulario.DataDeRecebimento,
                DataVencimento = this.formulario.DataDeRecebimento,
                Descricao = this.montaHistoricoConsolidado(nomeDoCliente).Truncate(150),
                IdAnoAgricola = this.formulario.Recebimentos.First().IdAnoAgricola,
                IdContaCorrente = this.formulario.IdContaFavorecida,
                IdClienteFornecedor = qtdClientes > 1 ? 0 : this.formulario.Recebimentos.First().IdCliente,
                IdOperacao = OperacaoFinanceiraVO.Recebimento.Id,
                Natureza = "ENTRADA",
                NomeFavorecido = nomeDoCliente,
                NumeroDoDocumento = this.formulario.NumeroDaLiquidacao,
                NumeroDoDocumentoBancario = this.formulario.NumeroDoDocumentoBancario,
                Origem = "Contas a receber",
                Repositorio = this.repositorio,
                Situacao = "N",
                Valor = this.formulario.Recebimentos.Sum(c => c.ValorParaRecebimento)
            };

            return movimentacaoFinanceira;
        }

        /// <summary>
        /// Per-title mode: one movement per receipt, in form order, each with its own description,
        /// client, ano agrícola and ValorParaRecebimento.
        /// </summary>
        private List<MovimentacaoFinanceiraBO> criaMovimentacoesFinanceiras()
        {
            var movimentacoesFinanceiras = new List<MovimentacaoFinanceiraBO>();
            foreach (var recebimento in this.formulario.Recebimentos)
            {
                // The loaded title supplies Observacoes and, when the template asks for it, the
                // provision history used by montaHistorico.
                var contaAReceber = this.contasAReceberDic[recebimento.IdContaAReceber];
                var movimentacaoFinanceira = new MovimentacaoFinanceiraBO
                {
                    Data = this.formulario.DataDeRecebimento,
                    DataVencimento = this.formulario.DataDeRecebimento,
                    Descricao = this.montaHistorico(recebimento, contaAReceber).Truncate(150),
                    IdAnoAgricola = recebimento.IdAnoAgricola,
                    IdClienteFornecedor = recebimento.IdCliente,
                    IdContaCorrente = this.formulario.IdContaFavorecida,
                    IdOperacao = OperacaoFinanceiraVO.Recebimento.Id,
                    Natureza = "ENTRADA",
                    NomeFavorecido = recebimento.NomeDoCliente,
                    NumeroDoDocumento = this.formulario.NumeroDaLiquidacao,
                    NumeroDoDocumentoBancario = this.formulario.NumeroDoDocumentoBancario,
                    Origem = "Contas a receber",
                    Repositorio = this.repositorio,
                    Situacao = "N",
                    Valor = recebimento.ValorParaRecebimento
                };

                movimentacoesFinanceiras.Add(movimentacaoFinanceira);
            }

            return movimentacoesFinanceiras;
        }

        /// <summary>
        /// Consolidated overload: every recebimento points at the one movement and copies its Id,
        /// so that movement must already be submitted.
        /// </summary>
        private List<RecebimentoDeTituloBO> criaRecebimentos(MovimentacaoFinanceiraBO movimentacao)
        {
            // When this parameter is true, each receipt keeps its own DataRecebimento; otherwise
            // all of them take the form's DataDeRecebimento.
            var baixarTitulosRecebidosPelaDataDeOcorrencia = this.repositorio.ParametrosDeSistema.ValorDeParametroAsBool("BAIXAR_TITULOS_RECEBIDOS_PELA_DATA_OCORRENCIA");

            var recebimentos = new List<RecebimentoDeTituloBO>();
            foreach (var recebimento in this.formulario.Recebimentos)
            {
                // ValorRecebido is the amount paid in, while principal, discount, fine, interest,
                // other additions and exchange variation are kept apart for the accounting
                // partidas.
                var recebimentoDeTitulo = new RecebimentoDeTituloBO
                {
                    DataRecebimento = baixarTitulosRecebidosPelaDataDeOcorrencia ? recebimento.DataRecebimento : this.formulario.DataDeRecebimento,
                    IdContaAReceber = recebimento.IdContaAReceber,
                    IdContaCorrente = this.formulario.IdContaFavorecida,
                    IdMovimentacaoFinanceira = movimentacao.Id,
                    NumeroDoCheque = recebimento.NumeroDoCheque,
                    ValorDaMulta = recebimento.ValorDaMulta,
                    ValorDaVariacaoCambial = recebimento.ValorDaVariacaoCambial,
                    ValorDeOutrosAcrescimos = recebimento.ValorDeOutrosAcrescimos,
                    ValorDosDescontos = recebimento.ValorDosDescontos,
                    ValorDosJuros = recebimento.ValorDosJuros,
                    ValorPrincipal = recebimento.ValorPrincipal,
                    ValorRecebido = recebimento.ValorParaRecebimento
                };

                recebimentos.Add(recebimentoDeTitulo);
            }

            return recebimentos;
        }

        /// <summary>
        /// Per-title overload: receipt i links to movement i, so the movement list must follow form
        /// order. It always uses the form's DataDeRecebimento and does not read the date parameter.
        /// </summary>
        private List<RecebimentoDeTituloBO> criaRecebimentos(IEnumerable<MovimentacaoFinanceiraBO> movimentacoesFinanceiras)
        {
            var recebimentos = new List<RecebimentoDeTituloBO>();
            for (int i = 0; i < this.formulario.Recebimentos.Count; i++)
            {
                var recebimento = this.formulario.Recebimentos.ElementAt(i);
                // A movement list shorter than the form's receipt list makes ElementAt throw
                // ArgumentOutOfRangeException.
                var movimentacaoFinanceira = movimentacoesFinanceiras.ElementAt(i);

                var recebimentoDeTitulo = new RecebimentoDeTituloBO
                {
                    DataRecebimento = this.formulario.DataDeRecebimento,
                    IdContaAReceber = recebimento.IdContaAReceber,
                    IdContaCorrente = this.formulario.IdContaFavorecida,
                    IdMovimentacaoFinanceira = movimentacaoFinanceira.Id,
                    NumeroDoCheque = recebimento.NumeroDoCheque,
                    ValorDaMulta = recebimento.ValorDaMulta,
                    ValorDaVariacaoCambial = recebimento.ValorDaVariacaoCambial,
                    ValorDeOutrosAcrescimos = recebimento.ValorDeOutrosAcrescimos,
                    ValorDosDescontos = recebimento.ValorDosDescontos,
                    ValorDosJuros = recebimento.ValorDosJuros,
                    ValorPrincipal = recebimento.ValorPrincipal,
                    ValorRecebido = recebimento.ValorParaRecebimento
                };

                recebimentos.Add(recebimentoDeTitulo);
            }

            return recebimentos;
        }

        /// <summary>
        /// Builds the balanced entry for one receipt. Credits go to the title's largest debit
        /// provision line for the principal, and to the form's classifications for fine, interest,
        /// other additions and positive variation. Debits go to the bank for ValorRecebido, plus
        /// discounts and the absolute value of a negative variation. For example, principal 1000,
        /// interest 30, discount 50 and received 980 give credits of 1030 and debits of 980 + 50 =
        /// 1030.
        /// </summary>
        private LancamentoContabilBO contabilizaRecebimento(MovimentacaoFinanceiraBO movimentacaoFinanceira, RecebimentoDeTituloBO recebimento, ContaAReceberBO contaAReceber)
        {
            // cadastra novo ano agrícola caso não exista a data informada
            var pool = new List<int>();
            // Collects the cost centres set on the five classifications and passes them to
            // CriaPool before the Consulta calls below look them up.
            if (this.formulario.ClassificacaoDesconto.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoDesconto.IdCentroDeCusto);
            if (this.formulario.ClassificacaoMulta.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoMulta.IdCentroDeCusto);
            if (this.formulario.ClassificacaoJuros.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoJuros.IdCentroDeCusto);
            if (this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto);
            if (this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto);
            this.repositorio.CentrosDeCustos.CriaPool(pool);

            // Id 0 marks a year that ConsultaOuCriaAno built but did not store. It is saved and
            // submitted here so the lançamento gets a real IdAnoAgricola, and LimpaCache is called
            // afterwards.
            AnoAgricolaBO anoAgricola = this.repositorio.AnosAgricolas.ConsultaOuCriaAno(this.formulario.DataDeRecebimento);
            if (anoAgricola.Id == 0)
            {
                this.repositorio.AnosAgricolas.SalvaAno(anoAgricola);
                this.repositorio.SubmitChanges();
                this.repositorio.AnosAgricolas.LimpaCache();
            }

            // Keeps an existing Repositorio and sets one only when it is missing.
            anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;

            // Valor equals the debit total: ValorRecebido + ValorDosDescontos + the absolute value
            // of a negative variation. For example, received 900, discount 20 and variation -15
            // give 935; a variation of +15 adds nothing here, since it is a credit.
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = this.formulario.DataDeRecebimento,
                Historico = movimentacaoFinanceira.Descricao,
                IdAnoAgricola = anoAgricola.Id,
                IdEmpresa = contaAReceber.IdEmpresa,
                IdOrigem = movimentacaoFinanceira.Id,
                NumeroDocumento = movimentacaoFinanceira.NumeroDoDocumento,
                Origem = "MovimentacaoFinanceira",
                Repositorio = movimentacaoFinanceira.Repositorio,
                Valor = recebimento.ValorRecebido + recebimento.ValorDosDescontos + (recebimento.ValorDaVariacaoCambial < 0 ? -recebimento.ValorDaVariacaoCambial : 0)
            };

            // Only debit provision lines count. With several, the one with the highest Valor
            // supplies the account, cost centre, client and business unit of the principal credit;
            // lines of 600 and 400 pick the 600 line.
            var partidasContasAReceber = this.provisoesLookup[contaAReceber.Id].Where(p => p.IsDebito).ToList();
            if (!partidasContasAReceber.Any()) throw new Exception("Título não contabilizado!");
            var partidaPredominante = partidasContasAReceber.OrderByDescending(d => d.Valor).FirstOrDefault();
            var partidaDoPrincipal = new LancamentoContabilBO.Partida
            {
                IdCentroDeCustos = partidaPredominante.IdCentroDeCusto,
                IdClienteFornecedor = partidaPredominante.IdClienteFornecedor,
                IdContaContabil = partidaPredominante.IdContaContabil,
                IdUnidadeDeNegocios = partidaPredominante.IdUnidadeDeNegocio,
                ValorCredito = recebimento.ValorPrincipal
            };
            lancamento.AdicionaPartida(partidaDoPrincipal);

            // Each extra line is added only when its amount is non-zero. Its business unit comes
            // from the classification's cost centre when one is set and has IdUnidade, otherwise
            // from the classification's IdUnidadeDeNegocio.
            if (recebimento.ValorDaMulta != 0)
            {
                var centroDeCusto = this.formulario.ClassificacaoMulta.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoMulta.IdCentroDeCusto) : null;
                var partidaMulta = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = this.formulario.ClassificacaoMulta.IdConta,
                    IdCentroDeCustos = this.formulario.ClassificacaoMulta.IdCentroDeCusto,
                    IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoMulta.IdUnidadeDeNegocio,
                    ValorCredito = recebimento.ValorDaMulta
                };
                lancamento.AdicionaPartida(partidaMulta);
            }

            if (recebimento.ValorDosJuros != 0)
            {
                var centroDeCusto = this.formulario.ClassificacaoJuros.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoJuros.IdCentroDeCusto) : null;
                var partidaJuros = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = this.formulario.ClassificacaoJuros.IdConta,
                    IdCentroDeCustos = this.formulario.ClassificacaoJuros.IdCentroDeCusto,
                    IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoJuros.IdUnidadeDeNegocio,
                    ValorCredito = recebimento.ValorDosJuros
                };
                lancamento.AdicionaPartida(partidaJuros);
            }

            if (recebimento.ValorDeOutrosAcrescimos != 0)
            {
                var centroDeCusto = this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto) : null;
                var partidaOutrosAcrescimo = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = this.formulario.ClassificacaoOutrosAcrescimos.IdConta,
                    IdCentroDeCustos = this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto,
                    IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoOutrosAcrescimos.IdUnidadeDeNegocio,
                    ValorCredito = recebimento.ValorDeOutrosAcrescimos
                };
                lancamento.AdicionaPartida(partidaOutrosAcrescimo);
            }

            // A positive variation is credited here and a negative one is debited below at its
            // absolute value, so exactly one of the two lines appears for any non-zero variation.
            if (recebimento.ValorDaVariacaoCambial > 0)
            {
                var centroDeCusto = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto) : null;
                var partidaVariacaoCambial = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = this.formulario.ClassificacaoVariacaoCambial.IdConta,
                    IdCentroDeCustos = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                    IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio,
                    ValorCredito = recebimento.ValorDaVariacaoCambial
                };
                lancamento.AdicionaPartida(partidaVariacaoCambial);
            }

            // The bank debit uses the accounting account of the movement's current account. No
            // bank line is added when nothing was paid in, for example a title settled entirely by
            // discount.
            if (recebimento.ValorRecebido > 0)
            {
                var partidaDoBanco = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = (int)movimentacaoFinanceira.ContaCorrente.IdContaContabil,
                    ValorDebito = recebimento.ValorRecebido
                };
                lancamento.AdicionaPartida(partidaDoBanco);
            }

            // The discount is a debit, which balances a principal credited at full value:
            // principal 100 with discount 10 gives bank 90 plus discount 10.
            if (recebimento.ValorDosDescontos != 0)
            {
                var centroDeCusto = this.formulario.ClassificacaoDesconto.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoDesconto.IdCentroDeCusto) : null;
                var partidaDoDesconto = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = this.formulario.ClassificacaoDesconto.IdConta,
                    IdCentroDeCustos = this.formulario.ClassificacaoDesconto.IdCentroDeCusto,
                    IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoDesconto.IdUnidadeDeNegocio,
                    ValorDebito = recebimento.ValorDosDescontos
                };
                lancamento.AdicionaPartida(partidaDoDesconto);
            }

            // Negated so that the debit is positive: a variation of -15 posts a debit of 15.
            if (recebimento.ValorDaVariacaoCambial < 0)
            {
                var centroDeCusto = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto) : null;
                var partidaVariacaoCambial = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = this.formulario.ClassificacaoVariacaoCambial.IdConta,
                    IdCentroDeCustos = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                    IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio,
                    ValorDebito = -recebimento.ValorDaVariacaoCambial
                };
                lancamento.AdicionaPartida(partidaVariacaoCambial);
            }

            // Valida runs on the finished entry, after every partida has been added.
            lancamento.Valida();

            return lancamento;
        }

        /// <summary>
        /// Builds the same partidas as contabilizaRecebimento for every recebimento into one entry
        /// and then runs ConsolidaPartidas on them. IdEmpresa comes from the movement's current
        /// account rather than from a title.
        /// </summary>
        private LancamentoContabilBO contabilizaRecebimentoConsolidado(MovimentacaoFinanceiraBO movimentacaoFinanceira, IEnumerable<RecebimentoDeTituloBO> recebimentos)
        {
            // cadastra novo ano agrícola caso não exista a data informada
            var pool = new List<int>();
            // Same cost-centre collection as in the per-title method, passed to CriaPool before
            // any Consulta below.
            if (this.formulario.ClassificacaoDesconto.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoDesconto.IdCentroDeCusto);
            if (this.formulario.ClassificacaoMulta.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoMulta.IdCentroDeCusto);
            if (this.formulario.ClassificacaoJuros.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoJuros.IdCentroDeCusto);
            if (this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto);
            if (this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto != null) pool.Add((int)this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto);

            this.repositorio.CentrosDeCustos.CriaPool(pool);

            // Same year lookup as in the per-title method: an unsaved year (Id 0) is stored and
            // submitted before its Id is used.
            AnoAgricolaBO anoAgricola = this.repositorio.AnosAgricolas.ConsultaOuCriaAno(this.formulario.DataDeRecebimento);
            if (anoAgricola.Id == 0)
            {
                this.repositorio.AnosAgricolas.SalvaAno(anoAgricola);
                this.repositorio.SubmitChanges();
                this.repositorio.AnosAgricolas.LimpaCache();
            }

            anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;

            // Valor sums ValorRecebido and ValorDosDescontos over all receipts, and adds the
            // negated sum of every variation only when that sum is negative. For example, received
            // 1200 and 800, discounts 40 and 0, and variations +10 and -25 give 2000 + 40 + 15 =
            // 2055.
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = this.formulario.DataDeRecebimento,
                Historico = movimentacaoFinanceira.Descricao,
                IdAnoAgricola = anoAgricola.Id,
                IdEmpresa = movimentacaoFinanceira.ContaCorrente.IdEmpresa,
                IdOrigem = movimentacaoFinanceira.Id,
                NumeroDocumento = movimentacaoFinanceira.NumeroDoDocumento,
                Origem = "MovimentacaoFinanceira",
                Valor = recebimentos.Sum(r => r.ValorRecebido) + recebimentos.Sum(r => r.ValorDosDescontos) + (recebimentos.Sum(r => r.ValorDaVariacaoCambial) < 0 ? -recebimentos.Sum(r => r.ValorDaVariacaoCambial) : 0),
                Repositorio = this.repositorio
            };

            // A title with no debit lines was already rejected with "Título não contabilizado!"
            // in ExecutaRecebimento, before anything was saved.
            foreach (var recebimento in recebimentos)
            {
                // The title is looked up through the shared dictionary filled in
                // ExecutaRecebimento.
                var contaAReceber = this.contasAReceberDic[recebimento.IdContaAReceber];
                var partidasContasAReceber = this.provisoesLookup[contaAReceber.Id].Where(p => p.IsDebito).ToList();
                // Picks this title's highest-Valor debit line for the principal credit, so
                // different titles can credit different accounts in the same entry.
                var partidaPredominante = partidasContasAReceber.OrderByDescending(d => d.Valor).FirstOrDefault();
                var partidaDoPrincipal = new LancamentoContabilBO.Partida
                {
                    IdCentroDeCustos = partidaPredominante.IdCentroDeCusto,
                    IdClienteFornecedor = (int)partidaPredominante.IdClienteFornecedor,
                    IdContaContabil = partidaPredominante.IdContaContabil,
                    IdUnidadeDeNegocios = partidaPredominante.IdUnidadeDeNegocio,
                    ValorCredito = recebimento.ValorPrincipal
                };
                lancamento.AdicionaPartida(partidaDoPrincipal);

                // Fine, interest, additions, variation and discount lines follow the same rules as
                // in the per-title method, added once per receipt.
                if (recebimento.ValorDaMulta != 0)
                {
                    var centroDeCusto = this.formulario.ClassificacaoMulta.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoMulta.IdCentroDeCusto) : null;
                    var partidaMulta = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = this.formulario.ClassificacaoMulta.IdConta,
                        IdCentroDeCustos = this.formulario.ClassificacaoMulta.IdCentroDeCusto,
                        IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoMulta.IdUnidadeDeNegocio,
                        ValorCredito = recebimento.ValorDaMulta
                    };
                    lancamento.AdicionaPartida(partidaMulta);
                }

                if (recebimento.ValorDosJuros != 0)
                {
                    var centroDeCusto = this.formulario.ClassificacaoJuros.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoJuros.IdCentroDeCusto) : null;
                    var partidaJuros = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = this.formulario.ClassificacaoJuros.IdConta,
                        IdCentroDeCustos = this.formulario.ClassificacaoJuros.IdCentroDeCusto,
                        IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoJuros.IdUnidadeDeNegocio,
                        ValorCredito = recebimento.ValorDosJuros
                    };
                    lancamento.AdicionaPartida(partidaJuros);
                }

                if (recebimento.ValorDeOutrosAcrescimos != 0)
                {
                    var centroDeCusto = this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto) : null;
                    var partidaOutrosAcrescimo = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = this.formulario.ClassificacaoOutrosAcrescimos.IdConta,
                        IdCentroDeCustos = this.formulario.ClassificacaoOutrosAcrescimos.IdCentroDeCusto,
                        IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoOutrosAcrescimos.IdUnidadeDeNegocio,
                        ValorCredito = recebimento.ValorDeOutrosAcrescimos
                    };
                    lancamento.AdicionaPartida(partidaOutrosAcrescimo);
                }

                if (recebimento.ValorDaVariacaoCambial > 0)
                {
                    var centroDeCusto = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto) : null;
                    var partidaVariacaoCambial = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = this.formulario.ClassificacaoVariacaoCambial.IdConta,
                        IdCentroDeCustos = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                        IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio,
                        ValorCredito = recebimento.ValorDaVariacaoCambial
                    };
                    lancamento.AdicionaPartida(partidaVariacaoCambial);
                }

                // One bank debit per receipt with a positive ValorRecebido, all on the same
                // account; ConsolidaPartidas later runs on them with the rest.
                if (recebimento.ValorRecebido > 0)
                {
                    var partidaDoBanco = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = (int)movimentacaoFinanceira.ContaCorrente.IdContaContabil,
                        ValorDebito = recebimento.ValorRecebido
                    };
                    lancamento.AdicionaPartida(partidaDoBanco);
                }

                if (recebimento.ValorDosDescontos != 0)
                {
                    var centroDeCusto = this.formulario.ClassificacaoDesconto.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoDesconto.IdCentroDeCusto) : null;
                    var partidaDoDesconto = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = this.formulario.ClassificacaoDesconto.IdConta,
                        IdCentroDeCustos = this.formulario.ClassificacaoDesconto.IdCentroDeCusto,
                        IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoDesconto.IdUnidadeDeNegocio,
                        ValorDebito = recebimento.ValorDosDescontos
                    };
                    lancamento.AdicionaPartida(partidaDoDesconto);
                }

                if (recebimento.ValorDaVariacaoCambial < 0)
                {
                    var centroDeCusto = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto != null ? this.repositorio.CentrosDeCustos.Consulta((int)this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto) : null;
                    var partidaVariacaoCambial = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = this.formulario.ClassificacaoVariacaoCambial.IdConta,
                        IdCentroDeCustos = this.formulario.ClassificacaoVariacaoCambial.IdCentroDeCusto,
                        IdUnidadeDeNegocios = centroDeCusto?.IdUnidade ?? this.formulario.ClassificacaoVariacaoCambial.IdUnidadeDeNegocio,
                        ValorDebito = -recebimento.ValorDaVariacaoCambial
                    };
                    lancamento.AdicionaPartida(partidaVariacaoCambial);
                }
            }

            // ConsolidaPartidas runs on the full set of partidas from every receipt, before Valida
            // checks the entry.
            lancamento.ConsolidaPartidas();
            lancamento.Valida();

            return lancamento;
        }

        /// <summary>
        /// Builds the consolidated description. The template text from the first "{" up to the
        /// first "}" is repeated once per receipt with its placeholders filled, and the copies are
        /// combined by FromList with the ", " separator. [NomeDoCliente] takes the single client's
        /// name or "CLIENTES DIVERSOS".
        /// </summary>
        private string montaHistoricoConsolidado(string nomeDoCliente)
        {
            // Unlike montaHistorico, this method stops with an explicit message when the parameter
            // is null or empty.
            if (string.IsNullOrEmpty(this.HistoricoPadrao)) throw new Exception("Histórico padrão para recebimentos de títulos não encontrado. Verifique a tela de parâmetros do sistema!");
            var historico = this.HistoricoPadrao;
            // Ordinal search for the first brace of each kind only; in a template with several
            // braced parts, only the first is repeated.
            var indexInit = this.HistoricoPadrao.IndexOf("{", StringComparison.Ordinal);
            var indexFin = this.HistoricoPadrao.IndexOf("}", StringComparison.Ordinal);
            var indexArrPar = indexFin - indexInit;
            // The substring starts at "{" and stops before "}": for "REC. {DOC [NumeroDocumento]}"
            // it is "{DOC [NumeroDocumento]". With no braces, or with "}" before "{", it is empty
            // and nothing is repeated.
            var arrayOperadores = indexInit >= 0 && indexFin >= 0 && indexArrPar > 0 ? this.HistoricoPadrao.Substring(indexInit, indexArrPar) : string.Empty;

            // Values meaning a single parcel, which are left out of the text. Any other non-empty
            // value, such as "2/3", becomes " PARC.2/3".
            var numeroParcela = new List<string> { "1", "01", "1/1", "01/01" };

            var lstArgs = new List<string>();

            // Each receipt gets its own copy of the braced text, kept in form order.
            foreach (var recebimento in this.formulario.Recebimentos)
            {
                var strArgs = arrayOperadores;

                // A null or empty document number becomes an empty string, so the placeholder
                // disappears.
                var numeroDocumento = string.IsNullOrEmpty(recebimento.NumeroDocumento) ? string.Empty : recebimento.NumeroDocumento;
                strArgs = strArgs.Replace("[NumeroDocumento]", numeroDocumento);

                var strParc = !string.IsNullOrEmpty(recebimento.NumeroParcela) && !numeroParcela.Contains(recebimento.NumeroParcela) ? " PARC." + recebimento.NumeroParcela : string.Empty;
                strArgs = strArgs.Replace("[NumeroParcela]", strParc);

                // The due date follows "VENC." as day, month and four-digit year; in .NET custom
                // formats the "/" is written as the current culture's date separator.
                var DataVencimento = "VENC." + recebimento.DataVencimento.ToString("dd/MM/yyyy");
                strArgs = strArgs.Replace("[DataVencimento]", DataVencimento);

                // Observacoes comes from the form's TitulosRecebidos entry, not from the loaded
                // title as in montaHistorico.
                var contaAReceber = this.formulario.TitulosRecebidos.Where(t => t.Id == recebimento.IdContaAReceber).FirstOrDefault();
                strArgs = strArgs.Replace("[Observacoes]", contaAReceber.Observacoes ?? string.Empty);

                lstArgs.Add(strArgs);
            }

            // The name is filled in the template text before the braced part is swapped for the
            // per-receipt copies.
            historico = historico.Replace("[NomeDoCliente]", nomeDoCliente);
            // Replaces the original braced text with the combined copies; the "}" left behind is
            // removed by the next step.
            if (!string.IsNullOrEmpty(arrayOperadores))
                historico = historico.Replace(arrayOperadores, lstArgs.FromList(", "));
            // Strips every remaining brace, including braces of any second braced part, which
            // stays as plain text.
            historico = historico.Replace("{", "").Replace("}", "");
            // A single Replace pass: two spaces become one, so four consecutive spaces end as two.
            historico = historico.Replace("  ", " ");
            historico = historico.Trim();
            // Limited to 150 characters with Truncate, the same limit the caller applies to
            // Descricao.
            historico = historico.Truncate(150);

            return historico;
        }

        /// <summary>
        /// Fills the template for one receipt in per-title mode. In turn it replaces client name,
        /// document number, parcel (left out for single-parcel values), due date, the loaded
        /// title's observations and, only when present, [HistoricoDaProvisao]. Braces are then
        /// stripped, so braced text appears once rather than being repeated.
        /// </summary>
        private string montaHistorico(RecebimentoDeTitulo recebimento, ContaAReceberBO contaAReceber)
        {
            string historico = this.HistoricoPadrao;
            historico = historico.Replace("[NomeDoCliente]", recebimento.NomeDoCliente);
            historico = historico.Replace("[NumeroDocumento]", recebimento.NumeroDocumento ?? string.Empty);
            // The same single-parcel values as in the consolidated description; "1/1" gives no
            // parcel text, while "2/3" gives " PARC.2/3".
            var numeroParcela = new List<string> { "1", "01", "1/1", "01/01" };
            var strParc = !string.IsNullOrEmpty(recebimento.NumeroParcela) && !numeroParcela.Contains(recebimento.NumeroParcela) ? " PARC." + recebimento.NumeroParcela : string.Empty;
            historico = historico.Replace("[NumeroParcela]", strParc);

            var DataVencimento = "VENC." + recebimento.DataVencimento.ToString("dd/MM/yyyy");
            historico = historico.Replace("[DataVencimento]", DataVencimento);

            historico = historico.Replace("[Observacoes]", contaAReceber.Observacoes ?? string.Empty);

            // Checked first so that contaAReceber.LancamentoContabil is read only when the
            // template uses the provision history.
            if (historico.Contains("[HistoricoDaProvisao]"))
                historico = historico.Replace("[HistoricoDaProvisao]", contaAReceber.LancamentoContabil.Historico ?? string.Empty);

            // Braces matter only for the consolidated form; here they are stripped and their
            // contents stay in place.
            historico = historico.Replace("{", "").Replace("}", "");
            historico = historico.Replace("  ", " ");
            historico = historico.Trim();
            historico = historico.Truncate(150);

            return historico;
        }
    }
}
