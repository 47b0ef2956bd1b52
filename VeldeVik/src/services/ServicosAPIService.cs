/*
 * Exposes service-invoice (RPS/NFS-e) and service-contract operations as API endpoints. Each
 * endpoint takes a session id, reads its input from string arguments or a JSON request body, and
 * returns an ApiResponseDTO whose Dados holds the JSON-serialized result. Every method validates
 * the session before its try block, then opens a WorkingUnit for that session and closes it in
 * finally. Methods that save, cancel or delete start a transaction, change data through a
 * Repositorio, flush with SubmitChanges, record the operation through TransacaoRealizadaService
 * and commit. Any exception inside the try becomes IsSucesso = false carrying the exception
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using DataAccess.Context;
using DataAccess.Reader;
using Domain.Servicos;
using DataTransfer.DTO;
using Constants.VO;
using Domain.ContabilidadeGerencial;
using BusinessObjects.service;
using Domain.Vendas;
using DataAccess.Repository;
using Domain.normalizer;
using Domain;
using Infra.TypeExtension;

namespace VeldeVik.services {

    public class ServicosAPIService : IServicosAPIService {

        #region Consultas

        /// <summary>
        /// Reads the request body as a FiltroDeFaturaveisDTO, lists the billing queue with
        /// FilaDeFaturamentoReader, normalizes that result and returns it serialized.
        /// </summary>
        public ApiResponseDTO ListaFilaDeFaturamento(string sessionId, Stream inputStream) {

            // This call sits outside the try, so a session it rejects is not turned into an error
            // ApiResponseDTO; whatever it throws leaves the method.
            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);

                #region Obtenção do JSON da requisição

                // ReadToEnd consumes the whole request body as one string. StreamReader's default
                // encoding is UTF-8, and it detects a byte-order mark if one is present.
                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var filtros = JsonConvert.DeserializeObject<FiltroDeFaturaveisDTO>(jsonRequisicao);

                #endregion Obtenção do JSON da requisição

                var dto = new FilaDeFaturamentoReader().Lista(filtros);

                // The return value of Normalize is not used, so any effect it has must land on dto
                // itself. It runs before SerializeObject, so the JSON sent back reflects the
                // normalized data.
                FilaDeFaturamentoNormalizer.Normalize(dto);

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                // A finally block runs after the return statements above, on both the success path
                // and the error path, so the working unit is closed either way.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns only the NumeroDoUltimoLoteDeRPS field of the note-control record, serialized as
        /// a bare JSON value. idEmpresa arrives as a string and is converted with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaNumeroDoUltimoLote(string sessionId, string idEmpresa, string serieDaNota) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);

                var repository = new Repositorio();

                // The control record is keyed by company, note type and series. The type literal
                // "Serviços" must match the TipoDeNota that SalvaNotaFiscalDeServicos gives to
                // control records it creates.
                var controle = repository.ControlesNotasFiscais.Consulta(idEmpresa.ToInt(), "Serviços", serieDaNota);

                // A missing control record reaches the caller as IsSucesso = false with this
                // message, through the catch below.
                if (controle == null) throw new Exception("Registro de controle de número de lote não encontrado!");

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(controle.NumeroDoUltimoLoteDeRPS)
                };
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Consultas

        #region Alterações

        /// <summary>
        /// Saves a batch (lote) of RPS in one transaction. It updates the company's last batch
        /// number, stores the batch, links and updates its notes, and may post accounting entries
        /// and invoices. It then records audit entries and returns the batch as reloaded by
        /// LoteDeRPSReader.
        /// </summary>
        public ApiResponseDTO SalvaLoteDeRpsSincrono(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);
                // The transaction spans every SubmitChanges call below. The batch, notes,
                // accounting entries, invoices and audit records are committed together at
                // CommitTransaction.
                WorkingUnit.StartTransaction();

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var loteDTO = JsonConvert.DeserializeObject<LoteDeRPSDTO>(jsonRequisicao);
                var empresa = repository.Empresas.ConsultaEmpresa(loteDTO.IdEmpresa);

                // Throwing here sends the message back through the catch. CommitTransaction is
                // never reached, so nothing in this request is committed.
                if (empresa == null) throw new Exception("Empresa não encontrada!");

                // Keeps a repository already set on the company and attaches this request's
                // repository only when none is present.
                empresa.Repositorio = empresa.Repositorio ?? repository;

                // The series comes from the company's SerieNFServicos, not from the incoming
                // batch.
                var controle = repository.ControlesNotasFiscais.Consulta(empresa.Id, "Serviços", empresa.SerieNFServicos);

                if (controle == null) throw new Exception("Falha ao recuperar o controle de notas fiscais da empresa!");

                controle.Repositorio = repository;
                // Takes the batch number from the request unchanged. A batch numbered 15 sets the
                // stored value to 15 whatever the previous value was.
                controle.NumeroDoUltimoLoteDeRPS = loteDTO.NumeroDoLote;
                repository.ControlesNotasFiscais.Salva(controle);

                var lote = new LoteDeRPSBO() {
                    Repositorio = repository
                };

                lote.Repositorio = repository;
                lote.Atualiza(loteDTO);
                repository.LotesDeRPS.SalvaLote(lote);

                // This first submit comes before the notes are given lote.Id further down.
                repository.SubmitChanges();

                List<int> idsDasNotas;

                // On the Gif platform only notes with a non-blank CodigoDeVerificacao are loaded
                // and updated. For example, a batch of three notes where one has a code yields one
                // id here. On other platforms every note in the batch is used.
                if (empresa.PlataformaNFSe == PlataformaNFSeVO.Gif) {

                    idsDasNotas = loteDTO.Notas.Where(n => !string.IsNullOrWhiteSpace(n.CodigoDeVerificacao)).Select(n => n.Id).ToList();
                }
                else {

                    idsDasNotas = loteDTO.Notas.Select(n => n.Id).ToList();
                }

                // The count check fails when any requested id is not stored. If the request
                // repeats an id, such as [5, 5], and ListaNotas returns that note once, the counts
                // are 1 and 2 and the request also fails.
                var notas = repository.NotasFiscaisDeServicos.ListaNotas(idsDasNotas).ToDictionary(n => n.Id);

                if (notas.Count != idsDasNotas.Count) throw new Exception("Nota(s) não encontrada(s)!");

                // The loaded notes are passed to Associa before they are modified and saved in the
                // loop below.
                repository.Associa(notas.Values);

                foreach (var notaDTO in loteDTO.Notas) {

                    // Skips the DTO notes that the Gif filter left out of idsDasNotas.
                    if (!notas.ContainsKey(notaDTO.Id)) continue;

                    var notaBO = notas[notaDTO.Id];

                    notaBO.IdLoteDeRPS = lote.Id;
                    notaBO.Atualiza(notaDTO);
                    repository.NotasFiscaisDeServicos.Salva(notaBO);
                }

                repository.SubmitChanges();

                // Accounting for taxes owed also depends on the CONTABILIZAR_IMPOSTOS_NFSE system
                // parameter, read as a boolean.
                var contabilizarImpostosDevidos = repository.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_IMPOSTOS_NFSE");
                var lancamentos = new List<LancamentoContabilBO>();
                var faturas = new List<FaturaBO>();

                // Revenue entries and invoices are produced only when the batch's Situacao is 4
                // after Atualiza, or when the company uses the Gif platform.
                if (lote.Situacao == 4 || empresa.PlataformaNFSe == PlataformaNFSeVO.Gif) {

                    // On Gif this iterates only the notes that had a verification code, because
                    // notas was built from the filtered id list.
                    foreach (var notaBO in notas.Values) {

                        lancamentos.Add(notaBO.ContabilizaReceita());

                        // A tax entry needs both a positive ValorImpostosDevidos and the parameter
                        // enabled. A note with taxes of 0 gets only its revenue entry.
                        if (notaBO.ValorImpostosDevidos > 0 && contabilizarImpostosDevidos) lancamentos.Add(notaBO.ContabilizaImpostos());

                        // Only notes with a due date produce an invoice. A note without
                        // DataDeVencimento still gets its accounting entries.
                        if (notaBO.DataDeVencimento.HasValue) faturas.Add(notaBO.GeraFatura());
                    }

                    repository.LancamentosContabeis.Salva(lancamentos);
                    repository.Faturas.SalvaFaturas(faturas);

                    repository.SubmitChanges();
                }

                // The notes audit entry is keyed by the batch number (NumeroDoLote), not by the
                // batch's Id.
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "ATUALIZAÇÃO", lote.NumeroDoLote);

                // The Ids of the entries and invoices are read after the SubmitChanges above. No
                // audit entry is written when a list is empty.
                if (lancamentos.Any()) new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentos.Select(l => l.Id));

                if (faturas.Any()) new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "INCLUSÃO", faturas.Select(l => l.Id));

                // The response batch is reloaded through LoteDeRPSReader before the commit,
                // replacing the DTO that came in the request.
                loteDTO = new LoteDeRPSReader().ConsultaLote(lote.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(loteDTO)
                };
                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds one service note with NotaFiscalDeServicosBuilder.BuildNota, using the repository
        /// and the parameters from the body, and returns what it builds. No transaction is started
        /// here.
        /// </summary>
        public ApiResponseDTO CriaNotaFiscalDeServicos(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var parametros = JsonConvert.DeserializeObject<ParametrosParaNotasFiscaisDeServicosDTO>(jsonRequisicao);

                var fabrica = new NotaFiscalDeServicosBuilder(repository, parametros);

                var dto = fabrica.BuildNota();

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Takes the same parameter DTO as CriaNotaFiscalDeServicos but calls the builder's
        /// CriaNotas, and returns that result. No transaction is started here.
        /// </summary>
        public ApiResponseDTO CriaNotasFiscaisDeServicos(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var parametros = JsonConvert.DeserializeObject<ParametrosParaNotasFiscaisDeServicosDTO>(jsonRequisicao);

                var fabrica = new NotaFiscalDeServicosBuilder(repository, parametros);

                var dto = fabrica.CriaNotas();

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists one company's notes for a given year and month. All three arguments arrive as
        /// strings and are converted with ToInt. It uses NotasFiscaisDeServicosReader, not the
        /// singular NotaFiscalDeServicosReader used elsewhere.
        /// </summary>
        public ApiResponseDTO ListaNotasDaEmpresaNoMes(string sessionId, string idEmpresa, string ano, string mes) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);

                var reader = new NotasFiscaisDeServicosReader();

                var dto = reader.ListaNotas(idEmpresa.ToInt(), ano.ToInt(), mes.ToInt());

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The body must be a JSON array of integers, such as [10, 12]. These are the invoice ids
        /// whose notes are listed.
        /// </summary>
        public ApiResponseDTO ListaNotasDasFaturas(string sessionId, Stream inputStream) {
            SessionController.ValidateSession(sessionId);

            try {
                WorkingUnit.Init(sessionId);

                #region Obtenção do JSON da requisição

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var ids = JsonConvert.DeserializeObject<List<int>>(jsonRequisicao);

                #endregion Obtenção do JSON da requisição

                var dto = new NotaFiscalDeServicosReader().ListaNotasDasFaturas(ids);

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception ex) {
                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up a single note by its id, converted from the string argument with ToInt, and
        /// returns the reader's DTO.
        /// </summary>
        public ApiResponseDTO ConsultaNotaFiscalDeServicos(string sessionId, string idNota) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);

                var reader = new NotaFiscalDeServicosReader();

                var dto = reader.ConsultaNota(idNota.ToInt());

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates the note when the incoming Id is 0 and updates it otherwise. Along the way it
        /// resolves the agricultural year, assigns an RPS number when missing, handles Gif
        /// numbering and access key, and marks linked billable items as billed, all in one
        /// transaction.
        /// </summary>
        public ApiResponseDTO SalvaNotaFiscalDeServicos(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<NotaFiscalDeServicosDTO>(jsonRequisicao);
                // With IdAnoAgricola 0, the year is found or created from the emission date.
                // Otherwise it is looked up by its id.
                var anoAgricola = dto.IdAnoAgricola == 0 ?
                                    repository.AnosAgricolas.ConsultaOuCriaAno(dto.DataDeEmissao) :
                                    repository.AnosAgricolas.ConsultaAno(dto.IdAnoAgricola);

                // An Id of 0 means the year was just created and is not stored. It is saved and
                // submitted, and the year cache is cleared so later lookups include it.
                if (anoAgricola.Id == 0) {

                    repository.AnosAgricolas.SalvaAno(anoAgricola);
                    repository.SubmitChanges();
                    repository.AnosAgricolas.LimpaCache();
                }

                anoAgricola.Repositorio = anoAgricola.Repositorio ?? repository;
                // The resolved year id is written into the DTO before nota.Atualiza(dto), so the
                // note takes that id.
                dto.IdAnoAgricola = anoAgricola.Id;

                var nota = dto.Id == 0 ? new NotaFiscalDeServicosBO() : repository.NotasFiscaisDeServicos.ConsultaNota(dto.Id);

                if (nota == null) throw new Exception("RPS não encontrado!");

                nota.Repositorio = repository;
                nota.Atualiza(dto);

                // Numbers the RPS only when none is set. The counter belongs to the control record
                // for company, "Serviços" and series. If the last RPS was 41, the note gets 42 and
                // the control stores 42. A newly created control starts at 0, so its first note
                // gets 1.
                if (!nota.NumeroDoRPS.HasValue || nota.NumeroDoRPS == 0) {

                    var controle = repository.ControlesNotasFiscais.Consulta(dto.IdEmpresa, "Serviços", dto.Serie);

                    if (controle == null) {

                        controle = new ControleNotasFiscaisBO() {
                            IdEmpresa = dto.IdEmpresa,
                            Serie = dto.Serie,
                            TipoDeNota = "Serviços",
                            NumeroDaUltimaNota = 0,
                            NumeroDoUltimoRPS = 0
                        };
                    }

                    controle.Repositorio = repository;

                    controle.NumeroDoUltimoRPS++;

                    nota.NumeroDoRPS = controle.NumeroDoUltimoRPS;

                    repository.ControlesNotasFiscais.Salva(controle);
                    // The incremented counter is submitted right away, inside the transaction,
                    // before the note itself is saved.
                    repository.SubmitChanges();
                }

                // Gif-platform notes with NumeroDaNota 0 get the last stored number for the
                // company and series plus one; a last number of 120 yields 121. A blank access key
                // is then generated. nota.Empresa is read only after Atualiza has run.
                if (nota.Empresa.PlataformaNFSe != null && nota.Empresa.PlataformaNFSe == PlataformaNFSeVO.Gif) {

                    if (nota.NumeroDaNota == 0) nota.NumeroDaNota = repository.NotasFiscaisDeServicos.ConsultaUltimoNumeroDeNota(nota.IdEmpresa, nota.Serie) + 1;

                    if (string.IsNullOrWhiteSpace(nota.ChaveDeAcesso)) nota.GeraChaveDeAcessoPlataformaGif();
                }

                repository.NotasFiscaisDeServicos.Salva(nota);
                // The note is saved and submitted before its items' Ids are written into the
                // billable records below.
                repository.SubmitChanges();

                // Only items carrying an IdFaturavel take part. When there are none, the billable
                // lookup and save are skipped.
                var idsDosFaturaveis = nota.Itens.Where(i => i.IdFaturavel.HasValue).Select(i => i.IdFaturavel.Value).ToList();

                if (idsDosFaturaveis.Any()) {

                    var faturaveis = repository.Faturaveis.Lista(idsDosFaturaveis).ToDictionary(f => f.Id);

                    repository.Associa(faturaveis.Values);

                    foreach (var item in nota.Itens) {

                        if (!item.IdFaturavel.HasValue) continue;

                        if (!faturaveis.ContainsKey(item.IdFaturavel.Value)) continue;

                        var faturavelBO = faturaveis[item.IdFaturavel.Value];

                        // A billable already linked to a different item aborts the whole save,
                        // naming the item. One linked to this same item passes, so re-saving an
                        // existing note does not fail here.
                        if (faturavelBO.IdItemDeNotaFiscal.HasValue && faturavelBO.IdItemDeNotaFiscal != item.Id) throw new Exception($"{item.Descricao} já foi faturado(a)!");

                        faturavelBO.IdItemDeNotaFiscal = item.Id;
                        faturavelBO.Situacao = "Faturado";
                    }

                    repository.Faturaveis.Salva(faturaveis.Values);
                }

                repository.SubmitChanges();

                // The operation is decided from the Id sent in the request. dto is replaced by the
                // reloaded note further down.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", operacao, nota.Id);

                WorkingUnit.CommitTransaction();

                // Unlike SalvaLoteDeRpsSincrono, the response is reloaded after the commit.
                dto = new NotaFiscalDeServicosReader().ConsultaNota(nota.Id);

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Cancels a note whose id is the whole request body as a bare JSON integer, such as 57. An
        /// invoice containing the note is deleted first, but only if nothing was received on it and
        /// the note is its only item.
        /// </summary>
        public ApiResponseDTO CancelaNotaFiscalDeServicos(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var idNota = JsonConvert.DeserializeObject<int>(jsonRequisicao);
                var fatura = repository.Faturas.ConsultaFaturaDeNotaFiscalDeServicos(idNota);

                if (fatura != null) {

                    fatura.Repositorio = repository;

                    // Any duplicate with ValorRecebido above 0 blocks the cancellation, and the
                    // message names the invoice id. An invoice with two items is blocked by the
                    // next check.
                    if (fatura.Duplicatas.Any(d => d.ValorRecebido > 0)) throw new Exception($"Nota Fiscal já recebida ou parcialmente recebida. É necessário substituí-la na fatura {fatura.Id} antes do cancelamento!");
                    if (fatura.Itens.Count > 1) throw new Exception("Nota Fiscal contida em uma fatura múltipla. É necessário removê-la da fatura antes do cancelamento!");

                    // The invoice is deleted and submitted before the note is cancelled. All of it
                    // is still committed only at CommitTransaction.
                    repository.Faturas.ExcluiFatura(fatura.Id);

                    repository.SubmitChanges();
                }

                var nota = repository.NotasFiscaisDeServicos.ConsultaNota(idNota);

                nota.Repositorio = repository;
                // CancelaNota changes the loaded note, which is then saved and submitted before
                // the audit entry is recorded.
                nota.CancelaNota();

                repository.NotasFiscaisDeServicos.Salva(nota);
                repository.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SERVIÇOS", "CANCELAMENTO", idNota);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO() {
                    IsSucesso = true
                };

                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Checks whether a note can be cancelled without cancelling it. Success means
        /// VerificaPreCondicoesDeCancelamento threw nothing, and any thrown message is returned as
        /// the failure reason. The method makes no SubmitChanges call.
        /// </summary>
        public ApiResponseDTO VerificaCondicoesParaCancelamentoDeNotaFiscalDeServicos(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var idNota = JsonConvert.DeserializeObject<int>(jsonRequisicao);
                var nota = repository.NotasFiscaisDeServicos.ConsultaNota(idNota);

                if (nota == null) throw new Exception("Nota não encontrada!");

                nota.Repositorio = repository;

                nota.VerificaPreCondicoesDeCancelamento();

                return new ApiResponseDTO() {
                    IsSucesso = true
                };

                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the text of a cost letter (carta de custas) for a company and client. It reads
        /// their expenses to reimburse grouped by invoice, picks one group, loads a document
        /// template and fills it with TextoDeNotaDeDebitoBuilder.
        /// </summary>
        public ApiResponseDTO GeraTextoDeCartaDeCustas(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var parametros = JsonConvert.DeserializeObject<ParametrosParaEmissaoCartaDeCustasDTO>(jsonRequisicao);
                var todasDespesas = new DespesasAReembolsarReaderPorFaturaReader().ListaDespesas(parametros.IdEmpresa, parametros.IdCliente);

                // A null or empty group list stops here, before any template is loaded.
                if (todasDespesas.Faturas == null || !todasDespesas.Faturas.Any()) throw new Exception("Nenhum lançamento encontrado!");

                // Without IdFatura, the first group with no invoice id is chosen, meaning expenses
                // not yet invoiced. With IdFatura 8, the group whose IdFatura is 8 is chosen.
                var fatura = !parametros.IdFatura.HasValue ?
                                todasDespesas.Faturas.FirstOrDefault(f => !f.IdFatura.HasValue) :
                                todasDespesas.Faturas.FirstOrDefault(f => f.IdFatura == parametros.IdFatura);

                if (fatura == null) throw new Exception("Fatura não encontrada!");

                var modelo = repository.ModelosDeDocumentos.Consulta(parametros.idModeloDeDocumento);

                if (modelo == null) throw new Exception("Modelo não encontrado!");

                // The template's Texto is passed raw, and the builder receives the chosen group
                // together with the repository.
                var texto = new TextoDeNotaDeDebitoBuilder().CriaTexto(repository, parametros.IdEmpresa, parametros.IdCliente, fatura, modelo.Texto);

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(texto)
                };
                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Alterações

        #region Contratos de Serviços

        #region Consultas

        /// <summary>
        /// Both flags arrive as strings and are converted with ToBool, deciding whether active and
        /// inactive contracts are included.
        /// </summary>
        public ApiResponseDTO ListaContratosDeServicos(string sessionId, string incluirContratosAtivos, string incluirContratosInativos) {

            SessionController.ValidateSession(sessionId);

            try {
                WorkingUnit.Init(sessionId);

                var dto = new ContratosDeServicosReader().ListaContratos(incluirContratosAtivos.ToBool(), incluirContratosInativos.ToBool());

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one contract, looked up by its id converted from the string argument with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaContratoDeServicos(string sessionId, string idContrato) {

            SessionController.ValidateSession(sessionId);

            try {
                WorkingUnit.Init(sessionId);

                var dto = new ContratoDeServicosReader().Consulta(idContrato.ToInt());

                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Consultas

        #region Alterações

        /// <summary>
        /// Saves a contract DTO in a transaction through FaturavelRepository and
        /// ContratoDeServicosRepository rather than Repositorio. The billable items listed as
        /// removed are deleted first.
        /// </summary>
        public ApiResponseDTO SalvaContratoDeServicos(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                #region Obtenção do JSON da requisição

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<ContratoDeServicosDTO>(jsonRequisicao);
                // The operation is decided before the save, from the Id sent in the request. The
                // audit entry below reads dto.Id after Salva.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                if (dto.ItensExcluidos.Any()) new FaturavelRepository().ExcluiFaturaveis(dto.ItensExcluidos);

                new ContratoDeServicosRepository().Salva(dto);

                new TransacaoRealizadaService().Salva(sessionId, "CONTRATOS DE SERVIÇOS", operacao, dto.Id);

                WorkingUnit.CommitTransaction();

                // The response returns the same DTO object that was passed to Salva, not a
                // reloaded copy.
                return new ApiResponseDTO() {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };

                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a contract whose id is the bare JSON integer body. It refuses when the contract
        /// has billed installments.
        /// </summary>
        public ApiResponseDTO ExcluiContratoDeServicos(string sessionId, Stream inputStream) {

            SessionController.ValidateSession(sessionId);

            try {

                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                #region Obtenção do JSON da requisição

                var repository = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                var jsonRequisicao = reader.ReadToEnd();
                var idContrato = JsonConvert.DeserializeObject<int>(jsonRequisicao);
                var contrato = repository.ContratosDeServicos.ConsultaContrato(idContrato);

                if (contrato == null) throw new Exception("Contrato não encontrado!");

                contrato.Repositorio = repository;

                // The check runs after the repository is attached to the contract and before
                // anything is deleted. A refusal returns this message and reaches no
                // SubmitChanges.
                if (contrato.IsContemParcelasFaturadas()) throw new Exception("O contrato não pode ser excluído porque possui parcelas faturadas!");

                repository.ContratosDeServicos.Exclui(idContrato);

                repository.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CONTRATOS DE SERVIÇOS", "EXCLUSÃO", idContrato);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO() {
                    IsSucesso = true
                };

                #endregion Obtenção do JSON da requisição
            }
            catch (Exception ex) {

                return new ApiResponseDTO() {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally {

                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Alterações

        #endregion Contrados de Serviço
    }
}
