/*
 * Manages accounts payable titles: loading one with its integrations, accounting entries, payments
 * and foreign-currency document; saving new titles from a list of parcels; consolidating several
 * titles into one; and rebuilding interest-provision entries. Saving and consolidating follow the
 * same order: write the titles first so they get database Ids, then build accounting entries whose
 * IdOrigem points at those Ids, then move invoice integrations, and only then delete the titles
 * being replaced. Title rows go through the working-unit data context from WorkingUnit.GetDb,
 * while accounting, IRPF and parameter work goes through the shared repositorio field. Each group
 * of changes is submitted before the next group reads or depends on it.
 */
using Domain.Financeiro;
using Infra.TypeExtension;
using Infra.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BusinessObjects.manager
{
    /// <summary>
    /// Stateless apart from the repositorio field, so one instance can run several operations in a
    /// row against the same repository.
    /// </summary>
    public class ContasAPagarManager
    {
        /// <summary>
        /// Returns the title enriched with derived and related data, so callers such as exclui and
        /// AlteraDataDeFluxoDeCaixa can rely on the accounting properties being non-null
        /// afterwards.
        /// </summary>
        public Domain.entity.ContaAPagar Consulta(int id)
        {
            Domain.entity.ContaAPagar contaAPagar = new DataAccess.DAO.ContaAPagarDAO().Consulta(id);

            // Integrations must be loaded before the two totals below, which are computed from
            // them.
            contaAPagar.Integracoes = new DataAccess.Repository.IntegracaoDeNotaFiscalDeFornecedorRepository().ListaIntegracoesDaContaAPagarEntity(id);
            // Worked example: integrations of 300 and 200 give ValorIntegrado 500; with
            // ValorPrincipal 1000 the next line sets SaldoAIntegrar to 500. No integrations give a
            // sum of 0 and a balance equal to the principal.
            contaAPagar.ValorIntegrado = contaAPagar.Integracoes.Select(integracao => integracao.Valor).Sum();
            contaAPagar.SaldoAIntegrar = contaAPagar.ValorPrincipal - contaAPagar.ValorIntegrado;

            // Carrega os lançamentos contábeis do documento e da provisão de juros
            contaAPagar.LancamentoContabil = new DataAccess.Reader.LancamentoContabilReader().Consulta("ContasAPagar", contaAPagar.Id) ??
                new DataTransfer.DTO.LancamentoContabilDTO() { IdEmpresa = contaAPagar.IdEmpresa };
            // The fallback DTO has Id 0, which is what the test below uses to tell that no
            // provision entry exists.
            contaAPagar.LancamentoContabilDaProvisaoDeJuros = new DataAccess.Reader.LancamentoContabilReader().Consulta("ProvisaoDeJuros", contaAPagar.Id) ??
                new DataTransfer.DTO.LancamentoContabilDTO();

            // Only a saved provision entry (Id above zero) has partidas worth reading; otherwise
            // the provision account fields keep whatever the DAO loaded.
            if (contaAPagar.LancamentoContabilDaProvisaoDeJuros.Id > 0)
            {
                // Takes the first partida that carries a debit value and, below, the first that
                // carries a credit value; any further partidas on either side are ignored.
                DataTransfer.DTO.LancamentoContabilDTO.Partida partidaDeDebito = 
                    contaAPagar.LancamentoContabilDaProvisaoDeJuros.Partidas.Where(p => p.ValorDebito.HasValue).FirstOrDefault();
                DataTransfer.DTO.LancamentoContabilDTO.Partida partidaDeCredito =
                    contaAPagar.LancamentoContabilDaProvisaoDeJuros.Partidas.Where(p => p.ValorCredito.HasValue).FirstOrDefault();

                // A missing debit partida leaves Id and reduced code at 0 and the name empty,
                // instead of failing.
                contaAPagar.IdContaDeDebitoDaProvisaoDeJuros = partidaDeDebito?.IdContaContabil ?? 0;
                contaAPagar.CodigoDaContaDeDebitoDaProvisaoDeJuros = partidaDeDebito?.CodigoReduzidoDaContaContabil ?? 0;
                contaAPagar.NomeDaContaDeDebitoDaProvisaoDeJuros = partidaDeDebito == null ? string.Empty : partidaDeDebito.NomeDaContaContabil;

                // Same fallback rule as the debit side: 0 for Id and code, empty name when no
                // credit partida exists.
                contaAPagar.IdContaDeCreditoDaProvisaoDeJuros = partidaDeCredito?.IdContaContabil ?? 0;
                contaAPagar.CodigoDaContaDeCreditoDaProvisaoDeJuros = partidaDeCredito?.CodigoReduzidoDaContaContabil ?? 0;
                contaAPagar.NomeDaContaDeCreditoDaProvisaoDeJuros = partidaDeCredito == null ? string.Empty : partidaDeCredito.NomeDaContaContabil;
            }

            // Payments are only queried when a last payment date is set, so an unpaid title keeps
            // Pagamentos as the DAO left it.
            if (contaAPagar.DataDoUltimoPagamento.HasValue)
                contaAPagar.Pagamentos = new DataAccess.DAO.PagamentoDeTituloDAO().ListaPagamentosDoTitulo(contaAPagar.Id);

            // The foreign-currency document is only looked up when IdMoeda is above 1; otherwise
            // DocumentoEmMoedaEstrangeira stays as loaded.
            if (contaAPagar.IdMoeda > 1)
                contaAPagar.DocumentoEmMoedaEstrangeira = new DataAccess.Reader.DocumentoEmMoedaEstrangeiraReader().ConsultaDocumento("Conta a Pagar", contaAPagar.Id);

            return contaAPagar;
        }

        /// <summary>
        /// Delegates to the DAO using the shared working-unit context, so the returned entities
        /// belong to the same context later submits use.
        /// </summary>
        public List<Domain.entity.ContaAPagar> ListaContasAIntegrar(int idFornecedor)
        {
            DataAccess.Context.AppDataContext db = DataAccess.Context.WorkingUnit.GetDb();
            return new DataAccess.DAO.ContaAPagarDAO().ListaContasAIntegrar(db, idFornecedor);
        }

        /// <summary>
        /// Retorna os títulos de acordo com um critério entre Origem e IdOrigem.
        /// </summary>
        /// <param name="origem">Origem dos títulos.</param>
        /// <param name="idOrigem">Identificador de origem.</param>
        /// <returns></returns>
        public List<Domain.entity.ContaAPagar> Lista(string origem, int idOrigem)
        {
            // ToList materialises the DAO result so the caller gets a detached list rather than a
            // lazy query.
            return new DataAccess.DAO.ContaAPagarDAO().Lista(origem, idOrigem).ToList();
        }

        /// <summary>
        /// Loads the titles with the given Ids in one call; Consolida uses the same DAO method for
        /// its source titles.
        /// </summary>
        public List<Domain.entity.ContaAPagar> Lista(List<int> idsContasAPagar)
        {
            return new DataAccess.DAO.ContaAPagarDAO().Lista(idsContasAPagar);
        }

        /// <summary>
        /// Consolida os títulos informados em um único título e integração.
        /// </summary>
        /// <param name="contaConsolidada">Conta consolidada</param>
        /// <param name="idsContasOrigem">IDs das contas a pagar a serem consolidadas.</param>
        /// <returns></returns>
        public Domain.entity.ContaAPagar Consolida(Domain.entity.ContaAPagar contaConsolidada, List<int> idsContasOrigem)
        {
            // The same context inserts the consolidated title and later deletes the sources, so
            // both submits use its change tracking.
            DataAccess.Context.AppDataContext db = DataAccess.Context.WorkingUnit.GetDb();

            // The duplicate check only runs for a non-blank document number and, unlike Salva,
            // includes the parcel number, so equal documents with different parcels are accepted.
            if (contaConsolidada.NumeroDocumento != null && contaConsolidada.NumeroDocumento.Trim().Length > 0)
                if (!new DataAccess.DAO.ContaAPagarDAO().Unica(db, contaConsolidada.Id, contaConsolidada.IdFornecedor, contaConsolidada.NumeroDocumento, contaConsolidada.NumeroParcela))
                    throw new Exception("Já existe uma conta a pagar para este fornecedor com este número de documento e este numero de parcela.");

            // Source titles are read without their accounting entries; those are attached by the
            // batch lookups below, one query per origin kind instead of one per title.
            List<Domain.entity.ContaAPagar> titulos = new DataAccess.DAO.ContaAPagarDAO().Lista(idsContasOrigem);
            List<int> idsTodosTitulos = titulos.Select(titulo => titulo.Id).ToList();

            List<DataTransfer.DTO.LancamentoContabilDTO> lancamentosContabeis = new DataAccess.Reader.LancamentoContabilReader().Lista("ContasAPagar", idsTodosTitulos);
            List<DataTransfer.DTO.LancamentoContabilDTO> lancamentosContabeisDeProvisao = new DataAccess.Reader.LancamentoContabilReader().Lista("ProvisaoDeJuros", idsTodosTitulos);

            foreach (Domain.entity.ContaAPagar titulo in titulos)
            {
                // At most one entry per title is attached; a title with no matching entry keeps
                // null, which marks it as unaccounted for the checks below.
                titulo.LancamentoContabil = lancamentosContabeis.Where(lancamento => lancamento.IdOrigem == titulo.Id).FirstOrDefault();
                titulo.LancamentoContabilDaProvisaoDeJuros = lancamentosContabeisDeProvisao.Where(lancamento => lancamento.IdOrigem == titulo.Id).FirstOrDefault();
            }

            // These two counts split the titles by whether an entry was found, e.g. 3 titles with
            // 2 entries give 2 and 1, which triggers the exception below.
            int totalDeTitulosContabilizados = titulos.Where(titulo => titulo.LancamentoContabil != null).Count();
            int totalDeTitulosNaoContabilizados = titulos.Where(titulo => titulo.LancamentoContabil == null).Count();

            if (totalDeTitulosContabilizados > 0 && totalDeTitulosNaoContabilizados > 0)
                throw new Exception("Não é possível consolidar títulos contabilizados pela nota fiscal com títulos contabilizados diretamente!");

            // Titles without entries are left out before counting years, so only accounted titles
            // must share a single IdAnoAgricola.
            int totalDeAnosAgricolasDiferentes = titulos
                .Where(t => t.LancamentoContabil != null)
                .Select(t => t.LancamentoContabil.IdAnoAgricola)
                .Distinct()
                .Count();

            if (totalDeAnosAgricolasDiferentes > 1)
                throw new Exception("Não é possível consolidar títulos contabilizados em anos agrícolas diferentes!");

            // The consolidated title is inserted and submitted first so its generated Id exists
            // for IdOrigem of the new entries and for the integration transfer.
            db.GetTable<Domain.entity.ContaAPagar>().InsertOnSubmit(contaConsolidada);
            db.SubmitChanges();

            // Because of the mixed-state check, when any title has an entry all of them do, so
            // every element of the list built below is non-null.
            if (titulos.Any(c => c.LancamentoContabil != null))
            {
                // The supplier is fetched only for its name in the history text.
                ClienteFornecedorBO fornecedor = repositorio.ClientesFornecedores.Consulta(contaConsolidada.IdFornecedor);
                fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;

                // History format: supplier name, due date as dd/MM/yyyy and observations,
                // truncated to 150 characters.
                Domain.ContabilidadeGerencial.LancamentoContabilBO lancamento = new Domain.ContabilidadeGerencial.LancamentoContabilBO()
                {
                    IdEmpresa = contaConsolidada.IdEmpresa,
                    IdAnoAgricola = contaConsolidada.IdAnoAgricola,
                    NumeroDocumento = contaConsolidada.NumeroDocumento,
                    Origem = contaConsolidada.OrigemDoLancamento,
                    IdOrigem = contaConsolidada.Id,
                    IsPrevisao = contaConsolidada.Tipo == "Previsao",
                    DataReferencia = contaConsolidada.DataEmissao.Value,
                    Historico = string.Format("CONTA A PAGAR A {0} VENCIMENTO {1:dd/MM/yyyy} {2}", fornecedor.Nome, contaConsolidada.DataVencimento, contaConsolidada.Observacoes).Truncate(150)
                };
                // The repository must be attached before AdicionaPartida, ConsolidaPartidas and
                // Valida are called on the entry.
                lancamento.Repositorio = repositorio;

                foreach (Domain.entity.ContaAPagar c in titulos.Where(c => c.LancamentoContabil != null))
                {
                    // Every partida of every source entry is copied field by field into the new
                    // business object; Ids are not copied, so the new partidas are new rows.
                    foreach (DataTransfer.DTO.LancamentoContabilDTO.Partida partida in c.LancamentoContabil.Partidas)
                    {
                        Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida p = new Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida()
                        {
                            Historico = partida.Historico,
                            IdCentroDeCustos = partida.IdCentroDeCustos,
                            IdClienteFornecedor = partida.IdClienteFornecedor,
                            IdContaContabil = partida.IdContaContabil,
                            IdUnidadeDeNegocios = partida.IdUnidadeDeNegocios,
                            IdVinculo = partida.IdVinculo,
                            IsPrevisao = partida.IsPrevisao,
                            Quantidade = partida.Quantidade,
                            TipoDeVinculo = partida.TipoDeVinculo,
                            ValorCredito = partida.ValorCredito,
                            ValorDebito = partida.ValorDebito
                        };

                        lancamento.AdicionaPartida(p);
                    }
                }

                // Partidas are passed through ConsolidaPartidas before the total is taken, so
                // Valor reflects the consolidated set.
                lancamento.ConsolidaPartidas();
                // The entry value is the sum of the debit partidas, e.g. two sources debiting 400
                // and 600 give 1000.
                lancamento.Valor = lancamento.Debitos.Sum(d => d.ValorDebito.Value);
                
                //excluir os lançamentos das contas de origem
                List<DataTransfer.DTO.LancamentoContabilDTO> lancamentos = titulos.Select(c => c.LancamentoContabil).ToList();
                // The old entries are deleted and submitted before the new one is saved, so the
                // sources no longer carry entries under their origin.
                List<int> ids = lancamentos.Select(l => l.Id).ToList();
                repositorio.LancamentosContabeis.Exclui(ids);
                
                //excluo os lançamentos do IRPF
                ids = lancamentos.Where(l => l.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf).Select(l => l.Id).ToList();
                repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(ids);
                repositorio.SubmitChanges();

                //incluir o novo lançamento
                lancamento.Valida();
                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();
                //incluir o novo lançamento do IRPF
                new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(lancamento);

            }

            // Consolidação de lançamentos contábeis de provisão de juros
            bool contabilizarProvisoesDeJuros = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR");
            if (contabilizarProvisoesDeJuros)
            {
                // Unlike the main entries, provision entries may exist on only some titles; only
                // those titles contribute partidas and have their entries deleted.
                List<Domain.entity.ContaAPagar> titulosCientesDaProvisaoDeJuros = titulos.Where(c => c.LancamentoContabilDaProvisaoDeJuros != null).ToList();
                if (titulosCientesDaProvisaoDeJuros.Any())
                {
                    // Same supplier lookup as the main entry, used only for the history text.
                    ClienteFornecedorBO fornecedor = repositorio.ClientesFornecedores.Consulta(contaConsolidada.IdFornecedor);
                    fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;

                    Domain.ContabilidadeGerencial.LancamentoContabilBO lancamento = new Domain.ContabilidadeGerencial.LancamentoContabilBO()
                    {
                        IdEmpresa = contaConsolidada.IdEmpresa,
                        IdAnoAgricola = contaConsolidada.IdAnoAgricola,
                        NumeroDocumento = contaConsolidada.NumeroDocumento,
                        Origem = "ProvisaoDeJuros",
                        IdOrigem = contaConsolidada.Id,
                        IsPrevisao = contaConsolidada.Tipo == "Previsao",
                        DataReferencia = new DateTime(contaConsolidada.DataEmissao.Value.Ticks, DateTimeKind.Utc),
                        Historico = string.Format("PROVISÃO DE JUROS A PAGAR A {0} VENCIMENTO {1:dd/MM/yyyy} {2}", fornecedor.Nome, contaConsolidada.DataVencimento, contaConsolidada.Observacoes).Truncate(150)
                    };
                    lancamento.Repositorio = repositorio;

                    foreach (Domain.entity.ContaAPagar c in titulosCientesDaProvisaoDeJuros)
                    {
                        // Copies each provision partida without its Id, the same way the main
                        // entry's partidas are copied.
                        foreach (DataTransfer.DTO.LancamentoContabilDTO.Partida partida in c.LancamentoContabilDaProvisaoDeJuros.Partidas)
                        {
                            Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida p = new Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida()
                            {
                                Historico = partida.Historico,
                                IdCentroDeCustos = partida.IdCentroDeCustos,
                                IdClienteFornecedor = partida.IdClienteFornecedor,
                                IdContaContabil = partida.IdContaContabil,
                                IdUnidadeDeNegocios = partida.IdUnidadeDeNegocios,
                                IdVinculo = partida.IdVinculo,
                                IsPrevisao = partida.IsPrevisao,
                                Quantidade = partida.Quantidade,
                                TipoDeVinculo = partida.TipoDeVinculo,
                                ValorCredito = partida.ValorCredito,
                                ValorDebito = partida.ValorDebito
                            };

                            lancamento.AdicionaPartida(p);
                        }
                    }

                    lancamento.ConsolidaPartidas();
                    // As in the main branch, the value is the debit total after consolidation.
                    lancamento.Valor = lancamento.Debitos.Sum(d => d.ValorDebito.Value);

                    //excluir os lançamentos das contas de origem
                    List<DataTransfer.DTO.LancamentoContabilDTO> lancamentos = titulosCientesDaProvisaoDeJuros.Select(c => c.LancamentoContabilDaProvisaoDeJuros).ToList();
                    // Deleted before the merged provision entry is saved, mirroring the main
                    // branch order.
                    List<int> ids = lancamentos.Select(l => l.Id).ToList();
                    repositorio.LancamentosContabeis.Exclui(ids);

                    //excluo os lançamentos do IRPF
                    ids = lancamentos.Where(l => l.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf).Select(l => l.Id).ToList();
                    // Only provision entries dated after the IRPF closing date have their IRPF
                    // records removed.
                    repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(ids);
                    repositorio.SubmitChanges();

                    //incluir o novo lançamento
                    lancamento.Valida();
                    // Validation precedes saving; the IRPF records below are generated only after
                    // this submit.
                    repositorio.LancamentosContabeis.Salva(lancamento);
                    repositorio.SubmitChanges();

                    //incluir o novo lançamento do IRPF
                    new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(lancamento);
                }
            }

            //transferir as integrações das contas origem para a consolidada (se não forem iguais)
            transfereIntegracoes(idsContasOrigem, contaConsolidada.Id);

            // Source titles are deleted last, after every entry and integration that referred to
            // them was moved or removed.
            db.GetTable<Domain.entity.ContaAPagar>().DeleteAllOnSubmit(titulos);
            db.SubmitChanges();

            return contaConsolidada;
        }

        /// <summary>
        /// Atualiza a data de fluxo de caixa de conta a pagar.
        /// </summary>
        /// <param name="idContaAPagar">Id da conta a pagar.</param>
        /// <param name="dataFluxoDeCaixa">Data de fluxo de caixa.</param>
        public void AlteraDataDeFluxoDeCaixa(int idContaAPagar, DateTime dataFluxoDeCaixa)
        {
            Domain.entity.ContaAPagar contaAPagar = this.Consulta(idContaAPagar);
            contaAPagar.DataFluxoDeCaixa = dataFluxoDeCaixa;
            new DataAccess.DAO.ContaAPagarDAO().Salva(contaAPagar);
        }

        /// <summary>
        /// Delegates to the DAO; takes the Id of a financial movement, not of a title.
        /// </summary>
        public bool IsPagamentoConsolidado(int idMovimentacaoFinanceira)
        {
            return new DataAccess.DAO.ContaAPagarDAO().IsPagamentoConsolidado(idMovimentacaoFinanceira);
        }

        /// <summary>
        /// Salva as parcelas de conta a pagar.
        /// </summary>
        /// <param name="contaAPagar">Conta a pagar.</param>
        /// <param name="parcelas">Parcelas.</param>
        /// <param name="isDesdobramento">Indica se a conta a pagar foi desdobrada.</param>
        public List<Domain.entity.ContaAPagar> Salva(Domain.entity.ContaAPagar contaAPagar, List<DataTransfer.DTO.ParcelaDTO> parcelas, bool isDesdobramento)
        {
            // All new titles and integrations are inserted through this context.
            DataAccess.Context.AppDataContext db = DataAccess.Context.WorkingUnit.GetDb();

            // Skipped for a split because the new titles copy the original's document number while
            // the original still exists until the end of this method.
            if (!isDesdobramento && contaAPagar.NumeroDocumento != null && contaAPagar.NumeroDocumento.Trim().Length > 0)
                if (!new DataAccess.DAO.ContaAPagarDAO().Unica(db, contaAPagar.Id, contaAPagar.IdFornecedor, contaAPagar.NumeroDocumento))
                    throw new Exception("Documento já consta no sistema!");

            // A list longer than the system parameter is rejected before anything is written.
            int numeroMaximoDeParcelas = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("NUMERO_MAXIMO_DE_PARCELAS");
            if (parcelas.Count > numeroMaximoDeParcelas)
                throw new Exception(string.Format("O número máximo de parcelas é {0}!", numeroMaximoDeParcelas));

            int maiorAno = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("MAIOR_ANO");
            int menorAno = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("MENOR_ANO");
            // The allowed range runs from January 1 of MENOR_ANO to December 31 of MAIOR_ANO, both
            // inclusive; a due date on either boundary is accepted.
            DateTime maxDate = new DateTime(maiorAno, 12, 31);
            DateTime minDate = new DateTime(menorAno, 1, 1);
            var datasForaDoIntervalo = parcelas.Where(p => p.DataVencimento < minDate || p.DataVencimento > maxDate);

            if (datasForaDoIntervalo.Any())
                throw new Exception(string.Format("As datas de vencimento das parcelas devem estar entre {0:dd/MM/yyyy} e {1:dd/MM/yyyy}!", minDate, maxDate));

            // Titles are created from the template one per parcel; the total parcel count goes
            // into each NumeroParcela.
            List<Domain.entity.ContaAPagar> titulos = new List<Domain.entity.ContaAPagar>();
            foreach (DataTransfer.DTO.ParcelaDTO parcela in parcelas)
            {
                Domain.entity.ContaAPagar titulo = criaTitulo(contaAPagar, parcela, parcelas.Count);
                titulos.Add(titulo);
                db.GetTable<Domain.entity.ContaAPagar>().InsertOnSubmit(titulo);
            }

            // This submit gives the new titles their Ids, which everything below needs.
            db.SubmitChanges();
            // The foreign-currency document of each title is linked to the title's new Id now that
            // it exists; titles without one are skipped.
            foreach (var titulo in titulos)
                if (titulo.DocumentoEmMoedaEstrangeira == null) continue;
                else titulo.DocumentoEmMoedaEstrangeira.IdDocumento = titulo.Id;

            // The template's principal is the denominator for splitting the template entry across
            // the parcels.
            decimal somaDosPrincipais = contaAPagar.ValorPrincipal;
            HistoricoContabilParser parser = new HistoricoContabilParser();
            List<Domain.ContabilidadeGerencial.LancamentoContabilBO> lancamentos = new List<Domain.ContabilidadeGerencial.LancamentoContabilBO>();

            // Contabilização dos valores da conta a pagar e de suas parcelas
            foreach (Domain.entity.ContaAPagar titulo in titulos)
            {
                // A zero-principal title gets neither an accounting entry nor an invoice
                // integration, since the continue skips both.
                if (titulo.ValorPrincipal == 0m)
                    continue;
                // Requires the template to carry a LancamentoContabil; when it has no partidas, no
                // entry is created but the integration below still runs.
                if (contaAPagar.LancamentoContabil.Partidas.Any())
                {
                    Domain.ContabilidadeGerencial.LancamentoContabilBO lancamento = new Domain.ContabilidadeGerencial.LancamentoContabilBO();
                    // The new entry starts as a copy of the template entry and is then adjusted
                    // for this parcel.
                    lancamento.Atualiza(contaAPagar.LancamentoContabil);

                    // Any parcel and due-date text already in the history is stripped before this
                    // parcel's number and due date are appended, so the history names only one
                    // parcel.
                    lancamento.Historico = parser.RemoveParcela(lancamento.Historico);
                    lancamento.Historico = parser.RemoveVencimento(lancamento.Historico);
                    lancamento.Historico += string.Format(" PARCELA {0} VENCIMENTO {1:dd/MM/yyyy}", titulo.NumeroParcela, titulo.DataVencimento);

                    // Each parcel entry is tied to its own title Id and valued at that title's
                    // principal.
                    lancamento.IdOrigem = titulo.Id;
                    lancamento.Valor = titulo.ValorPrincipal;
                    lancamento.Repositorio = repositorio;

                    foreach (Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida partida in lancamento.Partidas)
                    {
                        // Resetting the Id makes each copied partida a new row instead of pointing
                        // at the template's.
                        partida.Id = 0;
                        // Each side is scaled by the title's share: a credit of 600 on a template
                        // principal of 1000, for a title of 333.33, gives 600 / 1000 * 333.33 =
                        // 199.998, rounded to 200.00. Null sides stay null.
                        partida.ValorCredito = partida.ValorCredito.HasValue ?
                            Math.Round(partida.ValorCredito.Value / somaDosPrincipais * titulo.ValorPrincipal, 2) : default(decimal?);
                        partida.ValorDebito = partida.ValorDebito.HasValue ?
                            Math.Round(partida.ValorDebito.Value / somaDosPrincipais * titulo.ValorPrincipal, 2) : default(decimal?);
                    }
                    // Rounding can leave the scaled debits off the title's principal;
                    // AjustaDebitos is given that principal as the target.
                    lancamento.AjustaDebitos(titulo.ValorPrincipal);
                    lancamento.AjustaDebitos(titulo.ValorPrincipal);

                    // Entries are validated one by one but only saved together after the loop.
                    lancamento.Valida();
                    lancamentos.Add(lancamento);
                    // The title receives a DTO copy of the entry so callers of Salva see its
                    // accounting without reading it back.
                    titulo.LancamentoContabil = new DataTransfer.DTO.LancamentoContabilDTO();
                    new Domain.ContabilidadeGerencial.LancamentoContabilAdapter().Adapta(lancamento, titulo.LancamentoContabil);
                }

                // Integração com a nota fiscal
                if (contaAPagar.IdNotaFiscal == 0)
                    continue;

                // Each non-zero title is integrated with the invoice for its full principal, dated
                // today.
                Domain.entity.IntegracaoDeNotaFiscalDeFornecedor integracao = new Domain.entity.IntegracaoDeNotaFiscalDeFornecedor();
                integracao.IdNotaFiscal = contaAPagar.IdNotaFiscal;
                integracao.TipoDeIntegracao = "CONTA A PAGAR";
                integracao.IdObjeto = titulo.Id;
                integracao.Data = DateTime.Today;
                integracao.Valor = titulo.ValorPrincipal;
                integracao.ValorDoObjeto = titulo.ValorPrincipal;

                db.GetTable<Domain.entity.IntegracaoDeNotaFiscalDeFornecedor>().InsertOnSubmit(integracao);
            }

            // Commits the integration rows; the accounting entries collected above are still
            // unsaved at this point.
            db.SubmitChanges();

            // Contabilização dos valores de juros provisionados
            bool contabilizarProvisoesDeJuros = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR");
            if (contabilizarProvisoesDeJuros)
            {
                foreach (Domain.entity.ContaAPagar titulo in titulos)
                {
                    // Titles without provisioned interest get no provision entry.
                    if (titulo.ValorDosJurosProvisionados == 0m)
                        continue;

                    // Each call deletes any earlier provision entry of the title, then saves and
                    // submits its own.
                    this.ContabilizaProvisaoDeJuros(titulo);
                }
            }

            // The parcel entries are saved in one batch, after the provision entries, followed by
            // one IRPF update for the whole batch.
            this.repositorio.LancamentosContabeis.Salva(lancamentos);
            this.repositorio.SubmitChanges();
            //incluir o novo lançamento do IRPF
            new Domain.IRPF.LancamentoIRPFService(this.repositorio).AtualizaLancamentoIRPF(lancamentos);

            // Only for a split: the original's integrations are spread over the new titles first,
            // which removes them from the original before exclui checks that it has none.
            if (isDesdobramento)
            {
                this.transfereIntegracoes(contaAPagar, titulos);
                this.exclui(contaAPagar.Id);
            }

            return titulos;
        }

        /// <summary>
        /// Reconstrói o lançamento de provisão de juros a partir dos dados do título informado.
        /// </summary>
        /// <param name="contaAPagar">Conta a pagar.</param>
        public void ContabilizaProvisaoDeJuros(Domain.entity.ContaAPagar contaAPagar)
        {
            //exclui o lancamento anterior
            repositorio.LancamentosContabeis.Exclui("ProvisaoDeJuros", contaAPagar.Id);

            // Reads DataEmissao.Value, so a title without an emission date fails here. The entry
            // value is the provisioned interest.
            Domain.ContabilidadeGerencial.LancamentoContabilBO lancamento = new Domain.ContabilidadeGerencial.LancamentoContabilBO
            {
                IdOrigem = contaAPagar.Id,
                Origem = "ProvisaoDeJuros",
                DataReferencia = contaAPagar.DataEmissao.Value,
                Historico = string.Format("PROVISÃO DE JUROS A PAGAR A {0} VENCIMENTO {1:dd/MM/yyyy}", contaAPagar.NomeDoFornecedor, contaAPagar.DataVencimento),
                IdAnoAgricola = contaAPagar.IdAnoAgricola,
                IdEmpresa = contaAPagar.IdEmpresa,
                IsPrevisao = contaAPagar.Tipo == "Previsao",
                NumeroDocumento = contaAPagar.NumeroDocumento,
                Valor = contaAPagar.ValorDosJurosProvisionados
            };
            lancamento.Repositorio = repositorio;

            // The debit and credit partidas carry the same amount, so the entry balances by
            // construction.
            Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida partidaDebito = new Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida
            {
                ValorDebito = lancamento.Valor,
                IdContaContabil = contaAPagar.IdContaDeDebitoDaProvisaoDeJuros
            };
            lancamento.AdicionaPartida(partidaDebito);

            // Only the credit side is tagged with the supplier.
            Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida partidaCredito = new Domain.ContabilidadeGerencial.LancamentoContabilBO.Partida
            {
                ValorCredito = lancamento.Valor,
                IdContaContabil = contaAPagar.IdContaDeCreditoDaProvisaoDeJuros,
                IdClienteFornecedor = contaAPagar.IdFornecedor
            };
            lancamento.AdicionaPartida(partidaCredito);

            lancamento.Valida();
            this.repositorio.LancamentosContabeis.Salva(lancamento);
            this.repositorio.SubmitChanges();
            //incluir o novo lançamento do IRPF
            new Domain.IRPF.LancamentoIRPFService(this.repositorio).Contabiliza(lancamento);
        }

        /// <summary>
        /// Carrega os lançamentos contábeis dos títulos informados. Também carrega os lançamentos contábeis das notas fiscais de parcelas de conta a pagar,
        /// assim como, carrega os lançamentos dos impostos das notas fiscais e de fretes.
        /// </summary>
        /// <param name="titulos">Títulos</param>
        /// <param name="validar">Flag indicando se os lançamentos devem ser validados, ou seja, se deve retornar exceção caso algum lançamento não exista.</param>
        public void CarregaLancamentosContabeis(List<Domain.entity.ContaAPagar> titulos, bool validar)
        {
            // All lookups are batched by title Ids up front; per-title work below only filters
            // these lists, except the freight, payroll and retention reads.
            List<int> ids = titulos.Select(titulo => titulo.Id).ToList();
            List<DataTransfer.DTO.LancamentoContabilDTO> lancamentosDeContasAPagar = new DataAccess.Reader.LancamentoContabilReader().Lista("ContasAPagar", ids);
            List<Domain.entity.IntegracaoDeNotaFiscalDeFornecedor> integracoes = new DataAccess.Repository.IntegracaoDeNotaFiscalDeFornecedorRepository().ListaIntegracoesDasContasAPagar(ids);
            // Distinct avoids querying the same invoice twice when several titles or duplicated
            // integrations point at it.
            List<int> idsNotas = integracoes.Select(integracao => integracao.IdNotaFiscal).Distinct().ToList();
            List<DataTransfer.DTO.LancamentoContabilDTO> lancamentosDeNotaFiscalDeFornecedor = new DataAccess.Reader.LancamentoContabilReader().Lista("NotaFiscalDeFornecedor", idsNotas).Distinct().ToList();

            foreach (Domain.entity.ContaAPagar titulo in titulos)
            {
                // A title with its own saved entry is done; the fallbacks below run only when none
                // exists.
                titulo.LancamentoContabil = lancamentosDeContasAPagar.Where(lancamento => lancamento.IdOrigem == titulo.Id).FirstOrDefault();
                if (titulo.LancamentoContabil != null)
                    continue;

                /***** Caso o título seja de origem de frete de compra, frete de venda ou frete de grãos, cujos lançamentos contábeis devem ser
                       calculados a partir das bases e alíquotas *****/
                if (titulo.Origem == "FreteDeCompra")
                {
                    // Each freight kind reads its own entries; when none come back the title falls
                    // through to the later fallbacks instead of stopping.
                    List<DataTransfer.DTO.LancamentoContabilDTO> lancamentosDosFretes = new DataAccess.Reader.LancamentoContabilReader().ListaLancamentosDeFretesDeCompra(titulo);
                    if (lancamentosDosFretes.Any())
                    {
                        // Several freight entries are merged into one DTO whose value is their
                        // sum.
                        titulo.LancamentoContabil = this.consolidaLancamentosContabeis(lancamentosDosFretes);
                        continue;
                    }
                }

                if (titulo.Origem == "FreteDeVenda")
                {
                    List<DataTransfer.DTO.LancamentoContabilDTO> lancamentosDosFretes = new DataAccess.Reader.LancamentoContabilReader().ListaLancamentosDeFretesDeVenda(titulo);
                    if (lancamentosDosFretes.Any())
                    {
                        titulo.LancamentoContabil = this.consolidaLancamentosContabeis(lancamentosDosFretes);
                        continue;
                    }
                }

                if (titulo.Origem == "FreteDeGraos")
                {
                    List<DataTransfer.DTO.LancamentoContabilDTO> lancamentosDosFretes = new DataAccess.Reader.LancamentoContabilReader().ListaLancamentosDeFretesDeGraos(titulo);
                    if (lancamentosDosFretes.Any())
                    {
                        titulo.LancamentoContabil = this.consolidaLancamentosContabeis(lancamentosDosFretes);
                        continue;
                    }
                }
                /******************************* Fim do cálculo de lançamentos de frete *******************************/

                /**** Caso o título seja proveniente de uma despesa da folha, os lançamentos devem ser gerados a partir dos seus compromissos ****/
                if (titulo.Origem == "Folha Pgto")
                {
                    // Payroll titles build their entry from commitments: each commitment adds its
                    // value to the total and contributes one credit partida on its account, tagged
                    // with the supplier.
                    List<DataAccess.Entity.CompromissoDeFolhaDePagamentoEntity> compromissos = new DataAccess.Repository.FolhaDePagamentoRepository().ListaCompromissos(titulo);
                    foreach (DataAccess.Entity.CompromissoDeFolhaDePagamentoEntity compromisso in compromissos)
                    {
                        // The DTO is created lazily, so a payroll title with no commitments keeps
                        // a null entry at this point.
                        if (titulo.LancamentoContabil == null)
                            titulo.LancamentoContabil = new DataTransfer.DTO.LancamentoContabilDTO() { IdAnoAgricola = titulo.IdAnoAgricola, IdEmpresa = titulo.IdEmpresa, Valor = 0m };
                        titulo.LancamentoContabil.Valor = titulo.LancamentoContabil.Valor + compromisso.Valor;

                        List<DataTransfer.DTO.LancamentoContabilDTO.Partida> partidas = new List<DataTransfer.DTO.LancamentoContabilDTO.Partida>();
                        DataTransfer.DTO.LancamentoContabilDTO.Partida partida = new DataTransfer.DTO.LancamentoContabilDTO.Partida()
                        {
                            IdClienteFornecedor = titulo.IdFornecedor,
                            IdContaContabil = compromisso.IdContaContabil,
                            ValorCredito = compromisso.Valor
                        };
                        partidas.Add(partida);

                        new Domain.service.LancamentoContabilFacilities().ConsolidaPartidas(titulo.LancamentoContabil.Partidas, partidas);
                    }
                }
                /***************************************** Fim do cálculo de lançamentos de folha *****************************************/

                // Caso o título seja proveniente de uma retenção de imposto, os lançamentos devem ser importados da nota fiscal relacionada por meio do parâmetro
                List<string> titulosDasRetencoes = new List<string>()
                {
                    "Retenção IR",
                    "Retenção PIS",
                    "Retenção COFINS",
                    "Retenção CSLL",
                    "Retenção ISS",
                    "Retenção INSS"
                };
                // Retention titles need an IdOrigem, read as the invoice Id; the invoice entry is
                // reduced to the single credit partida on the account configured for that
                // retention.
                if (titulosDasRetencoes.Contains(titulo.Origem) && titulo.IdOrigem.HasValue)
                {
                    DataTransfer.DTO.LancamentoContabilDTO notaFiscalCompleta = new DataAccess.Reader.LancamentoContabilReader().Consulta("NotaFiscalDeFornecedor", titulo.IdOrigem.Value);
                    DataTransfer.DTO.ParametrosDasRetencoesDeImpostosDTO parametrosDasRetencoesDeImpostosDTO = new DataAccess.Repository.ParametroDeSistemaRepository().ConsultaParametrosDasRetencoesDeImpostos();
                    DataTransfer.DTO.ParametrosDasRetencoesDeImpostosDTO.Parametro parametro = parametrosDasRetencoesDeImpostosDTO.ParametroDaContaAPagar(titulo.Origem);

                    if (notaFiscalCompleta != null)
                    {
                        // Only the first credit partida on the configured account is kept; when
                        // none matches, the title's entry is left unchanged.
                        DataTransfer.DTO.LancamentoContabilDTO.Partida partida = notaFiscalCompleta.Partidas.Where(p => p.ValorCredito.HasValue && p.IdContaContabil == parametro.IdConta).FirstOrDefault();
                        if (partida != null)
                        {
                            notaFiscalCompleta.Partidas = new BindingList<DataTransfer.DTO.LancamentoContabilDTO.Partida>(new List<DataTransfer.DTO.LancamentoContabilDTO.Partida>() { partida });
                            // The retained entry's value becomes that partida's credit, replacing
                            // whatever the payroll branch may have set.
                            notaFiscalCompleta.Valor = partida.ValorCredito;
                            titulo.LancamentoContabil = notaFiscalCompleta;
                        }
                    }
                }

                //recupero as notas ao invés de fazer left join com integração, pois a integração pode estar duplicada
                idsNotas = integracoes.Where(integracao => integracao.IdObjeto == titulo.Id).Select(integracao => integracao.IdNotaFiscal).Distinct().ToList();
                // Invoice entries are picked from the batch loaded before the loop, filtered to
                // the invoices integrated with this title.
                List<DataTransfer.DTO.LancamentoContabilDTO> lancamentos = lancamentosDeNotaFiscalDeFornecedor.Where(lancamento => idsNotas.Contains(lancamento.IdOrigem)).ToList();

                // Carrega os lançamentos salvos das notas de fornecedor, que irão gerar lançamentos para os títulos (A Pagar, Imposto de Renda, Imposto de Serviço) desta nota
                foreach (DataTransfer.DTO.LancamentoContabilDTO l in lancamentos)
                {
                    // When no earlier source set an entry, a new one takes year and company from
                    // the first invoice entry; otherwise the invoice amounts are added on top of
                    // the existing entry.
                    if (titulo.LancamentoContabil == null)
                        titulo.LancamentoContabil = new DataTransfer.DTO.LancamentoContabilDTO() { Valor = 0m, IdAnoAgricola = l.IdAnoAgricola, IdEmpresa = l.IdEmpresa };

                    titulo.LancamentoContabil.Valor = titulo.LancamentoContabil.Valor + l.Valor;

                    new Domain.service.LancamentoContabilFacilities().ConsolidaPartidas(titulo.LancamentoContabil.Partidas, l.Partidas);
                }
            }

            /******** verificar os títulos sem lançamentos de origem ********/
            List<int> titulosNaoContabilizados = new List<int>();

            // A title counts as unaccounted when it has no entry or the entry's value is below its
            // principal, e.g. principal 1000 with an entry of 800. Zero-principal titles are never
            // listed.
            foreach (Domain.entity.ContaAPagar titulo in titulos)
            {
                if (titulo.ValorPrincipal == 0m)
                    continue;
                if (titulo.LancamentoContabil == null || (titulo.LancamentoContabil.Valor < titulo.ValorPrincipal))
                    titulosNaoContabilizados.Add(titulo.Id);
            }

            // Entries are attached to the titles even when validation is off; only the exception
            // depends on validar.
            if (!validar)
                return;
            if (!titulosNaoContabilizados.Any())
                return;
            // One missing title gives a singular message; several give a list joined with ", ".
            if (titulosNaoContabilizados.Count == 1)
                throw new Exception(string.Format("O título {0} não foi contabilizado!", titulosNaoContabilizados.First()));
            string lista = Infra.TypeExtension.MyString.FromArray(titulosNaoContabilizados.ToArray(), ", ");
            throw new Exception("Os títulos " + lista + " não foram contabilizados!");
        }

        /// <summary>
        /// Exclui uma conta a pagar.
        /// </summary>
        /// <param name="id">Id.</param>
        private void exclui(int id)
        {
            var db = DataAccess.Context.WorkingUnit.GetDb();
            // Consulta supplies the integrations and the two accounting DTOs that the checks below
            // depend on.
            Domain.entity.ContaAPagar contaAPagar = this.Consulta(id);

            // An Id of 0 from Consulta is treated as not found.
            if (contaAPagar.Id == 0)
                throw new Exception("Registro não encontrado!");

            if (contaAPagar.ValorPago > 0)
                throw new Exception("A conta não pode ser excluída porque já foi paga!");

            if (contaAPagar.Integracoes.Count > 0)
                throw new Exception("A conta não pode ser excluída porque possui integração com uma ou mais notas fiscais do fornecedor. É necessário remover essas integrações primeiro!");

            // Consulta guarantees a non-null DTO; an Id above zero marks a saved entry to delete.
            if (contaAPagar.LancamentoContabil.Id > 0)
            {
                repositorio.LancamentosContabeis.Exclui(contaAPagar.LancamentoContabil.Id);
                if (repositorio.ParametrosDeSistema.IsIrpfAtivado && contaAPagar.LancamentoContabil.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                    this.repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(contaAPagar.LancamentoContabil.Id);
            }

            // The provision entry is handled with the same rule as the main entry.
            if (contaAPagar.LancamentoContabilDaProvisaoDeJuros.Id > 0)
            {
                repositorio.LancamentosContabeis.Exclui(contaAPagar.LancamentoContabilDaProvisaoDeJuros.Id);
                if (repositorio.ParametrosDeSistema.IsIrpfAtivado && contaAPagar.LancamentoContabilDaProvisaoDeJuros.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                    this.repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(contaAPagar.LancamentoContabilDaProvisaoDeJuros.Id);
            }

            db.GetTable<Domain.entity.ContaAPagar>().DeleteOnSubmit(contaAPagar);
            // Submitted through the repository after the title delete was queued on the
            // working-unit context.
            this.repositorio.SubmitChanges();
        }

        /// <summary>
        /// Consolida as integrações dos títulos informados em uma única integração.
        /// </summary>
        /// <param name="idsContasOrigem">IDs dos títulos de origem.</param>
        /// <param name="idContaDestino">Id da conta a pagar de destino.</param>
        private void transfereIntegracoes(List<int> idsContasOrigem, int idContaDestino)
        {
            DataAccess.Context.AppDataContext db = DataAccess.Context.WorkingUnit.GetDb();

            List<Domain.entity.IntegracaoDeNotaFiscalDeFornecedor> integracoes = new DataAccess.Repository.IntegracaoDeNotaFiscalDeFornecedorRepository().ListaIntegracoesDasContasAPagar(idsContasOrigem);
            foreach (Domain.entity.IntegracaoDeNotaFiscalDeFornecedor integracao in integracoes)
            {
                // After this loop all integrations have the same IdObjeto, so the grouping below
                // is effectively by invoice.
                integracao.IdObjeto = idContaDestino;
            }

            List<Domain.entity.IntegracaoDeNotaFiscalDeFornecedor> integracoesParaIncluir = new List<Domain.entity.IntegracaoDeNotaFiscalDeFornecedor>();
            foreach (Domain.entity.IntegracaoDeNotaFiscalDeFornecedor integracao in integracoes)
            {
                // Example: integrations of 100 and 50 on the same invoice become one of 150; the
                // second is queued for deletion.
                var temIntegracaoNaNota = integracoesParaIncluir.Where(i => i.IdNotaFiscal == integracao.IdNotaFiscal && i.IdObjeto == integracao.IdObjeto).FirstOrDefault();
                if (temIntegracaoNaNota == null)
                {
                    integracoesParaIncluir.Add(integracao);
                    continue;
                }
                else
                {
                    temIntegracaoNaNota.Valor += integracao.Valor;                    
                    db.GetTable<Domain.entity.IntegracaoDeNotaFiscalDeFornecedor>().DeleteOnSubmit(integracao);
                }
            }

            // Commits the merged values and the deletions together.
            db.SubmitChanges();
        }

        /// <summary>
        /// Spreads each integration of the original title over the new titles in proportion to
        /// their principals, puts any rounding difference on the last created piece, then saves the
        /// new integrations and deletes the original ones.
        /// </summary>
        private void transfereIntegracoes(Domain.entity.ContaAPagar contaOrigem, List<Domain.entity.ContaAPagar> contasDestino)
        {
            DataAccess.Context.AppDataContext db = DataAccess.Context.WorkingUnit.GetDb();

            //recuperar as integrações da origem
            List<Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO> integracoes = this.repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ListaIntegracoesDaContaAPagar(contaOrigem.Id);
            // With no integrations nothing is written.
            if (!integracoes.Any()) return;

            //distribuir os valores entre as contas de destino
            List<Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO> integracoesParaIncluir = new List<Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO>();
            foreach (Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO integracao in integracoes)
            {
                // Records where this integration's pieces start, so the total below only covers
                // them.
                int inicioDaDistribuicao = integracoesParaIncluir.Count;
                foreach (Domain.entity.ContaAPagar contaDestino in contasDestino)
                {
                    // Example: an original of 1000 split into 333.33, 333.33 and 333.34 gives
                    // proportions of 0.3333 each (4 decimals); an integration of 100 becomes 33.33
                    // three times.
                    decimal proporcao = Math.Round(contaDestino.ValorPrincipal / contaOrigem.ValorPrincipal, 4);
                    Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO integracaoDestino = new Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO()
                    {
                        Data = integracao.Data,
                        IdNotaFiscal = integracao.IdNotaFiscal,
                        TipoDeIntegracao = integracao.TipoDeIntegracao,
                        IdObjeto = contaDestino.Id,
                        Valor = Math.Round(integracao.Valor * proporcao, 2)
                    };
                    integracoesParaIncluir.Add(integracaoDestino);
                }

                // Continuing the example, the pieces total 99.99, so the difference of 0.01 is
                // added below and the last piece becomes 33.34.
                decimal totalDaDistribuicao = integracoesParaIncluir.Skip(inicioDaDistribuicao).Sum(i => i.Valor);
                decimal diferenca = integracao.Valor - totalDaDistribuicao;
                if (diferenca != 0m)
                {
                    Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO integracaoFinal = integracoesParaIncluir.Last();
                    integracaoFinal.Valor += diferenca;
                }
            }

            // The new integrations are saved before the originals are deleted.
            this.repositorio.IntegracoesDeNotasFiscaisDeFornecedores.SalvaIntegracoes(integracoesParaIncluir);
            this.repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ExcluiIntegracoes(integracoes.Select(i => i.Id));
            db.SubmitChanges();
        }

        /// <summary>
        /// Consolida os lançamentos contábeis informados em um único lançamento.
        /// </summary>
        /// <param name="lancamentos"></param>
        /// <returns></returns>
        private DataTransfer.DTO.LancamentoContabilDTO consolidaLancamentosContabeis(List<DataTransfer.DTO.LancamentoContabilDTO> lancamentos)
        {
            // The freight callers only call this after checking Any, so they always receive a
            // non-null DTO.
            if (lancamentos.Count == 0) return null;

            DataTransfer.DTO.LancamentoContabilDTO resultado = null;
            foreach (DataTransfer.DTO.LancamentoContabilDTO lancamento in lancamentos)
            {
                if (resultado == null)
                    resultado = new DataTransfer.DTO.LancamentoContabilDTO() { IdAnoAgricola = lancamento.IdAnoAgricola, IdEmpresa = lancamento.IdEmpresa, Valor = 0m };
                resultado.Valor = resultado.Valor + lancamento.Valor;

                new Domain.service.LancamentoContabilFacilities().ConsolidaPartidas(resultado.Partidas, lancamento.Partidas);
            }
            
            return resultado;
        }

        /// <summary>
        /// Cria um título a partir da conta a pagar modelo e da parcela informada.
        /// </summary>
        /// <param name="modelo">Conta a pagar modelo.</param>
        /// <param name="parcela">Parcela.</param>
        /// <param name="numeroTotalDeParcelas">Número total de parcelas.</param>
        /// <returns></returns>
        internal static Domain.entity.ContaAPagar criaTitulo(Domain.entity.ContaAPagar modelo, DataTransfer.DTO.ParcelaDTO parcela, int numeroTotalDeParcelas)
        {
            // The cash-flow date starts equal to the due date; AlteraDataDeFluxoDeCaixa can change
            // it later.
            Domain.entity.ContaAPagar titulo = new Domain.entity.ContaAPagar()
            {
                CodigoDoTipoDeDocumento = modelo.CodigoDoTipoDeDocumento,
                Tipo = modelo.Tipo,
                IdMoeda = modelo.IdMoeda,
                IdEmpresa = modelo.IdEmpresa,
                IdFornecedor = modelo.IdFornecedor,
                IdContaContabilFornecedor = modelo.IdContaContabilFornecedor,
                NomeDaContaContabilDoFornecedor = modelo.NomeDaContaContabilDoFornecedor,
                IdUnidadeDeNegocio = modelo.IdUnidadeDeNegocio,
                NomeDaEmpresa = modelo.NomeDaEmpresa,
                NomeDoFornecedor = modelo.NomeDoFornecedor,
                NomeFantasiaDoFornecedor = modelo.NomeFantasiaDoFornecedor,
                RazaoSocialENomeFantasiaDoFornecedor = modelo.NomeDoFornecedor + " - " + modelo.NomeFantasiaDoFornecedor,
                NomeDaUnidadeDeNegocio = modelo.NomeDaUnidadeDeNegocio,
                NumeroDocumento = modelo.NumeroDocumento,
                NumeroDoPedido = modelo.NumeroDoPedido,
                DataEmissao = modelo.DataEmissao,
                Observacoes = modelo.Observacoes,
                IdAnoAgricola = modelo.IdAnoAgricola,
                Origem = string.IsNullOrEmpty(modelo.Origem) ? null : modelo.Origem,
                IdOrigem = modelo.IdOrigem,
                NumeroParcela = string.Format("{0}/{1}", parcela.NumeroParcela, numeroTotalDeParcelas),
                DataVencimento = parcela.DataVencimento,
                DataFluxoDeCaixa = parcela.DataVencimento,
                NomeDaMoeda = modelo.NomeDaMoeda,
                SimboloDaMoeda = modelo.SimboloDaMoeda,
                FormaDeCobranca = modelo.FormaDeCobranca,
                Tag1 = modelo.Tag1,
                Tag2 = modelo.Tag2
            };

            // With a foreign-currency document, the parcel amounts go into a clone of it, which
            // computes the local values; otherwise the parcel amounts are used directly.
            if (modelo.DocumentoEmMoedaEstrangeira != null)
            {
                titulo.DocumentoEmMoedaEstrangeira = modelo.DocumentoEmMoedaEstrangeira.Clona();
                // Clearing Id and TimeStamp makes the clone save as a new document rather than
                // update the template's.
                titulo.DocumentoEmMoedaEstrangeira.Id = 0;
                titulo.DocumentoEmMoedaEstrangeira.TimeStamp = null;
                titulo.DocumentoEmMoedaEstrangeira.ValorPrincipal = parcela.ValorPrincipal;
                titulo.DocumentoEmMoedaEstrangeira.ValorDosJuros = parcela.ValorDosJurosProvisionados;
                titulo.DocumentoEmMoedaEstrangeira.Calcula();

                // Principal and provisioned interest use the initial exchange values, while Valor
                // uses the final-exchange total and the exchange variation is stored separately.
                titulo.ValorPrincipal = titulo.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioInicial;
                titulo.ValorDosJurosProvisionados = titulo.DocumentoEmMoedaEstrangeira.ValorDosJurosAoCambioInicial;
                titulo.Valor = titulo.DocumentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
                titulo.ValorDaVariacaoCambial = titulo.DocumentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                // These two foreign-currency amounts come from the template's document, not from
                // the parcel.
                titulo.ValorPrincipalEmMoedaEstrangeira = modelo.DocumentoEmMoedaEstrangeira.ValorPrincipal;
                titulo.ValorOriginalDosJurosEmMoedaEstrangeira = modelo.DocumentoEmMoedaEstrangeira.ValorDosJuros;
            }
            else
            {
                titulo.ValorPrincipal = parcela.ValorPrincipal;
                titulo.ValorDosJurosProvisionados = parcela.ValorDosJurosProvisionados;
                // Without foreign currency the total is principal plus provisioned interest, e.g.
                // 1000 + 50 gives 1050.
                titulo.Valor = titulo.ValorPrincipal + titulo.ValorDosJurosProvisionados;
            }

            titulo.IdContaDeDebitoDaProvisaoDeJuros = modelo.IdContaDeDebitoDaProvisaoDeJuros;
            titulo.IdContaDeCreditoDaProvisaoDeJuros = modelo.IdContaDeCreditoDaProvisaoDeJuros;
            // These assignments replace the values set in the initializer, so
            // RazaoSocialENomeFantasiaDoFornecedor ends up as the template's own value rather than
            // the joined name.
            titulo.NomeDoFornecedor = modelo.NomeDoFornecedor;
            titulo.RazaoSocialENomeFantasiaDoFornecedor = modelo.RazaoSocialENomeFantasiaDoFornecedor;
            titulo.IdNotaDeDebito = modelo.IdNotaDeDebito;
            titulo.DescricaoDaNotaDeDebito = modelo.DescricaoDaNotaDeDebito;
            titulo.Contabilizacao = modelo.Contabilizacao;

            return titulo;
        }

        #region Atributos

        /// <summary>
        /// One repository per manager instance, shared by every method, so its pending changes and
        /// SubmitChanges calls span whole operations such as Salva and Consolida.
        /// </summary>
        private readonly Domain.interfaces.IRepositorio repositorio = new DataAccess.Context.Repositorio();

        #endregion Atributos
    }
}
