/*
 * Sends supplier-side data from each configured database to the fleet integration: supplier
 * invoices, payments made to suppliers, and the cancellations of those payments. ExecutaRetorno
 * shares one static running flag and a `repositorio` field with the three register steps. Each
 * step reads its own current maximum id and lists the rows for it. It then registers the rows for
 * each origin whose client exists and saves that id as its cursor. When a payment is canceled, the
 * remaining payments for the same service orders are sent again.
 */
using DataAccess.Context;
using DataAccess.Reader;
using System;
using System.Linq;
using DataTransfer.DTO;
using DataAccess.Repository;

namespace BusinessObjects.service
{
    public class RetornoFornecedoresFrotasService
    {
        /// <summary>
        /// A static flag shared by every instance; it makes a call that overlaps a running one
        /// return immediately.
        /// </summary>
        public static bool EmExecucao = false;
        private Domain.interfaces.IRepositorio repositorio = null;
        public void ExecutaRetorno(object stateInfo)
        {
            if (EmExecucao)
                return;

            EmExecucao = true;

            // Each database runs in its own try block, so an exception in one database does not
            // stop the remaining databases for this run.
            try
            {
                // The foreach sits inside an outer try, so the finally block below always clears
                // the running flag, even if listing the databases throws.
                foreach (var bancoDeDados in AppDataContext.Parameters.DatabaseNames)
                {
                    try
                    {
                    WorkingUnit.InitWithoutSession(bancoDeDados);
                    repositorio = new Repositorio();

                    var retornoAtivo = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_RETORNO_FORNECEDORES_ATIVO");
                    // A database with the integration switched off is closed without a
                    // transaction, and the loop moves on.
                    if (retornoAtivo == false)
                    {
                        WorkingUnit.FinalizeWork();
                        continue;
                    }

                    WorkingUnit.StartTransaction();

                    var parametros = new ParametrosDeIntegracaoFrotasReader().ConsultaParametros();

                    // The steps run in order: invoices, then payments, then cancellations. Each
                    // step saves its own cursor and submits changes, and the commit comes after
                    // all three.
                    registraNotasFiscais(parametros);
                    registraPagamentos(parametros);
                    registraCancelamentosDePagamentos(parametros);

                    WorkingUnit.CommitTransaction();
                    WorkingUnit.FinalizeWork();
                    }
                    catch (Exception ex)
                    {
                        // This handler logs and finalizes but does not roll back, and the loop
                        // continues with the next database.
                        LoggerWriter.Write("Falha no retorno fornecedores frotas - " + ex.Message);
                        WorkingUnit.FinalizeWork();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerWriter.Write("Falha no retorno fornecedores frotas - " + ex.Message);
            }
            finally
            {
                // After the loop, any transaction still reachable through WorkingUnit.GetDb() that
                // has a connection is rolled back.
                EmExecucao = false;
                // Rolls back any transaction still open with a live connection.
                var transaction = WorkingUnit.GetDb();

                if (transaction != null)
                    if (transaction.Transaction != null)
                        if (transaction.Transaction.Connection != null)
                            transaction.Transaction.Rollback();
            }
        }

        /// <summary>
        /// The id read here is passed to the listing and then stored as
        /// DORNEVO_ID_ULTIMA_NF_FORNECEDOR_RETORNADA once every origin has been handled.
        /// </summary>
        private void registraNotasFiscais(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros)
        {
            var idDaUltimaNota = new NotaFiscalDeFornecedorRepository().ConsultaIdDaUltimaNota();
            var notasParaRetorno = new NotaFiscalDeFornecedorRepository().ListaNotasParaRetornoFrotas(parametros, idDaUltimaNota).ToLookup(n => n.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!notasParaRetorno.Contains(origem.IdCliente))
                    continue;

                var notas = notasParaRetorno[origem.IdCliente];

                new OrdemDeServicoFrotasRepository().RegistraNotasFiscaisDeFornecedores(origem, cliente.Cnpj, notas);
            }

            repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_ID_ULTIMA_NF_FORNECEDOR_RETORNADA", idDaUltimaNota);
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Payments follow the same read, group, register and store-cursor sequence, and the cursor
        /// is saved as DORNEVO_ID_ULTIMO_PGTO_FORNECEDOR_RETORNADO.
        /// </summary>
        private void registraPagamentos(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros)
        {
            var idDoUltimoPagamento = new PagamentoDeTitulosRepository().ConsultaIdDoUltimoPagamento();
            var pagamentos = new PagamentoDeTitulosRepository().ListaPagamentosParaRetornoDORNEVO(parametros, idDoUltimoPagamento).ToLookup(p => p.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!pagamentos.Contains(origem.IdCliente))
                    continue;

                var pagantosDoCliente = pagamentos[origem.IdCliente];

                new OrdemDeServicoFrotasRepository().RegistraPagamentosAFornecedores(origem, cliente.Cnpj, pagantosDoCliente);
            }

            repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_ID_ULTIMO_PGTO_FORNECEDOR_RETORNADO", idDoUltimoPagamento);
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Uses the current maximum transaction id both to list cancellations and as the value
        /// stored in DORNEVO_ID_ULTIMA_TRANSACAO_FORNECEDOR_RETORNADA.
        /// </summary>
        private void registraCancelamentosDePagamentos(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros)
        {
            var idDaUltimaTransacao = new TransacaoRealizadaRepository().ConsultaIdDaUltimaTransacao();
            var cancelamentos = new PagamentoDeTitulosRepository().ListaCancelamentosParaRetornoDORNEVO(parametros, idDaUltimaTransacao).ToLookup(p => p.IdCliente);

            foreach (var origem in parametros.Origens)
            {
                var cliente = repositorio.ClientesFornecedores.Consulta(origem.IdCliente);
                if (cliente == null)
                    continue;
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                if (!cancelamentos.Contains(origem.IdCliente))
                    continue;

                var cancelamentosDoCliente = cancelamentos[origem.IdCliente].ToList();

                new OrdemDeServicoFrotasRepository().RegistraCancelamentosDePagamentosAFornecedores(origem, cliente.Cnpj, cancelamentosDoCliente);

                // After a client's cancellations are registered, the payments still listed for the
                // same service orders are sent again.
                reprocessaPagamentos(origem, parametros, cancelamentosDoCliente);
            }

            repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_ID_ULTIMA_TRANSACAO_FORNECEDOR_RETORNADA", idDaUltimaTransacao);
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// All cancellations passed in come from one lookup group, so they share one IdCliente.
        /// That client was already found non-null by the caller, which is why the lookup below is
        /// not null-checked.
        /// </summary>
        private void reprocessaPagamentos(DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO.Origem origem, DataTransfer.DTO.ParametrosDeIntegracaoFrotasDTO parametros, System.Collections.Generic.List<RetornoFornecedorJMKDTO> cancelamentos)
        {
            if (!cancelamentos.Any())
                return;

            var idCliente = cancelamentos.First().IdCliente;
            // Duplicate service-order numbers are removed, so each order is queried once; for
            // example, cancellations on orders 10, 10 and 12 give [10, 12].
            var numerosDeOS = cancelamentos.Select(c => c.NumeroDaOS).Distinct().ToList();

            var pagamentos = new PagamentoDeTitulosRepository().ListaPagamentosParaRetornoDORNEVO(parametros, idCliente, numerosDeOS);
            // Returns without registering anything when the affected orders have no payments left.
            if (!pagamentos.Any())
                return;

            var cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
            cliente.Repositorio = cliente.Repositorio ?? repositorio;
            new OrdemDeServicoFrotasRepository().RegistraPagamentosAFornecedores(origem, cliente.Cnpj, pagamentos);
        }
    }
}
