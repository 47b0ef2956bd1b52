/*
 * Exposes purchasing operations as session-checked calls: purchase requisitions and orders, order
 * e-mail settings, supplier invoices and their links to accounts payable, fleet service orders and
 * freight bills. Every method calls SessionController.ValidateSession before its try block, then
 * WorkingUnit.Init, and WorkingUnit.FinalizeWork runs in finally. Most writing methods open a
 * transaction and load entities through a new Repositorio, linking each entity back to it before
 * calling its domain methods. They then call SubmitChanges, write an audit entry through
 * TransacaoRealizadaService and commit, and their catch rolls back and rethrows. Read methods
 * mostly pass their arguments to a Reader class and return its result unchanged.
 */
namespace VeldeVik.services
{
    using BusinessObjects.manager;
    using BusinessObjects.service;
    using Constants.VO;
    using DataAccess.Context;
    using DataAccess.DAO;
    using DataAccess.Reader;
    using DataAccess.Repository;
    using DataTransfer.DTO;
    using DataTransfer.FactTables;
    using DataTransfer.Proxy;
    using Domain.ContabilidadeGerencial;
    using Domain.Servicos;
    using VeldeVik.localServices;
    using Infra.Email;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Has no fields, so each call builds its own Repositorio, readers and helper services.
    /// Anything shared between calls goes through the static WorkingUnit and SessionController.
    /// </summary>
    public class ComprasService : IComprasService
    {
        /// <summary>
        /// Loading the requisition first means a missing id fails with "Requisição não encontrada!"
        /// before anything is deleted. The loaded entity's Id is then used for the audit entry.
        /// </summary>
        public void ExcluiRequisicaoDeCompra(string sessionId, int idRequisicao)
        {
            // Validation sits outside the try, so a rejected session throws before Init, and
            // FinalizeWork is not called for work that never started.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction opens before any read or write, so the delete and the audit
                // entry below commit or roll back together.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var requisicao = repositorio.RequisicoesDeCompras.ConsultaRequisicao(idRequisicao);
                if (requisicao == null) throw new Exception("Requisição não encontrada!");
                // Links the loaded requisition to the repository that loaded it, as every method
                // here does before calling a domain method on an entity.
                requisicao.Repositorio = repositorio;

                // The delete is queued by id and only reaches storage at SubmitChanges. The audit
                // entry is written after that, inside the same transaction.
                repositorio.RequisicoesDeCompras.ExcluiRequisicao(idRequisicao);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "EXCLUSÃO", requisicao.Id);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                // Any failure, including the not-found exception above, rolls back the delete and
                // the audit entry. The bare throw then rethrows the original exception with its
                // stack trace.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Cancels instead of deleting: the domain method Cancela changes the requisition's state,
        /// and SalvaRequisicao queues the changed entity for SubmitChanges.
        /// </summary>
        public void CancelaRequisicaoDeCompra(string sessionId, int idRequisicao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var requisicao = repositorio.RequisicoesDeCompras.ConsultaRequisicao(idRequisicao);
                if (requisicao == null) throw new Exception("Requisição não encontrada!");
                requisicao.Repositorio = repositorio;

                requisicao.Cancela();

                repositorio.RequisicoesDeCompras.SalvaRequisicao(requisicao);

                repositorio.SubmitChanges();

                // The audit entry uses the requested id, which is the id the requisition was
                // loaded by.
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE COMPRAS", "CANCELAMENTO", idRequisicao);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Read-only, so no transaction is opened. A try/finally without catch lets reader
        /// exceptions reach the caller after FinalizeWork runs.
        /// </summary>
        public List<string> ListaNomesDeSolicitantes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new RequisicaoDeCompraReader().ListaNomesDeSolicitantes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ParametrosParaEMail ConsultaParametrosParaEmailDeOrdemDeCompra(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // The reader builds the returned ParametrosParaEMail, and this method does not
                // change it.
                return new ParametrosParaEmailReader().ConsultaParametrosParaEmailDeOrdemDeCompra();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Stores the order e-mail sender and body as two system parameters. Both updates share one
        /// SubmitChanges and one transaction, so after a failure and rollback neither key is
        /// changed.
        /// </summary>
        public void SalvaParametrosParaEmailDeOrdemDeCompra(string sessionId, ParametrosParaEMail parametros)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // parametros is used without a null check; a null argument throws
                // NullReferenceException, which the catch rolls back and rethrows.
                repositorio.ParametrosDeSistema.AtualizaParametro("REMETENTE_ORDENS_DE_COMPRA", parametros.Remetente);
                repositorio.ParametrosDeSistema.AtualizaParametro("EMAIL_TEXT", parametros.Texto);

                repositorio.SubmitChanges();

                // This audit entry carries only the area and the action, with no record id.
                new TransacaoRealizadaService().Salva(sessionId, "PARÂMETROS DE EMAIL", "ALTERAÇÃO");
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the DTO straight from system parameters, without a transaction. It reads the same
        /// three keys that SalvaPreferenciasDeOrdensDeCompra writes, so the two methods round-trip
        /// the same settings.
        /// </summary>
        public PreferenciasOrdensDeCompraDTO ConsultaPreferenciasDeOrdensDeCompra(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var preferencias = new PreferenciasOrdensDeCompraDTO
                {
                    IdContaEmail = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_CONTA_EMAIL_ORDENS_DE_COMPRA")
                    ,AssuntoEmail = repositorio.ParametrosDeSistema.ValorDeParametro("ASSUNTO_DE_EMAIL_DE_ORDEM_DE_COMPRA")
                    ,TextoRodape = repositorio.ParametrosDeSistema.ValorDeParametro("TEXTO_RODAPE_ORDENS_DE_COMPRA")
                };

                return preferencias;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns true only when everything commits. A failure always reaches the caller as the
        /// rethrown exception, never as a false result.
        /// </summary>
        public bool SalvaPreferenciasDeOrdensDeCompra(string sessionId, PreferenciasOrdensDeCompraDTO preferencias)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                var repositorio = new Repositorio();

                // The three keys are written in one transaction, so a failure on any of them
                // leaves all three unchanged after rollback.
                repositorio.ParametrosDeSistema.AtualizaParametro("ID_CONTA_EMAIL_ORDENS_DE_COMPRA", preferencias.IdContaEmail);
                repositorio.ParametrosDeSistema.AtualizaParametro("TEXTO_RODAPE_ORDENS_DE_COMPRA", preferencias.TextoRodape);
                repositorio.ParametrosDeSistema.AtualizaParametro("ASSUNTO_DE_EMAIL_DE_ORDEM_DE_COMPRA", preferencias.AssuntoEmail);
                
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "ALTERAÇÃO DE PREFERÊNCIAS");
                WorkingUnit.CommitTransaction();

                return true;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Follows the same load, cancel, save and submit sequence as CancelaRequisicaoDeCompra. An
        /// unknown id fails with "Ordem não encontrada!" before any change is made.
        /// </summary>
        public void CancelaOrdemDeCompra(string sessionId, int idOrdem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var ordem = repositorio.OrdensDeCompras.Consulta(idOrdem);
                if (ordem == null) throw new Exception("Ordem não encontrada!");
                ordem.Repositorio = repositorio;

                ordem.Cancela();

                repositorio.OrdensDeCompras.Salva(ordem);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "CANCELAMENTO", idOrdem);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reverts a cancellation through OrdemDeCompraRepository instead of loading the order into
        /// Repositorio, so this method makes no not-found check of its own. The revert and its
        /// audit entry share one transaction.
        /// </summary>
        public void DesfazCancelamentoDeOrdemDeCompra(string sessionId, int idOrdem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new OrdemDeCompraRepository().DesfazCancelamentoDeOrdem(idOrdem);

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "REVERSÃO DE CANCELAMENTO", idOrdem);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Read-only listing that returns whatever VersaoDeItemDeOrdemDeCompraManager builds for
        /// the order id.
        /// </summary>
        public List<Domain.entity.VersaoDeItemDeOrdemDeCompra> ListaVersoesDeItensDeOrdemDeCompra(string sessionId, int idOrdem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new VersaoDeItemDeOrdemDeCompraManager().Lista(idOrdem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// paga decides both the stored flag and the audit text: true logs "REGISTRADO COMO PAGO",
        /// and false logs "REGISTRADO COMO NÃO PAGO".
        /// </summary>
        public void RegistraPagamentoDeOrdemDeCompra(string sessionId, int idOrdem, bool paga)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                new OrdemDeCompraRepository().RegistraPagamentoDeOrdem(idOrdem, paga);

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS"
                    , paga ? "REGISTRADO COMO PAGO" : "REGISTRADO COMO NÃO PAGO", idOrdem);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Only lists orders, but it opens a transaction because it writes a LISTAGEM audit entry.
        /// </summary>
        public List<OrdemDeCompraFrotasDTO> ListaOrdensDeCompraFrotasComPrejuizoAVincular(string sessionId, string opcaoDeBusca
            , string argumentoBusca)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                var ordens = new OrdemDeCompraFrotasReader().ListaOrdensAVincularDespesasNaoReembolsaveis(opcaoDeBusca, argumentoBusca);

                // The record id is 0 because no single order is involved. The complement holds the
                // count and the argument: 3 orders found for argument "ABC" logs "3 ordens a
                // vincular. Argumento: ABC". opcaoDeBusca is not logged.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "LISTAGEM", 0
                    , string.Format("{0} ordens a vincular. Argumento: {1}", ordens.Count, argumentoBusca));
                WorkingUnit.CommitTransaction();

                return ordens;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Writes only an audit entry; nothing in this method sends e-mail. The recipient address
        /// goes into the entry's complement.
        /// </summary>
        public void RegistraEnvioDeOrdemDeCompraPorEmail(string sessionId, int idOrdemDeCompra, string destinatario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "ENVIO POR E-MAIL"
                    , idOrdemDeCompra, destinatario);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public HistoricoDeComprasDTO ConsultaHistoricoDeCompra(string sessionId, FiltroDoHistoricoDeComprasDTO filtro)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // filtro is passed straight to the reader, which builds the whole history DTO.
                return new HistoricoDeComprasReader().MontaHistorico(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reading a supplier invoice is audited as CONSULTA without the invoice id, which is why a
        /// transaction is opened and committed around the read.
        /// </summary>
        public NotaFiscalDeFornecedorDTO ConsultaNotaFiscalDeFornecedor(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var nota = new NotaFiscalDeFornecedorRepository().ConsultaNota(id);
                
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "CONSULTA");
                WorkingUnit.CommitTransaction();

                return nota;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Three listing methods share NotasFiscaisDeEntradaReader: by filter, by state
        /// registration and period, and by company and period. All three are read-only.
        /// </summary>
        public NotasFiscaisDeEntradaDTO ListaNotasFiscaisDeEntrada(string sessionId, FiltroDeNotasFiscaisDeEntradaDTO filtro)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotasFiscaisDeEntradaReader().ListaNotas(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public NotasFiscaisDeEntradaDTO ListaNotasFiscaisDeEntradaDaInscricaoEPeriodo(string sessionId, int idInscricaoEstadual, PeriodoDTO periodo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotasFiscaisDeEntradaReader().ListaNotas(idInscricaoEstadual, periodo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public NotasFiscaisDeEntradaDTO ListaNotasFiscaisDeEntradaDaEmpresaEPeriodo(string sessionId, int idEmpresa, PeriodoDTO periodo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotasFiscaisDeEntradaReader().ListaNotasPorEmpresaEPeriodo(idEmpresa, periodo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Opens and commits a transaction around a single read and writes no audit entry.
        /// </summary>
        public IEnumerable<NotaFiscalDeFornecedorProxy> ListaNotasFiscaisDeDevolucoesDeVendas(string sessionId, IEnumerable<int> idsNotasFiscaisDeSaida)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var notas = new NotasFiscaisDeFornecedoresReader().ListaNotasDeDevolucoesDeVendas(idsNotasFiscaisDeSaida);

                WorkingUnit.CommitTransaction();
                return notas;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public IEnumerable<NotaFiscalDeCompraDTO> ListaNotasFiscaisDeComprasRelacionadasAOrdensDeServicosFrotas(string sessionId, int[] ids)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // ids is converted with ToList, so a null array throws ArgumentNullException
                // before the reader runs.
                var dtos = new NotaFiscalDeCompraReader().ListaNotasRelacionadasAOrdensDeServicosFrotas(ids.ToList());
                return dtos;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Posts supplier invoices to accounts payable in one transaction. It creates payables from
        /// lancamento, one supplier bill over them, and integrations linking invoices, payables and
        /// bill, then books exchange-variation and interest-provision accounting entries. It
        /// returns the DTO list it was given, which this method does not change.
        /// </summary>
        public IEnumerable<NotaFiscalDeCompraDTO> LancaNotasFiscaisDeComprasEmContasAPagar(string sessionId, List<NotaFiscalDeCompraDTO> notasDTO
            , LancamentoDeContasAPagarDTO lancamento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // Duplicate ids are removed before loading, so the count check compares distinct
                // ids with loaded invoices. For example, ids 5, 5, 7 become [5, 7]: two loaded
                // invoices pass, while one fails with "Nota(s) não encontrada(s)!".
                var ids = notasDTO.Select(n => n.Id).Distinct().ToList();

                var notas = repositorio.NotasFiscaisDeCompra.ListaNotas(ids);
                if (notas.Count != ids.Count) throw new Exception("Nota(s) não encontrada(s)!");
                repositorio.Associa(notas);

                // The payables are built from lancamento alone; the loaded invoices are not passed
                // to the builder.
                var contasAPagar = new Domain.Financeiro.ContaAPagarBuilder().CriaContasAPagar(lancamento);
                repositorio.Associa(contasAPagar);
                repositorio.ContasAPagar.Salva(contasAPagar);
                // This SubmitChanges runs before every later step that reads the payables: the
                // forecast update, the bill, the integrations and the audit list of their Id
                // values.
                repositorio.SubmitChanges();

                // The forecast updater receives the session object itself, fetched from
                // SessionController, rather than the session id.
                new AtualizadorDePrevisoesDeContasAPagar().AtualizaPrevisoes(lancamento, SessionController.GetSession(sessionId));
                
                // Only payables that carry a foreign-currency document contribute. When none do,
                // both the save and its SubmitChanges are skipped.
                var documentosCambiais = contasAPagar.Where(c => c.DocumentoEmMoedaEstrangeira != null).Select(d => d.DocumentoEmMoedaEstrangeira).ToList();
                if (documentosCambiais.Any())
                {
                    repositorio.DocumentosEmMoedaEstrangeira.Salva(documentosCambiais);
                    repositorio.SubmitChanges();
                }
                
                // A single bill covers all payables created here, and its Uid is what the
                // integrations below refer to.
                var fatura = new Domain.Compras.FaturaDeFornecedorFactory()
                    .CriaFatura(contasAPagar);

                repositorio.FaturasDeFornecedores.Salva(fatura);

                var integracoes = new Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorFactory()
                    .CriaIntegracoes(notas, contasAPagar, fatura.Uid);

                repositorio.IntegracoesDeNotasFiscaisDeFornecedores.SalvaIntegracoes(integracoes);

                // The bill and the integrations are submitted together before any accounting entry
                // is built.
                repositorio.SubmitChanges();

                // The test is nonzero, so both positive and negative exchange variations get an
                // entry. Each qualifying payable produces its own entry, and one SubmitChanges
                // stores them all.
                var contasComVariacaoCambial = contasAPagar.Where(c => c.ValorDaVariacaoCambial != 0).ToList();
                if (contasComVariacaoCambial.Any())
                {
                    foreach (var cp in contasComVariacaoCambial)
                    {
                        var lca = cp.ContabilizaVariacaoCambialARealizar();
                        repositorio.LancamentosContabeis.Salva(lca);
                    }

                    repositorio.SubmitChanges();
                }

                // Interest uses a strict greater-than-zero test, unlike the exchange check above.
                // Payables with 10.00 and 0 provisioned interest yield one entry, debited to the
                // account given in lancamento.
                var contasComJurosProvisionados = contasAPagar.Where(c => c.ValorDosJurosProvisionados > 0).ToList();
                if (contasComJurosProvisionados.Any())
                {
                    foreach (var cp in contasComJurosProvisionados)
                    {
                        var lca = cp.ContabilizaProvisaoDeJuros(lancamento.IdContaDeDebitoDaProvisaoDeJuros);
                        repositorio.LancamentosContabeis.Salva(lca);
                    }

                    repositorio.SubmitChanges();
                }

                // Two audit entries: one listing every new payable id, and one listing every
                // loaded invoice id, each invoice once because of the earlier Distinct.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "INCLUSÃO", contasAPagar.Select(c => c.Id));
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "VINCULAÇÃO COM CONTA A PAGAR", notas.Select(n => n.Id));
                WorkingUnit.CommitTransaction();

                return notasDTO;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Links invoices to an existing payable. It reuses the payable's bill or creates one,
        /// links the invoices to that bill, recalculates the bill's value and promotes a forecast
        /// payable to a title.
        /// </summary>
        public IEnumerable<NotaFiscalDeCompraDTO> VinculaNotasFiscaisDeComprasAContaAPagar(string sessionId, List<NotaFiscalDeCompraDTO> notas, Domain.entity.ContaAPagar contaAPagar)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var fatura = repositorio.FaturasDeFornecedores.ConsultaFaturaDaContaAPagar(contaAPagar.Id);
                // When the payable has no bill yet, the factory creates one from this single
                // payable, and it is saved and submitted at once, before any invoice is linked to
                // its Uid.
                if (fatura == null)
                {
                    fatura = new Domain.Compras.FaturaDeFornecedorFactory().CriaFatura(contaAPagar);
                    repositorio.FaturasDeFornecedores.Salva(fatura);
                    repositorio.SubmitChanges();
                }

                fatura.Repositorio = repositorio;

                // The link goes through NotaFiscalDeFornecedorRepository, separate from
                // repositorio. RecalculaValor is called only after the link, on a bill already
                // attached to repositorio, and the resaved bill is stored by the next
                // SubmitChanges.
                new NotaFiscalDeFornecedorRepository().VinculaContaAPagar(notas, contaAPagar, fatura.Uid);
                fatura.RecalculaValor();
                repositorio.FaturasDeFornecedores.Salva(fatura);

                repositorio.SubmitChanges();

                // Only a Tipo of exactly "Previsao" is changed, to "Titulo", and saved through
                // ContaAPagarDAO; any other Tipo is left as it is.
                if (contaAPagar.Tipo == "Previsao")
                {
                    contaAPagar.Tipo = "Titulo";
                    new ContaAPagarDAO().Salva(contaAPagar);
                }

                // Writes one audit entry per invoice, whereas
                // LancaNotasFiscaisDeComprasEmContasAPagar logs all invoice ids in a single entry.
                foreach (var nota in notas)
                {
                    new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "VINCULAÇÃO COM CONTA A PAGAR", nota.Id);
                }
                
                WorkingUnit.CommitTransaction();
                return notas;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a supplier invoice and undoes its effects in order. It takes the invoice off a
        /// debit note, drops its freight and invoice accounting entries, reverses stock entries and
        /// optionally records a cancellation on billables. It then deletes the invoice, its
        /// retained-tax provisions and its deliveries, and logs a summary.
        /// </summary>
        public void ExcluiNotaFiscalDeCompra(string sessionId, NotaFiscalDeCompraDTO nota, bool registrarCancelamento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // IdNotaDeDebito is nullable: null, or any value of zero or less, skips this step.
                // A debit note id that does not resolve is also skipped without error.
                if (nota.IdNotaDeDebito != null && nota.IdNotaDeDebito > 0)
                {
                    var notaDeServico = repositorio.NotasDeDebito.ConsultaNota(nota.IdNotaDeDebito.Value);
                    if (notaDeServico != null)
                    {
                        notaDeServico.Repositorio = repositorio;
                        notaDeServico.ExcluiDespesaAReembolsar("Nota Fiscal", nota.Id);
                        repositorio.NotasDeDebito.SalvaNota(notaDeServico);
                    }
                }

                // The freight entry is removed only when the DTO has a transport document, and it
                // is stored by the next SubmitChanges that runs.
                if (nota.ConhecimentoDeTransporte != null) repositorio.LancamentosContabeis.Exclui("FreteDeCompra", nota.Id);
                
                // ValidaAnoAgricola is called before the delete, so if it throws, nothing in this
                // transaction is kept. When the invoice has no accounting entry, the validation
                // and this SubmitChanges are both skipped.
                var lancamentoContabilNota = repositorio.LancamentosContabeis.Consulta("NotaFiscalDeFornecedor", nota.Id);
                if (lancamentoContabilNota != null)
                {
                    lancamentoContabilNota.Repositorio = repositorio;
                    lancamentoContabilNota.ValidaAnoAgricola();
                    repositorio.LancamentosContabeis.Exclui("NotaFiscalDeFornecedor", nota.Id);

                    repositorio.SubmitChanges();
                }

                // The stock reversal uses its own repository class and runs after the accounting
                // changes above.
                new MovimentoDeEstoqueRepository().EstornaEntradasEmEstoque(nota);

                // registrarCancelamento decides whether the billing queue records a cancellation
                // for this invoice. That step runs before the invoice row itself is deleted.
                if (registrarCancelamento)
                {
                    repositorio.Faturaveis.RegistraCancelamentoDeNotaFiscalDeCompra(nota);
                    repositorio.SubmitChanges();
                }

                // The invoice, its retained-tax provisions and its deliveries are removed by one
                // SubmitChanges.
                repositorio.NotasFiscaisDeCompra.ExcluiNota(nota.Id);
                repositorio.ContasAPagar.ExcluiProvisoesDeImpostosRetidos(nota);
                repositorio.EntregasDeCompras.ExcluiEntregasDaNota(nota.Id);
                repositorio.SubmitChanges();

                // The summary starts with "NF " and the number on its own line, followed by
                // comma-separated fields. The amounts use the #,##0.00 pattern, whose separators
                // follow the current culture.
                var complementoParaLog = new StringBuilder();
                complementoParaLog.AppendLine(string.Format("NF {0} ", nota.NumeroNotaFiscal));
                // For fleet entry types the summary adds "OS " and the first item's order number.
                // First throws InvalidOperationException when Itens is empty, and the catch then
                // rolls back the whole deletion.
                if (nota.TipoDeEntrada.IsGestaoDeFrotas) complementoParaLog.Append("OS " + nota.Itens.First().NumeroDoPedido + ", ");
                complementoParaLog.Append(string.Format("Data de entrada {0:dd/MM/yyyy}, ", nota.DataDeEntrada));
                complementoParaLog.Append(string.Format("Valor bruto {0:#,##0.00}, ", nota.ValorTotalDosProdutos));
                complementoParaLog.Append(string.Format("Valor líquido {0:#,##0.00}, ", nota.ValorLiquido));

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "EXCLUSÃO", nota.Id, complementoParaLog.ToString());

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The return sits after the finally block, so it is reached only after the commit and
        /// FinalizeWork succeed; failures are rethrown instead.
        /// </summary>
        public Domain.entity.IntegracaoDeNotaFiscalDeFornecedor SalvaIntegracaoDeNotaFiscalDeFornecedor(string sessionId
            , Domain.entity.IntegracaoDeNotaFiscalDeFornecedor integracao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The action label is chosen before saving, because the save returns the stored
                // integration: an incoming Id of 0 means INCLUSÃO, and any other value means
                // ALTERAÇÃO.
                var historico = integracao.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                integracao = new NotaFiscalDeFornecedorRepository().SalvaIntegracao(integracao);

                new TransacaoRealizadaService().Salva(sessionId, "INTEGRAÇÃO FINANCEIRA", historico, integracao.Id);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

            return integracao;
        }

        public List<string> ListaEspecialidades(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only listing with no transaction.
                return new EspecialidadeReader().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<NotaFiscalDeFornecedorProxy> ListaNotasFiscaisDeFornecedorSemelhantes(string sessionId
            , int idFornecedor, int numeroNotaFiscal)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Like the other audited listings, it opens a transaction only for the LISTAGEM
                // entry. Two matches for number 4501 log "2 registros semelhantes. Número NF:
                // 4501" with record id 0.
                var notas = new NotasFiscaisDeFornecedoresReader().ListaNotasSemelhantes(idFornecedor, numeroNotaFiscal);

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "LISTAGEM", 0
                    , string.Format("{0} registros semelhantes. Número NF: {1}", notas.Count, numeroNotaFiscal));
                WorkingUnit.CommitTransaction();

                return notas;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<IntegracaoDeNotaFiscalDeFornecedorDTO> ListaIntegracoesDeNotaFiscalDeFornecedor(string sessionId
            , int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only listing of the integrations recorded for one invoice.
                var notas = new IntegracaoDeNotaFiscalDeFornecedorReader().ListaIntegracoesDaNota(idNota);

                return notas;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaNotaFiscalDeCompra(string sessionId, NotaFiscalDeCompraDTO notaDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // NotaFiscalDeCompraService shares this repository, so whatever it queues commits
                // or rolls back with the audit entry written here.
                var service = new NotaFiscalDeCompraService(repositorio);

                var identificador = service.SalvaNota(notaDTO);

                // The label comes from the DTO's incoming Id, where 0 means a new invoice, while
                // the audited id comes from the returned identificador.
                var historico = notaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", historico, identificador.Id);
                WorkingUnit.CommitTransaction();

                return identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<NotaFiscalDeCompraDTO> ListaNotasFiscaisDeCompraIdentificadas(string sessionId
            , IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only: the ids are passed to the reader as given.
                var notas = new NotaFiscalDeCompraReader().ListaNotas(idsNotas);

                return notas;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public NotaFiscalDeCompraDTO ConsultaNotaFiscalDeCompra(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var nota = new NotaFiscalDeCompraReader().ConsultaNota(id);

                return nota;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public NotaFiscalDeCompraDTO ConsultaNotaFiscalDeCompraPelaChaveOuNumero(string sessionId, string chaveDeAcesso, int idFornecedor
            , int numeroDaNota, string serieDaNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                
                // The access key and the supplier, number and series are all passed to one reader
                // overload, which decides how to use them.
                var nota = new NotaFiscalDeCompraReader().ConsultaNota(chaveDeAcesso, idFornecedor, numeroDaNota, serieDaNota);

                return nota;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Waives accounts-payable posting for each invoice. If any invoice refuses, the method
        /// throws before saving anything.
        /// </summary>
        public void DispensaLancamentoDeNotasFiscaisDeCompraEmContasAPagar(string sessionId
            , IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var notas = repositorio.NotasFiscaisDeCompra.ListaNotas(idsNotas);
                // These ids are compared as given, without the Distinct used when posting.
                // idsNotas is enumerated here and again for the audit entry.
                if (notas.Count != idsNotas.Count()) throw new Exception("Nota(s) não encontrada(s)!");
                repositorio.Associa(notas);
                
                var mensagensDeErro = new StringBuilder();
                var integracoes = new List<Domain.Compras.IntegracaoDeNotaFiscalDeFornecedorBO>();

                foreach (var nota in notas)
                {
                    // Each invoice is tried on its own, so one refusal does not stop the others
                    // from being checked, and every message is collected.
                    try
                    {
                        var integracao = nota.DispensaLancamentoEmContasAPagar();
                        integracoes.Add(integracao);
                    }
                    catch (Exception exc)
                    {
                        mensagensDeErro.AppendLine(exc.Message);
                    }
                }

                // Two refusing invoices with messages A and B give one exception whose message
                // holds A and B on separate lines. The integrations built for the other invoices
                // are never saved.
                if (mensagensDeErro.Length > 0) throw new Exception(mensagensDeErro.ToString());

                repositorio.IntegracoesDeNotasFiscaisDeFornecedores.SalvaIntegracoes(integracoes);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE FORNECEDORES", "DISPENSA DE ENVIO PARA CONTAS A PAGAR", idsNotas);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public NotasFiscaisDeEntradaFactTable ListaTabelaFatoDeNotasFiscaisDeEntrada(string sessionId, BasicPeriodoDTO periodo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only: the fact table is built entirely by the reader for the given period.
                return new NotasFiscaisDeEntradaFactTableReader().Lista(periodo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ItensDeOrdensDeCompraDTO ListaItensDeOrdemDeCompra(string sessionId, bool filtraDataInicial, DateTime dataInicial
            , bool filtraDataFinal, DateTime dataFinal, bool comSaldo, bool semSaldo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Each date filter applies only when its flag is true, and comSaldo and semSaldo
                // are passed on unchanged.
                return new ItensDeOrdensDeCompraReader().ListaItens(filtraDataInicial, dataInicial, filtraDataFinal
                    , dataFinal, comSaldo, semSaldo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<ItemDeNotaFiscalDeFornecedorProxy> ListaItensDeNotasFiscaisDeFornecedores(string sessionId
            , DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                return new ItensDeNotasFiscaisDeFornecedoresReader().ListaItens(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<CompraFrotasDTO> ListaComprasFrotas(string sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only listing of fleet purchases between the two dates.
                return new ComprasDORNEVOReader().ListaCompras(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public OrdensDeServicosFrotasDTO ListaOrdensDeServicosFrotasIdentificadas(string sessionId, List<int> idsOrdens)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only: the ordens object returned is the reader's result for the given ids.
                var ordens = new OrdensDeServicosFrotasReader().ListaOrdens(idsOrdens);

                return ordens;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<GenericoVO> ListaClientesRelacionadosAOrdensDeServicosFrotas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only listing of clients linked to fleet service orders.
                return new OrdensDeServicosFrotasReader().ListaClientesRelacionadosAOrdensDeServicosDORNEVO();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public OrdemDeServicoFrotasDTO ConsultaOrdemDeServicoFrotas(string sessionId, int idOrdemDeServico)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only lookup of one fleet service order by id.
                var ordem = new OrdemDeServicoFrotasReader().ConsultaOrdem(idOrdemDeServico);
                
                return ordem;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds a preview without a transaction and saves nothing. An unknown id fails with
        /// "Ordem não encontrada!".
        /// </summary>
        public EncerramentoDeOrdemDeServicoFrotasSemCustosDTO GeraEncerramentoDeOrdemDeServicoFrotasSemCustos(string sessionId, int idOrdemDeServico)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();
                var ordem = repositorio.OrdensDeServicosFrotas.ConsultaOrdem(idOrdemDeServico);
                if (ordem == null) throw new Exception("Ordem não encontrada!");
                ordem.Repositorio = repositorio;

                var faturaveisDaOrdem = new FaturavelReader().ListaFaturaveis(ordem);

                var encerramento = new EncerramentoDeOrdemDeServicoFrotasSemCustosDTO
                {
                    IdOrdem = idOrdemDeServico,
                    Faturaveis = new List<EncerramentoDeOrdemDeServicoFrotasSemCustosDTO.Faturavel>()
                };

                // Each billable keeps its invoice number, status and values, with ValorMateriais
                // copied into ValorPecas. A billable-free order yields an empty list rather than
                // null.
                foreach (var faturavel in faturaveisDaOrdem)
                {
                    var fat = new EncerramentoDeOrdemDeServicoFrotasSemCustosDTO.Faturavel
                    {
                        NumeroDaNotaFiscal = faturavel.NumeroDaNotaFiscal
                        ,Situacao = faturavel.Situacao
                        ,ValorPecas = faturavel.ValorMateriais
                        ,ValorServicos = faturavel.ValorServicos
                        ,ValorTotal = faturavel.ValorTotal
                    };

                    encerramento.Faturaveis.Add(fat);
                }

                return encerramento;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Marks a fleet service order as billed without costs. The domain method returns an
        /// integration event and an authorization file, both saved here. Each related billable not
        /// yet on an invoice item is cancelled, with the justification as its note.
        /// </summary>
        public void AtribuiSituacaoFaturadaSemCustosAOrdemDeServicoFrotas(string sessionId
            , EncerramentoDeOrdemDeServicoFrotasSemCustosDTO encerramento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                
                var session = SessionController.GetSession(sessionId);
                // The acting user's id comes from the session, not from the DTO.
                var idUsuario = session.Usuario.Id;

                var ordem = repositorio.OrdensDeServicosFrotas.ConsultaOrdem(encerramento.IdOrdem);
                if (ordem == null) throw new Exception("Ordem de serviço não encontrada!");
                ordem.Repositorio = repositorio;

                var resultadoDoProcesso = ordem.AtribuiSituacaoFaturadaSemCustos(idUsuario, encerramento);

                repositorio.OrdensDeServicosFrotas.SalvaOrdem(ordem);

                repositorio.EventosDeIntegracaoFrotas.SalvaEvento(resultadoDoProcesso.Evento);
                repositorio.Arquivos.Salva(resultadoDoProcesso.ArquivoDeAutorizacao);

                // Billables that already have an IdItemDeNotaFiscal are left as they are. Of three
                // billables where one has an item id, two are cancelled.
                var faturaveis = repositorio.Faturaveis.ListaFaturaveisRelacionadosAOrdemDeServicoFrotas(ordem)
                    .Where(f => !f.IdItemDeNotaFiscal.HasValue).ToList();
                
                foreach (var faturavel in faturaveis)
                {
                    faturavel.Repositorio = repositorio;
                    faturavel.Situacao = "Cancelado";
                    faturavel.Observacoes = encerramento.Justificativa;
                }

                repositorio.Faturaveis.Salva(faturaveis);
                repositorio.SubmitChanges();

                // The ids are read after SubmitChanges and go into the FILA DE FATURAMENTO audit
                // entry.
                var idsFaturaveis = faturaveis.Select(f => f.Id).ToArray();
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO FROTAS", "ALTERAÇÃO DE SITUAÇÃO"
                    , ordem.Id, "Situação <Sem Custo>\nJustificativa: " + encerramento.Justificativa);

                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "CANCELAMENTO", idsFaturaveis);
                
                WorkingUnit.CommitTransaction();

                // The event goes to the integration service only after the commit, so the service
                // never receives an event for data that was rolled back.
                IntegracaoOSFrotasService.IncluiEvento(resultadoDoProcesso.Evento);
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Applies one pair of parts and services discount percentages to each listed fleet order.
        /// The same pair goes to the purchase orders with origin "Ordem de Serviço DORNEVO" tied to
        /// those ids, and all changes are stored by one SubmitChanges.
        /// </summary>
        public void AlteraPercentagensDeDescontoDeOrdensDeServicoFrotas(string sessionId
            , PercentagensDeDescontoDeOrdensDeServicoFrotasDTO percentagens)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var ordens = repositorio.OrdensDeServicosFrotas.ListaOrdensIdentificadas(percentagens.IdsOrdens);
                // Every requested id must load: for ids [1, 2, 3] with only two found, the method
                // throws before any change is made.
                if (ordens.Count != percentagens.IdsOrdens.Count) throw new Exception("Uma ou mais ordens não foram encontradas!");

                foreach (var ordem in ordens)
                {
                    ordem.Repositorio = repositorio;
                    ordem.AtualizaPercentagensDeDesconto(percentagens.PercentagemPecas, percentagens.PercentagemServicos);
                    repositorio.OrdensDeServicosFrotas.SalvaOrdem(ordem);
                }

                // There may be no linked purchase orders. Then this loop does nothing and the
                // purchase-order audit entry below is skipped.
                var ordensDeCompras = repositorio.OrdensDeCompras.ListaOrdens("Ordem de Serviço DORNEVO", percentagens.IdsOrdens);
                foreach (var ordem in ordensDeCompras)
                {
                    ordem.Repositorio = repositorio;
                    ordem.AtualizaPercentagensDeDescontoDORNEVO(percentagens.PercentagemPecas, percentagens.PercentagemServicos);
                    repositorio.OrdensDeCompras.Salva(ordem);
                }

                repositorio.SubmitChanges();

                // Percentages of 10 and 5 log "Desconto peças: 10%, desconto serviços: 5%" against
                // every requested order id.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO FROTAS", "ALTERAÇÃO", percentagens.IdsOrdens
                    , string.Format("Desconto peças: {0}%, desconto serviços: {1}%", percentagens.PercentagemPecas, percentagens.PercentagemServicos));

                if (ordensDeCompras.Any())
                {
                    var idsOrdens = ordensDeCompras.Select(o => o.Id).ToList();

                    new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "ALTERAÇÃO", idsOrdens
                        , string.Format("Desconto peças: {0}%, desconto serviços: {1}%", percentagens.PercentagemPecas, percentagens.PercentagemServicos));
                }

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ClassificacoesDeProdutosAdquiridosDTO ConsultaClassificacoesDeProdutosAdquiridos(string sessionId
            , FiltroDeClassificacoesDeProdutosAdquiridosDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only: the filter goes straight to the reader.
                return new ClassificacoesDeProdutosAdquiridosReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<EmpenhoDTO> ListaEmpenhosVigentes(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only listing for one company.
                return new EmpenhoReader().ListaEmpenhosVigentes(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ConhecimentoDeTransporteDTO ConsultaConhecimentoDeTransporte(string sessionId, int idConhecimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Opens and commits a transaction around a single read and writes no audit entry;
                // the lookup by origin below does the same.
                WorkingUnit.StartTransaction();

                var dto = new ConhecimentoDeTransporteReader().ConsultaConhecimento(idConhecimento);

                WorkingUnit.CommitTransaction();
                return dto;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ConhecimentoDeTransporteDTO ConsultaConhecimentoDeTransporteDaOrigem(string sessionId, string origem, int idOrigem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                var dto = new ConhecimentoDeTransporteReader().ConsultaConhecimento(origem, idOrigem);

                WorkingUnit.CommitTransaction();
                return dto;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a freight bill together with its accounting entry and returns the deleted bill's
        /// Identificador. A bill with DataDeFechamento set is refused.
        /// </summary>
        public IdentificadorDTO ExcluiConhecimentoDeTransporte(string sessionId, int idConhecimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                
                var repositorio = new Repositorio();

                var conhecimento = repositorio.ConhecimentosDeTransporte.ConsultaConhecimento(idConhecimento);
                if (conhecimento == null) throw new Exception("Conhecimento de transporte não encontrado!");
                conhecimento.Repositorio = repositorio;

                if (conhecimento.DataDeFechamento != null) throw new Exception("Operação não permitida para fretes com pagamento autorizado!");

                // The accounting origin is derived from the bill's Origem. The entry for that
                // origin and bill id is validated against its reference date and the session user
                // before anything is deleted.
                var origemContabil = Constants.Constants.OrigensDeFretes.OrigemDeLancamentoContabil(conhecimento.Origem);
                var lancamentoContabil = repositorio.LancamentosContabeis.Consulta(origemContabil, conhecimento.Id);
                new LancamentoContabilValidator(repositorio).Valida(lancamentoContabil.DataReferencia
                    , SessionController.GetSession(sessionId).Usuario, false);

                // The entry is deleted by its own id and the bill by its id, and both reach
                // storage in one SubmitChanges.
                repositorio.LancamentosContabeis.Exclui(lancamentoContabil.Id);
                repositorio.ConhecimentosDeTransporte.ExcluiConhecimento(idConhecimento);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CONHECIMENTOS DE TRANSPORTE", "EXCLUSÃO", conhecimento.Id);

                WorkingUnit.CommitTransaction();
                // Identificador comes from the entity loaded before the delete, so it is still
                // available after the row is gone.
                return conhecimento.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
