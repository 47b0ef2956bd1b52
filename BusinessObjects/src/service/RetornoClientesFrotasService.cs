/*
 * Sends customer-side data from each configured database to the fleet integration: service
 * invoices, debit notes, their receipts, and the cancellations and deletions of all of these.
 * ExecutaRetorno opens one unit of work and one transaction per database and then runs the
 * register steps in a fixed order. Every step shares the `repositorio` field and the same
 * integration parameters. Before the steps run, the stored last-transaction id and the current
 * maximum transaction and receipt ids are read. After all steps succeed, those maximums are saved
 * as the new cursors and the transaction is committed. Each step groups rows by client and handles
 * only the origins whose client record exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;

namespace BusinessObjects.service
{
    /// <summary>
    /// Holds the repository for the database being processed in the `repositorio` field, so this
    /// class handles one database at a time.
    /// </summary>
    public class RetornoClientesFrotasService
    {
        /// <summary>
        /// A static flag shared by every instance: a call that starts while it is set returns at
        /// once without doing anything.
        /// </summary>
        public static bool EmExecucao = false;
        /// <summary>
        /// Replaced for each database inside ExecutaRetorno, and read by every register method, so
        /// those methods are only valid during that loop.
        /// </summary>
        private Domain.interfaces.IRepositorio repositorio;

        /// <summary>
        /// `stateInfo` is not read; the signature has the shape of a timer or thread-pool callback.
        /// </summary>
        public void ExecutaRetorno(object stateInfo)
        {
            // Skips this run entirely while another run is still in progress.
            if (EmExecucao)
                return;

            EmExecucao = true;

            // Each database gets its own try/catch, so a failure rolls back only that database and
            // the loop moves on to the next one.
            foreach (var bancoDeDados in AppDataContext.Parameters.DatabaseNames)
            {
                try
                {
                    // The repository is created after the unit of work is initialised, so it works
                    // against the database just selected.
                    WorkingUnit.InitWithoutSession(bancoDeDados);
                    repositorio = new Repositorio();

                    var retornoAtivo = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_RETORNO_CLIENTES_ATIVO");
                    // A database with the integration switched off is closed and skipped without
                    // opening a transaction.
                    if (retornoAtivo == false)
                    {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }

                    WorkingUnit.StartTransaction();


                    var parametros = new ParametrosDeIntegracaoFrotasReader().ConsultaParametros();

                    // Both ids are read before any step runs, so cancellations are searched from
                    // the previously stored cursor, and the cursor is later moved to the maximum
                    // seen at this point.
                    var idUltimaTransacao = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ULTIMA_TRANSACAO_CLIENTE_RETORNADA");
                    var novoIdUltimaTransacao = repositorio.TransacoesRealizadas.ConsultaIdDaUltimaTransacao();

                    // Captured before registering, so the saved receipt cursor is the maximum as
                    // it was at the start of the run.
                    var novoIdUltimoRecebimento = repositorio.RecebimentosDeTitulos.ConsultaIdDoUltimoRecebimento();

                    // The eight steps run in a fixed order: invoices and debit notes first, then
                    // their receipts, then cancellations and deletions.
                    registraNotasFiscais(parametros);
                    registraNotasDeDebito(parametros);
                    // Receipts are listed up to the new maximum receipt id; the reader starts after
                    // the stored DORNEVO_ID_ULTIMO_RECEBIMENTO_CLIENTE_RETORNADO.
                    registraRecebimentosDeNotasFiscais(parametros, novoIdUltimoRecebimento);
                    registraRecebimentosDeNotasDeDebito(parametros, novoIdUltimoRecebimento);
                    // The four cancellation and deletion steps all take the old transaction
                    // cursor, not the new one.
                    registraCancelamentosDeNotasFiscais(parametros, idUltimaTransacao);
                    registraExclusoesDeNotasDeDebito(parametros, idUltimaTransacao);
                    registraCancelamentosDeRecebimentosDeNotasFiscais(parametros, idUltimaTransacao);
                    registraCancelamentosDeRecebimentosDeNotasDeDebito(parametros, idUltimaTransacao);

                    // The cursors move forward only after every step has succeeded; on an
                    // exception they keep their old values and the same range is read again on the
                    // next run.
                    repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_ID_ULTIMA_TRANSACAO_CLIENTE_RETORNADA", novoIdUltimaTransacao);
                    repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_ID_ULTIMO_RECEBIMENTO_CLIENTE_RETORNADO", novoIdUltimoRecebimento);
                    repositorio.SubmitChanges();

                    // The commit happens only after all steps and both cursor updates are done.
                    WorkingUnit.CommitTransaction();
                    WorkingUnit.FinalizeWork();
                }
                catch (Exception e)
                {
                    // Logging and rollback share one try block that swallows its own errors, so a
                    // failed rollback cannot stop FinalizeWork below.
                    try
                    {
                        LoggerWriter.Write("Falha no retorno frotas - " + e.StackTrace);
                        WorkingUnit.RollbackTransaction();
                    }
                    catch
                    {
                    }
                    try
                    {
                        WorkingUnit.FinalizeWork();
                    }
                    catch
                    {
                    }
                }
            }

            // Runs after every database has been tried, because each per-database exception is
            // caught inside the loop.
            EmExecucao = false;
        }

        /// <summary>
        /// Reads the last note number once and passes that same value both to the listing and to
        /// the DORNEVO_NUMERO_ULTIMA_NF_SERVICOS_RETORNADA parameter saved at the end.
        /// </summary>
        private void registraNotasFiscais(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros)
        {
            var numeroDaUltimaNota = new RetornoClienteFrotasReader().ConsultaNumeroDaUltimaNota();
            // Groups notes by client; a lookup gives an empty group for a missing key, but the
            // Contains check below skips those clients earlier.
            var notas = new RetornoClienteFrotasReader().ListaNotasParaRetorno(numeroDaUltimaNota).ToLookup(n => n.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                // Attaches the current repository to the entity only when it has none.
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!notas.Contains(origem.IdCliente))
                    continue;

                var notasDoCliente = notas[origem.IdCliente].ToList();

                // Fills in UrlNotaFiscal on every note of the client before batching. A missing
                // URL parameter or an unknown company throws here and fails the whole database.
                PreencheLinksDeVisualizacaoDaNfse(notasDoCliente);

                // Sends the notes in batches of 50; for example, 120 notes go out as three calls
                // with 50, 50 and 20 notes.
                var lotesDeNotas = divideEmLotes(notasDoCliente, 50);
                foreach (var lote in lotesDeNotas)
                {
                    // When segmentation is on, notes flagged parts-only or parts-and-services go
                    // with code 0, and service-only notes go with code 2. A note with none of
                    // these three flags falls into neither group.
                    if (origem.IsSegmentarPecasEServicos)
                    {
                        var notasDePecasEServicos = lote.Where(l => l.IsApenasPecas || l.IsPecasEServicos);
                        var notasDeServicos = lote.Where(l => l.IsApenasServicos);

                        repositorio.OrdensDeServicosFrotas.RegistraNotasFiscaisDeServicos(origem, cliente.Cnpj, notasDePecasEServicos, 0);
                        repositorio.OrdensDeServicosFrotas.RegistraNotasFiscaisDeServicos(origem, cliente.Cnpj, notasDeServicos, 2);
                    }
                    else
                    {
                        repositorio.OrdensDeServicosFrotas.RegistraNotasFiscaisDeServicos(origem, cliente.Cnpj, lote, 0);
                    }
                }
            }

            repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_NUMERO_ULTIMA_NF_SERVICOS_RETORNADA", numeroDaUltimaNota);
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Follows the same pattern as registraNotasFiscais, without batching or segmentation. The
        /// id read first is the one stored in DORNEVO_NUMERO_ULTIMA_NOTA_DE_DEBITO_RETORNADA.
        /// </summary>
        private void registraNotasDeDebito(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros)
        {
            var idDaUltimaNota = new NotasDeDebitoReader().ConsultaIdDaUltimaNota();
            var notasParaRetorno = new NotasDeDebitoReader().ListaNotasParaRetornoDORNEVO(parametros, idDaUltimaNota).ToLookup(n => n.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!notasParaRetorno.Contains(origem.IdCliente))
                    continue;

                var notas = notasParaRetorno[origem.IdCliente].ToList();

                new OrdemDeServicoFrotasRepository().RegistraNotasDeDebito(origem, cliente.Cnpj, notas);
            }

            repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_NUMERO_ULTIMA_NOTA_DE_DEBITO_RETORNADA", idDaUltimaNota);
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Does not update any parameter itself; the receipt cursor passed in is saved by
        /// ExecutaRetorno after all steps.
        /// </summary>
        private void registraRecebimentosDeNotasFiscais(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros, int idUltimoRecebimento)
        {
            var recebimentos = new RetornoClienteFrotasReader().ListaRecebimentosDeNotasFiscaisParaRetornoDORNEVO(parametros, idUltimoRecebimento).ToLookup(p => p.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!recebimentos.Contains(origem.IdCliente))
                    continue;

                var recebimentosCliente = recebimentos[origem.IdCliente];

                // Uses the same split as for invoices: parts-only and parts-and-services receipts
                // go with code 0, and service-only receipts go with code 2.
                if (origem.IsSegmentarPecasEServicos)
                {
                    var recebimentosPecasEServicos = recebimentosCliente.Where(r => r.IsApenasPecas || r.IsPecasEServicos);
                    var recebimentosServicos = recebimentosCliente.Where(r => r.IsApenasServicos);

                    repositorio.OrdensDeServicosFrotas.RegistraRecebimentosDeNotasFiscais(origem, cliente.Cnpj, recebimentosPecasEServicos, 0);
                    repositorio.OrdensDeServicosFrotas.RegistraRecebimentosDeNotasFiscais(origem, cliente.Cnpj, recebimentosServicos, 2);
                }
                else
                {
                    repositorio.OrdensDeServicosFrotas.RegistraRecebimentosDeNotasFiscais(origem, cliente.Cnpj, recebimentosCliente, 0);
                }
            }
        }

        private void registraRecebimentosDeNotasDeDebito(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros, int idUltimoRecebimento)
        {
            var recebimentos = new RetornoClienteFrotasReader().ListaRecebimentosDeNotasDeDebitoParaRetornoDORNEVO(parametros, idUltimoRecebimento).ToLookup(p => p.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!recebimentos.Contains(origem.IdCliente))
                    continue;

                var recebimentosCliente = recebimentos[origem.IdCliente];

                new OrdemDeServicoFrotasRepository().RegistraRecebimentosDeNotasDeDebito(origem, cliente.Cnpj, recebimentosCliente);
            }
        }

        /// <summary>
        /// The canceled-note list is not grouped by client. The full list goes to every origin
        /// whose client exists, and an empty list returns before any client is looked up.
        /// </summary>
        private void registraCancelamentosDeNotasFiscais(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros, int idUltimaTransacao)
        {
            var notasCanceladas = new RetornoClienteFrotasReader().ListaNotasCanceladasParaRetornoDORNEVO(idUltimaTransacao);
            if (!notasCanceladas.Any())
                return;

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                new OrdemDeServicoFrotasRepository().RegistraCancelamentosDeNotasFiscais(origem, cliente.Cnpj, notasCanceladas);
            }
        }

        private void registraExclusoesDeNotasDeDebito(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros, int idUltimaTransacao)
        {
            var notasExcluidas = new NotasDeDebitoReader().ListaIdsDeNotasExcluidasParaRetornoDORNEVO(idUltimaTransacao);
            var notasNaoFaturadas = new NotasDeDebitoReader().ListaIdsDeNotasNaoFaturadas();

            // Merges deleted and not-invoiced debit-note ids without repeats; for example, {3,5}
            // and {5,8} give {3,5,8}. Like the invoice cancellations, the full list goes to every
            // origin.
            var notas = notasExcluidas.Union(notasNaoFaturadas).Distinct().ToList();
            if (!notas.Any())
                return;

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                new OrdemDeServicoFrotasRepository().RegistraExclusoesDeNotasDeDebito(origem, cliente.Cnpj, notas);
            }
        }

        /// <summary>
        /// Lists receipt cancellations from the old transaction cursor and sends each client only
        /// its own group.
        /// </summary>
        private void registraCancelamentosDeRecebimentosDeNotasFiscais(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros, int idUltimaTransacao)
        {
            var cancelamentos = new RetornoClienteFrotasReader().ListaCancelamentosDeRecebimentosDeNotasFiscaisParaRetornoDORNEVO(parametros, idUltimaTransacao).ToLookup(p => p.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!cancelamentos.Contains(origem.IdCliente))
                    continue;

                var cancelamentosDoCliente = cancelamentos[origem.IdCliente].ToList();

                new OrdemDeServicoFrotasRepository().RegistraCancelamentosDeRecebimentosDeNotasFiscais(origem, cliente.Cnpj, cancelamentosDoCliente);
            }
        }

        /// <summary>
        /// This is the debit-note counterpart of the method above and has the same grouping and
        /// skipping rules.
        /// </summary>
        private void registraCancelamentosDeRecebimentosDeNotasDeDebito(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros, int idUltimaTransacao)
        {
            var cancelamentos = new RetornoClienteFrotasReader().ListaCancelamentosDeRecebimentosDeNotasDeDebitoParaRetornoDORNEVO(parametros, idUltimaTransacao).ToLookup(p => p.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!cancelamentos.Contains(origem.IdCliente))
                    continue;

                var cancelamentosDoCliente = cancelamentos[origem.IdCliente].ToList();

                new OrdemDeServicoFrotasRepository().RegistraCancelamentosDeRecebimentosDeNotasDeDebito(origem, cliente.Cnpj, cancelamentosDoCliente);
            }
        }

        /// <summary>
        /// Splits the list into consecutive slices of at most `tamanho` items, keeping their order;
        /// GetRange copies each slice. An empty list gives an empty result, and a list of 7 with
        /// size 3 gives slices of 3, 3 and 1.
        /// </summary>
        public static List<List<RetornoClienteFrotasDTO>> divideEmLotes(List<RetornoClienteFrotasDTO> origem, int tamanho)
        {
            var retorno = new List<List<RetornoClienteFrotasDTO>>();

            for (int i = 0; i < origem.Count; i += tamanho)
            {
                retorno.Add(origem.GetRange(i, Math.Min(tamanho, origem.Count - i)));
            }

            return retorno;
        }

        /// <summary>
        /// Builds each note's viewing link from the ENDERECO_VISUALIZACAO_NFSE parameter plus the
        /// issuing company's unformatted CNPJ/CPF, the note number and the verification code, as
        /// query values doc, num and cod.
        /// </summary>
        private void PreencheLinksDeVisualizacaoDaNfse(List<RetornoClienteFrotasDTO> retornos)
        {
            var url = repositorio.ParametrosDeSistema.ValorDeParametro("ENDERECO_VISUALIZACAO_NFSE").Trim();
            if (string.IsNullOrWhiteSpace(url)) throw new Exception("Endereço de validação da nota fiscal de serviços não parametrizado!");

            foreach (var retorno in retornos)
            {
                // Looks up the company once per note, so several notes from the same company
                // repeat the same lookup.
                var empresa = repositorio.Empresas.ConsultaEmpresa(retorno.IdEmpresa);
                if (null == empresa) throw new Exception("Empresa não localizada!");
                empresa.Repositorio = empresa.Repositorio ?? repositorio;

                retorno.UrlNotaFiscal = url + "?doc=" + empresa.CnpjCpfSemFormatacao + "&num=" + retorno.NumeroNotaFiscal + "&cod=" + retorno.CodigoDeVerificacao;
            }
        }

    }
}
