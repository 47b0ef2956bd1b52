/*
 * Exposes the service-invoice (RPS/NFS-e) operations as session-checked entry points. Each public
 * method validates the session, opens a working unit with WorkingUnit.Init and closes it with
 * WorkingUnit.FinalizeWork in a finally block. Read-only methods hand off to a reader, DAO or
 * repository. Writing methods also start a transaction, work through a Repositorio whose business
 * objects get that repository attached, call SubmitChanges, log the change through
 * TransacaoRealizadaService and commit, rolling back and rethrowing on any exception. The RPS flow
 * runs from IncluiRPSs, which numbers notes from the per-company, per-series control record and
 * marks linked faturáveis as invoiced, to RegistraEnvioDeLoteDeRPS and AtualizaLoteDeRPS, which
 * attach notes to a batch and, when it qualifies, post accounting entries and generate invoices.
 */
using BusinessObjects.exportador;
using BusinessObjects.service;
using Constants.VO;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Servicos;
using Domain.Vendas;
using Domain.entity;
using Domain.interfaces;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace VeldeVik.services
{
    /// <summary>
    /// The class holds no fields, so every call builds its own Repositorio, readers and DAOs inside
    /// the working unit opened for that session.
    /// </summary>
    public class ServicosService : IServicosService
    {
        /// <summary>
        /// The session is validated before the try, so an invalid session throws before Init runs
        /// and FinalizeWork is never reached; every public method below follows the same layout.
        /// </summary>
        public List<ResumoDeNotasFiscaisDeServicosDTO> ListaResumoDeNotasFiscaisDeServicos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ResumoDeNotasFiscaisDeServicosReader();
                return reader.ListaResumos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// idsNotas goes through ToList inside the try, so a null array throws
        /// ArgumentNullException there and FinalizeWork still runs.
        /// </summary>
        public List<NotaFiscalDeServicosDTO> ListaNotasIdentificadas(string sessionId, int[] idsNotas)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotaFiscalDeServicosReader();

                return reader.ListaNotasIdentificadas(idsNotas.ToList());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Carries the notes created by IncluiRPSs so they can be handed by ref to
        /// ListaIdsFaturaveis. The struct only holds the list reference, so the list itself is
        /// shared either way.
        /// </summary>
        private struct NotasIncluidas
        {
            public List<NotaFiscalDeServicosBO> notas;
        }

        /// <summary>
        /// Creates one service note per DTO in a single transaction and numbers each RPS from the
        /// control record of the first DTO's company and series. It then marks every faturável
        /// referenced by the new items as invoiced. Any failure rolls back all notes and the
        /// control update, including a missing agricultural year or an already-invoiced faturável.
        /// </summary>
        public void IncluiRPSs(string sessionId, IEnumerable<NotaFiscalDeServicosDTO> notasDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                NotasIncluidas data;

                var repo = new Repositorio();

                // A null or empty input is rejected before anything is read, which also guarantees
                // that First below has an element.
                if (notasDTO == null || !notasDTO.Any()) throw new Exception("Nenhum RPS a processar!");

                var notaDTO = notasDTO.First();

                // The control record is looked up once, with the first DTO's company and series,
                // and all notes in the call share its counters. When none exists, a fresh one
                // starting at zero is built and saved by the Salva after the loop.
                var controle = repo.ControlesNotasFiscais.Consulta(notaDTO.IdEmpresa, "Serviços", notaDTO.Serie) 
                    ?? new ControleNotasFiscaisBO() { IdEmpresa = notaDTO.IdEmpresa, Serie = notaDTO.Serie, TipoDeNota = "Serviços", NumeroDaUltimaNota = 0, NumeroDoUltimoRPS  = 0 };

                controle.Repositorio = repo;

                data.notas = new List<NotaFiscalDeServicosBO>();
                // Last note number handed out in this call for the Gif platform; zero means the
                // stored maximum has not been read yet.
                var ultimonumero = 0;
                   
                foreach (var notaDTOi in notasDTO)
                {
                    var nota = new NotaFiscalDeServicosBO() { Repositorio = repo };
                    nota.Atualiza(notaDTOi);
                    data.notas.Add(nota);

                    // Each RPS takes the next counter value. With NumeroDoUltimoRPS at 57 and
                    // three DTOs, the notes get 58, 59 and 60, and the control record is saved
                    // with 60.
                    controle.NumeroDoUltimoRPS += 1;
                    nota.NumeroDoRPS = controle.NumeroDoUltimoRPS;

                    // The agricultural year is resolved from the issue date. If no year matches,
                    // the whole call fails with the four-digit year of that date in the message.
                    var ano = repo.AnosAgricolas.ConsultaAno(notaDTOi.DataDeEmissao);
                    if (ano == null) throw new Exception($"Ano {notaDTOi.DataDeEmissao.Year:0000} não encontrado!");
                    nota.IdAnoAgricola = ano.Id;

                    // Only for Gif companies, a note arriving with number 0 gets a number here.
                    // Only those notes get an access key generated, because that call sits inside
                    // the same braces as the numbering.
                    if (nota.Empresa.PlataformaNFSe != null && nota.Empresa.PlataformaNFSe == PlataformaNFSeVO.Gif)
                        if(nota.NumeroDaNota == 0)
                        {
                            //usado pra garantir compartilhamento de numero da nota dentro os lotes
                            ultimonumero = ultimonumero == 0 ? repo.NotasFiscaisDeServicos.ConsultaUltimoNumeroDeNota(nota.IdEmpresa, nota.Serie) : ultimonumero;
                            // The stored maximum is read once and then incremented locally, so
                            // several unnumbered notes in one call get distinct numbers. If the
                            // last saved number is 120, three such notes become 121, 122 and 123.
                            nota.NumeroDaNota = ++ultimonumero;
                        nota.GeraChaveDeAcessoPlataformaGif();
                        }


                    // Notes are only queued here; they are written at the SubmitChanges after the
                    // loop, together with the control record.
                    repo.NotasFiscaisDeServicos.Salva(nota);
                }

                repo.ControlesNotasFiscais.Salva(controle);
                // The notes and their items are submitted before the faturável step, which reads
                // item.Id and stores it in the faturáveis.
                repo.SubmitChanges();
                // Collects the faturável ids referenced by the items of the new notes; items
                // without one contribute nothing.
                var listaIdsFaturaveis = ListaIdsFaturaveis(ref data);

                if (listaIdsFaturaveis.Any())
                {
                    // Keyed by Id so each item finds its faturável directly. Ids the repository
                    // does not return are skipped by the ContainsKey check in the loop.
                    var dictFaturas = repo.Faturaveis.Lista(listaIdsFaturaveis).ToDictionary(f => f.Id);
                    repo.Associa(dictFaturas.Values.ToList());

                    foreach (var nota in data.notas)
                    {
                        foreach (var item in nota.Itens)
                        {
                            if (!item.IdFaturavel.HasValue) continue;
                            if (!dictFaturas.ContainsKey(item.IdFaturavel.Value)) continue;

                            var itemFaturavel = dictFaturas[item.IdFaturavel.Value];
                            // A faturável already linked to a different item aborts the whole
                            // inclusion. One already linked to this same item is accepted and
                            // rewritten with the same values.
                            if (itemFaturavel.IdItemDeNotaFiscal.HasValue && itemFaturavel.IdItemDeNotaFiscal != item.Id)
                                throw new Exception(item.Descricao + " já foi faturado(a)!");
                            itemFaturavel.IdItemDeNotaFiscal = item.Id;
                            itemFaturavel.Situacao = "Faturado";
                        }
                    }
                    repo.Faturaveis.Salva(dictFaturas.Values);
                }
                // The second submit persists the faturável changes; the audit entry then lists the
                // Ids of every note created in this call.
                repo.SubmitChanges();
                
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "INCLUSÃO", data.notas.Select(n => n.Id).ToArray());
                
                WorkingUnit.CommitTransaction();
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Logs an e-mail sending entry for each note of each client, with that client's
        /// recipients. For clients flagged AtualizarCadastro, it also replaces the stored e-mail
        /// with those recipients.
        /// </summary>
        public void RegistraEnvioDeNFesPorEmail(string sessionId, EnvioDeNotasFiscaisDeServicosPorEmailDTO envio)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                foreach (var cliente in envio.Clientes)
                {
                    foreach (var nota in cliente.Notas)
                    {
                        new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "ENVIO POR E-MAIL", nota.IdNota, cliente.Destinatarios);
                    }
                }

                var enviosDTO = envio.Clientes.Where(c => c.AtualizarCadastro).Select(c => new AtualizacaoDeEmailDTO() { Id = c.IdCliente, Email = c.Destinatarios});
                var updates = enviosDTO.ToList();
                var listaClientesBO = new List<ClienteFornecedorBO>();
                foreach(var a in updates)
                {
                    var cliente = repo.ClientesFornecedores.Consulta(a.Id);
                    // A client id with no stored record is skipped instead of failing the call.
                    if (cliente == null) continue;
                    cliente.Repositorio = cliente.Repositorio ?? repo;
                    cliente.Email = a.Email.Truncate(255);
                    listaClientesBO.Add(cliente);
                }
                repo.ClientesFornecedores.Salva(listaClientesBO);
                repo.SubmitChanges();

                // Built from the request rather than from the clients actually found, so ids
                // skipped above still appear in the audit entry.
                var idsClientesAtualizados = envio.Clientes.Where(c => c.AtualizarCadastro).Select(c => c.IdCliente);
                if(idsClientesAtualizados.Any()) new TransacaoRealizadaService().Salva(sessionId, "CLIENTES E FORNECEDORES", "ALTERAÇÃO", idsClientesAtualizados, $"Atualizou email");

                WorkingUnit.CommitTransaction();

                // The cached client list for this database is cleared only after the commit
                // succeeds. If an exception occurs earlier, the rollback path leaves the cache
                // untouched.
                if (idsClientesAtualizados.Any()) CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ClientesFornecedores = null;
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Sets the same reference date on every listed note, and a null date clears it. All ids
        /// must resolve or nothing is changed.
        /// </summary>
        public void AlteraDataDeReferenciaDeNotaFiscalDeServicos(string sessionId, IEnumerable<int> idsNotas, DateTime? dataDeReferencia)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                var notas = repo.NotasFiscaisDeServicos.ListaNotas(idsNotas);

                // The count comparison makes one unknown id fail the whole batch before any note
                // is modified.
                if (notas.Count != idsNotas.Count()) throw new Exception("Nota(s) não encontrada(s)!");

                // The loaded notes go through repo.Associa before being changed, the same step the
                // other edit flows take before modifying loaded objects.
                repo.Associa(notas);

                foreach (var nota in notas)
                {
                    nota.DataDeReferencia = dataDeReferencia;
                    repo.NotasFiscaisDeServicos.Salva(nota);
                }

                repo.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "ALTERAÇÃO DE DATA REFERÊNCIA", idsNotas.ToArray());
                WorkingUnit.CommitTransaction();
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public EnvioDeNotasFiscaisDeServicosPorEmailDTO ListaNotasFiscaisParaEnvioPorEmail(string sessionId, IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new EnvioDeNotasFiscaisDeServicosPorEmailReader();
                return reader.ListaNotas(idsNotas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Posts revenue entries, and optionally tax entries, and generates one invoice for every
        /// listed note, all in one transaction.
        /// </summary>
        public void FaturaNotaFiscalDeServicos(string sessionId, IEnumerable<int> idsNotasFiscais)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                var notas = repo.NotasFiscaisDeServicos.ListaNotas(idsNotasFiscais);

                // Fewer notes than ids fails the call. With an empty id list nothing fails here,
                // but notes.First below throws and the transaction is rolled back.
                if (notas.Count < idsNotasFiscais.Count()) throw new Exception("Uma ou mais notas não foram encontradas!");

                repo.Associa(notas);
                // The tax pool is built once, from the first note's company.
                repo.Impostos.CriaPool(notas.First().IdEmpresa);
                // Tax entries are posted only when the CONTABILIZAR_IMPOSTOS_NFSE parameter is
                // true and the note's taxes due are above zero; a note with zero tax gets only its
                // revenue entries.
                var lancarImpostos = repo.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_IMPOSTOS_NFSE");

                var faturas = new List<FaturaBO>();
                foreach (var nota in notas)
                {
                    repo.LancamentosContabeis.Salva(nota.ContabilizaReceita());
                    if (lancarImpostos && nota.ValorImpostosDevidos > 0) //adicionado o if pois tem empresas que desejam lançar os impostos a receber e a pagar mesmo com valor zerado
                        repo.LancamentosContabeis.Salva(nota.ContabilizaImpostos());
                    var fatura = nota.GeraFatura();
                    faturas.Add(fatura);
                    // Invoices are also kept in a list so their Ids can be logged as FATURAS
                    // inclusions after the submit.
                    repo.Faturas.SalvaFatura(fatura);
                }

                repo.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "ATUALIZAÇÃO", idsNotasFiscais);
                new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "INCLUSÃO", faturas.Select(f => f.Id));
                WorkingUnit.CommitTransaction();
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Records that a batch of RPS was sent. It stores the batch number in the company's
        /// control record, creates or updates the batch, and points every listed note at it.
        /// </summary>
        public void RegistraEnvioDeLoteDeRPS(string sessionId, LoteDeRPSDTO loteDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();


                var repo = new Repositorio();

                var empresa = repo.Empresas.ConsultaEmpresa(loteDTO.IdEmpresa);
                if(empresa == null) throw new Exception("Empresa não cadastrada!");
                empresa.Repositorio = empresa.Repositorio ?? repo;
                var serieParaConsulta = empresa.PlataformaNFSe == PlataformaNFSeVO.Gif ? loteDTO.Notas.First().Serie : empresa.SerieNFServicos;//somente GIF transmite um lote inteiro com séries diferentes
                // Unlike IncluiRPSs, which creates a missing control record, this flow requires
                // one to exist and aborts the transmission otherwise.
                var controle = repo.ControlesNotasFiscais.Consulta(empresa.Id, "Serviços", serieParaConsulta);
                if (controle == null) throw new Exception("Falha ao recuperar o controle de notas fiscais da empresa!");
                controle.Repositorio = repo;

                // The batch number from the request overwrites the stored last-batch number as
                // given, without comparing it to the previous value.
                controle.NumeroDoUltimoLoteDeRPS = loteDTO.NumeroDoLote;
                repo.ControlesNotasFiscais.Salva(controle);


                // Id 0 means a new batch; any other Id must match a stored batch.
                var lote = loteDTO.Id == 0 ? new LoteDeRPSBO() : repo.LotesDeRPS.ConsultaLote(loteDTO.Id);
                if (lote == null) throw new Exception("Lote não encontrado!");
                lote.Repositorio = repo;

                lote.Atualiza(loteDTO);
                repo.LotesDeRPS.SalvaLote(lote);
                // The batch is submitted before the notes are touched, so the lote.Id copied into
                // each note below comes from the saved batch.
                repo.SubmitChanges();
                
                var idsNotas = loteDTO.Notas.Select(n => n.Id).ToList();
                var notas = repo.NotasFiscaisDeServicos.ListaNotas(idsNotas).ToDictionary(n => n.Id);
                // Every note in the request must exist. Any mismatch aborts the whole
                // transmission, including the control and batch changes already submitted in this
                // transaction.
                if (notas.Count != loteDTO.Notas.Count) throw new Exception("Nota(s) não encontrada(s)!");
                repo.Associa(notas.Values);

                foreach (var notaDTO in loteDTO.Notas)
                {
                    if(!notas.ContainsKey(notaDTO.Id)) throw new Exception($"RPS {notaDTO.NumeroDoRPS} não encontrada!");
                    var nota = notas[notaDTO.Id];
                    nota.IdLoteDeRPS = lote.Id;

                    repo.NotasFiscaisDeServicos.Salva(nota);
                }
                repo.SubmitChanges();

                // This audit entry is keyed by the batch number, not by note ids.
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "TRANSMISSÃO", lote.NumeroDoLote);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<LoteDeRPSDTO> ListaLotesDeRPSDoPeriodo(string sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new LoteDeRPSReader();
                return reader.ListaLotes(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public LoteDeRPSDTO ConsultaLoteDeRPS(string sessionId, int idLote)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new LoteDeRPSReader();
                return reader.ConsultaLote(idLote);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Applies a batch status update and copies DTO data into its notes. When the batch
        /// qualifies, it posts accounting entries and invoices, then returns the batch re-read
        /// through LoteDeRPSReader.
        /// </summary>
        public LoteDeRPSDTO AtualizaLoteDeRPS(string sessionId, LoteDeRPSDTO loteDTO)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var empresa = repo.Empresas.ConsultaEmpresa(loteDTO.IdEmpresa);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                empresa.Repositorio = empresa.Repositorio ?? repo;

                var lote = loteDTO.Id == 0 ? new LoteDeRPSBO() : repo.LotesDeRPS.ConsultaLote(loteDTO.Id);
                if (lote == null) throw new Exception("Lote não encontrado!");
                lote.Repositorio = repo;

                lote.Atualiza(loteDTO);
                repo.LotesDeRPS.SalvaLote(lote);
                repo.SubmitChanges();

                // For Gif companies, only notes that already carry a verification code are
                // processed; for other companies every note in the request is. Notes left out are
                // skipped in the loop below through the ContainsKey check.
                var idsNotas = empresa.PlataformaNFSe == PlataformaNFSeVO.Gif ? loteDTO.Notas.Where(n => !string.IsNullOrWhiteSpace(n.CodigoDeVerificacao)).Select(n => n.Id).ToList() :
                                                                                loteDTO.Notas.Select(n => n.Id).ToList();
                var notas = repo.NotasFiscaisDeServicos.ListaNotas(idsNotas).ToDictionary(n => n.Id);
                if (notas.Count != idsNotas.Count) throw new Exception("Nota(s) não encontrada(s)!");
                repo.Associa(notas.Values);

                foreach (var notaDTO in loteDTO.Notas)
                {
                    if (!notas.ContainsKey(notaDTO.Id)) continue;
                    var nota = notas[notaDTO.Id];
                    nota.IdLoteDeRPS = lote.Id;
                    nota.Atualiza(notaDTO);
                    repo.NotasFiscaisDeServicos.Salva(nota);
                }
                repo.SubmitChanges();

                var lancarImpostos = repo.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_IMPOSTOS_NFSE");
                var lancamentos = new List<LancamentoContabilBO>();
                var faturas = new List<FaturaBO>();
                // Entries and invoices are produced when the batch situation is 4, or whenever the
                // company is on Gif. Here only notes with a due date generate an invoice, unlike
                // FaturaNotaFiscalDeServicos, which invoices every note.
                if (lote.Situacao == 4 || empresa.PlataformaNFSe == PlataformaNFSeVO.Gif)
                {
                    foreach (var nota in notas.Values)
                    {
                        lancamentos.Add(nota.ContabilizaReceita());
                        if (nota.ValorImpostosDevidos > 0 && lancarImpostos) //adicionado o if pois tem empresas que desejam lançar os impostos a receber e a pagar mesmo com valor zerado;
                            lancamentos.Add(nota.ContabilizaImpostos());
                        if(nota.DataDeVencimento.HasValue) faturas.Add(nota.GeraFatura());
                    }

                    repo.LancamentosContabeis.Salva(lancamentos);
                    repo.Faturas.SalvaFaturas(faturas);
                    repo.SubmitChanges();
                }
                
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "ATUALIZAÇÃO", lote.NumeroDoLote);
                // Lancamentos and faturas stay empty when the batch did not qualify, so these
                // audit entries are written only when something was created.
                if(lancamentos.Any()) new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentos.Select(l => l.Id));
                if(faturas.Any()) new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "INCLUSÃO", faturas.Select(l => l.Id));

                loteDTO = new LoteDeRPSReader().ConsultaLote(lote.Id); //faz algum join pra refletir corretamente a data de faturamento e valor de impostos nas notas de serviço;
                WorkingUnit.CommitTransaction();
                return loteDTO;
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// A null client lists services to invoice for all clients; otherwise only that client's
        /// services are listed.
        /// </summary>
        public List<ServicoAFaturarDTO> ListaServicosAFaturar(string sessionId, int? idCliente)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new ServicoAFaturarReader();
                return idCliente == null ? reader.Lista() : reader.Lista(idCliente.Value);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #region Servico

        public List<Domain.entity.Servico> ListaServicos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ServicoDAO().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Domain.entity.Servico ConsultaServico(string sessionId, int idServico)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                return new ServicoDAO().Consulta(idServico);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Domain.entity.Servico SalvaServico(string sessionId, Domain.entity.Servico servico)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The operation code is taken from the Id before saving: Id 0 logs INCLUSÃO,
                // anything else logs ALTERAÇÃO.
                var codigoTransacao = servico.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                servico = new ServicoDAO().Salva(servico);
                // The saved service is re-read by its Id, and that copy is what gets logged and
                // returned.
                servico = new ServicoDAO().Consulta(servico.Id);

                new TransacaoRealizadaService().Salva(sessionId, "SERVIÇOS", codigoTransacao, servico.Id);

                WorkingUnit.CommitTransaction();
                return servico;
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiServico(string sessionId, Domain.entity.Servico servico)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                DataAccess.DAO.DAO<Domain.entity.Servico>.Delete(servico);

                new TransacaoRealizadaService().Salva(sessionId, "SERVIÇOS", "EXCLUSÃO", servico.Id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                // A delete blocked by the ITEMDENOTAFISCALDESERVICOS_FK02 constraint, found by
                // upper-casing the message, is replaced by a message suggesting the service be
                // made inactive. Every other error is rethrown unchanged after the rollback.
                if (ex.Message.ToUpper().Contains("ITEMDENOTAFISCALDESERVICOS_FK02"))
                    throw new Exception("Serviço já foi utilizado em notas fiscais. Não é possível excluí-lo, mas você pode deixá-lo inativo!");
                else
                    throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region DescricaoParaNotaDeDebito

        public List<DescricaoParaNotaDeDebito> ListaDescricoesParaNotasDeDebito(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new DescricaoParaNotaDeDebitoDAO().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public DescricaoParaNotaDeDebito ConsultaDescricaoParaNotaDeDebito(string sessionId, int idDescricao)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                return new DescricaoParaNotaDeDebitoDAO().Consulta(idDescricao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public DescricaoParaNotaDeDebito SalvaDescricaoParaNotaDeDebito(string sessionId, DescricaoParaNotaDeDebito descricao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Uses the same Id-based choice of INCLUSÃO or ALTERAÇÃO as SalvaServico. The
                // object returned is the one the DAO's Salva gives back, not a re-read copy.
                var codigoTransacao = descricao.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                var descAux = new DescricaoParaNotaDeDebitoDAO().Salva(descricao);

                new TransacaoRealizadaService().Salva(sessionId, "DESCRICOES PARA NOTAS DE DÉBITO", codigoTransacao, descricao.Id);

                WorkingUnit.CommitTransaction();
                return descAux;
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiDescricaoParaNotaDeDebito(string sessionId, DescricaoParaNotaDeDebito descricao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                DataAccess.DAO.DAO<DescricaoParaNotaDeDebito>.Delete(descricao);

                new TransacaoRealizadaService().Salva(sessionId, "DESCRICOES PARA NOTAS DE DÉBITO", "EXCLUSÃO", descricao.Id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion


        /// <summary>
        /// This and the contract queries below only open a working unit, with no transaction, and
        /// delegate to ContratoDeServicosRepository.
        /// </summary>
        public List<ContratoDeServicosProxy> ListaContratosAtivos(String sessionId)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var repo = new ContratoDeServicosRepository();
                return repo.ListaContratosAtivosProxy();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<FaturamentoPorContratoDTO> ListaFaturamentoPorContrato(String sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var repo = new ContratoDeServicosRepository();
                return repo.ListaFaturamentoPorContrato(dataInicial,dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<ContratoDeServicosDTO.ItemDTO> ListaItensDeContratosComRemuneracaoVariavel(String sessionId, int idCliente)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var repo = new ContratoDeServicosRepository();
                return repo.ListaItensComRemuneracaoVariavel(idCliente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<String> ListaIndicesDeReajustesDeContratos(String sessionId)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var repo = new ContratoDeServicosRepository();
                return repo.ListaIndicesDeReajustesDeContratos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<string> ListaSituacoesDeProjetos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                var repo = new ContratoDeServicosRepository();
                return repo.ListaSituacoesDeProjetos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ExportacaoDeNotasFiscaisDeServicos ExportaNotasFiscaisDeServicos(string sessionId, ExportacaoDeNotasFiscaisDeServicos exportacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The system name is trimmed and upper-cased before the comparison, so differences
                // in case or surrounding spaces still match the one supported name. Any other name
                // aborts before the exporter runs.
                var sistema = exportacao.SistemaDeContabilidade.Trim().ToUpper();

                if (sistema != "CORDILHEIRA")
                    throw new Exception("Atualmente não há suporte a exportação de notas fiscais de serviços para o sistema " + sistema + 
                                        ". O suporte existente cobre apenas os lançamentos contábeis!");

                // The exporter fills the export object, which is then saved and returned exactly
                // as Save gives it back.
                exportacao = new ExportadorDeNotasFiscaisDeServicosCordilheira().Exporta(exportacao);
                exportacao = DAO<ExportacaoDeNotasFiscaisDeServicos>.Save(exportacao);
                
                WorkingUnit.CommitTransaction();
                return exportacao;
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public IEnumerable<ExportacaoDeNotasFiscaisDeServicos> ListaExportacoesDeNotasFiscaisDeServicos(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                return new ExportacaoDeNotasFiscaisDeServicosDAO().Lista(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ExportacaoDeNotasFiscaisDeServicos SalvaExportacaoDeNotasFiscaisDeServicos(string sessionId, ExportacaoDeNotasFiscaisDeServicos exportacao)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The export is saved and then re-read by Id, and the re-read copy is logged and
                // returned.
                exportacao = DAO<ExportacaoDeNotasFiscaisDeServicos>.Save(exportacao);
                exportacao = new ExportacaoDeNotasFiscaisDeServicosDAO().Consulta(exportacao.Id);

                new TransacaoRealizadaService().Salva(sessionId, "EXPORTAÇÃO DE NFS DE SERVIÇOS", "EXPORTAÇÃO", exportacao.Id);

                WorkingUnit.CommitTransaction();

                return exportacao;
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiExportacaoDeNotasFiscaisDeServicos(string sessionId, List<ExportacaoDeNotasFiscaisDeServicos> exportacoes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // All listed exports are deleted in one call and logged in a single audit call
                // covering the whole list.
                DAO<ExportacaoDeNotasFiscaisDeServicos>.Delete(exportacoes);

                new TransacaoRealizadaService().Salva<ExportacaoDeNotasFiscaisDeServicos>(sessionId, "EXPORTAÇÃO DE NFS DE SERVIÇOS", "EXCLUSÃO", exportacoes);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception) { WorkingUnit.RollbackTransaction(); throw; }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        
        public List<Domain.entity.RegimeTributacaoMunicipal> ListaRegimesDeTributacaoMunicipal(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new RegimeTributacaoMunicipalDAO().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Domain.entity.RegimeTributacaoMunicipal ConsultaRegimeTributacaoMunicipal(string sessionId, int idRegimeTributacaoMunicipal)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new RegimeTributacaoMunicipalDAO().Consulta(idRegimeTributacaoMunicipal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<ServicoISSDTO> ListaServicosISS(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ServicoISSReader().ListaServicos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
}


        /// <summary>
        /// Flattens the faturável ids of all items of the included notes, in note order and then
        /// item order. An id shared by two items appears twice. An empty result makes IncluiRPSs
        /// skip the faturável step.
        /// </summary>
        private static List<int> ListaIdsFaturaveis(ref NotasIncluidas dados)
        {
            var lista = new List<int>();
            foreach (var nota in dados.notas)
            {
                foreach (var item in nota.Itens)
                {
                    if (!item.IdFaturavel.HasValue)
                        continue;
                    lista.Add(item.IdFaturavel.Value);
                }
            }
            return lista;
        }
    }
}
