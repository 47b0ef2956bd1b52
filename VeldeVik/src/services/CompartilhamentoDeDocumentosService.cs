/*
 * Exposes web operations that log users in, render HTML pages (folder listings, files by service
 * order, service-order attachments, purchase approvals), and serve files, logos, images, CSS, ZIP
 * archives and merged PDFs as strings or streams. Most operations wrap their work between
 * WorkingUnit.Init or WorkingUnit.InitWithoutSession and a WorkingUnit.FinalizeWork in a finally
 * block. Session-bound operations also call SessionController.ValidateSession first. POST
 * operations read the request body as a URL-encoded form through HttpUtility.ParseQueryString. The
 * three writing operations start a transaction, save through a Repositorio and commit; on any
 * exception they roll back and re-render their form with the exception message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel.Web;
using System.Text;
using System.Web;
using Constants.VO;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Infra.Pdf;
using Infra.Service;
using Infra.TypeExtension;
using Newtonsoft.Json;
using BusinessObjects.service;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using WebDocumentos.ViewModel;
using System.Web.Script.Serialization;
using Domain.Compras;
using System.Data.Linq;
using Domain.Estoques;
using Domain.Evento;
using Constants;

namespace VeldeVik.services
{
    /// <summary>
    /// Declares no fields, so every call builds its own readers, repositories and view models, and
    /// per-request state lives only in WorkingUnit and SessionController.
    /// </summary>
    public class CompartilhamentoDeDocumentosService : ICompartilhamentoDeDocumentosService
    {
        /// <summary>
        /// Opens a session-less unit of work on the named database and authenticates. It returns
        /// the new session id serialized by Json.NET, so the caller receives a JSON string literal
        /// rather than the bare id. The unit is finalized whether authentication succeeds or
        /// throws, and exceptions propagate to the caller.
        /// </summary>
        public string Login(string nomeDoBancoDeDados, string nomeDoUsuario, string senha)
        {
            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);

                // The user name is trimmed and upper-cased (" admin " becomes "ADMIN"). The
                // password is trimmed, lower-cased and then MD5-hashed, the same normalization the
                // approval methods below apply before comparing passwords. A null user name or
                // password throws on Trim.
                var credenciaisDeUsuario = new CredenciaisDeUsuario()
                {
                    EnderecoIpDoComputadorCliente = string.Empty,
                    NomeDoBancoDeDados = nomeDoBancoDeDados,
                    NomeDoComputadorCliente = string.Empty,
                    NomeDoUsuario = nomeDoUsuario.Trim().ToUpper(),
                    NomeDoUsuarioNoWindows = string.Empty,
                    SenhaDoUsuario = CryptografyProvider.asMD5(senha.Trim().ToLower())
                };

                var session = new AutenticacaoService().Autentica(credenciaisDeUsuario, false);
                return JsonConvert.SerializeObject(session.SessionId);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Validation runs before the try, so an invalid session throws without touching
        /// WorkingUnit. Once Init has run, FinalizeWork always follows. The groups come back as a
        /// JSON string from JavaScriptSerializer, not from Json.NET as in Login.
        /// </summary>
        public string GruposDeEstoque(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var grupos = new GrupoDeEstoqueReader().ListaGrupos();
                var grupoSerializer = new JavaScriptSerializer().Serialize(grupos);
                return grupoSerializer;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public Stream GeraFormularioDeLogin(string nomeDoBancoDeDados)
        {
            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);
                var html = new LoginViewModel().GeraHtml(nomeDoBancoDeDados);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                string contents = html;
                // ISO-8859-1 maps each character to a single byte, and characters outside Latin-1
                // become '?' under the default fallback. The page therefore reads correctly only
                // when the client decodes it as Latin-1.
                var stream = new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(contents));
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Serves the logo of the company with the lowest Id. It needs only the database name and
        /// no session.
        /// </summary>
        public Stream RecuperaLogotipo(string nomeDoBancoDeDados)
        {
            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);
                var r = new Repositorio();
                var empresa = r.Empresas.ListaEmpresas().OrderBy(e => e.Id).FirstOrDefault();
                // When no company exists or it has no logo, a one-byte zero array is streamed
                // rather than an empty stream.
                var logotipo = empresa != null && empresa.Logotipo != null ? empresa.Logotipo : new byte[1];
                var stream = new MemoryStream(logotipo);
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Needs neither a session nor a working unit. The ImageLoader bytes are streamed as they
        /// are, and no content type is set here.
        /// </summary>
        public Stream RecuperaImagem(string nomeDaImagem)
        {
            var imagem = new ImageLoader().Load(nomeDaImagem);
            var stream = new MemoryStream(imagem);
            return stream;
        }

        /// <summary>
        /// Serves the embedded w3 stylesheet resource as text/css, encoded as ISO-8859-1, without a
        /// session or working unit.
        /// </summary>
        public Stream RecuperaW3CSS()
        {
            string contents = Properties.Resources.w3;
            var stream = Encoding.GetEncoding("ISO-8859-1").GetBytes(contents);
            WebOperationContext.Current.OutgoingResponse.ContentType = "text/css";
            var outputStream = new MemoryStream(stream);
            return outputStream;
        }

        /// <summary>
        /// Form-post form of Login. It reads nomeDoBancoDeDados, nomeDoUsuario and senha from the
        /// body, authenticates with the same normalization, and then renders the folder listing for
        /// the new session as HTML.
        /// </summary>
        public Stream ExecutaLogin(Stream queryString)
        {
            // StreamReader decodes the body with its default UTF-8 before ParseQueryString splits
            // and URL-decodes the fields. A missing field yields null, and a null user name or
            // password throws on Trim below.
            var sr = new StreamReader(queryString);
            var postData = sr.ReadToEnd();
            var context = HttpUtility.ParseQueryString(postData);

            var nomeDoBancoDeDados = context["nomeDoBancoDeDados"];
            var nomeDoUsuario = context["nomeDoUsuario"];
            var senha = context["senha"];

            var credenciaisDeUsuario = new CredenciaisDeUsuario()
            {
                EnderecoIpDoComputadorCliente = string.Empty,
                NomeDoBancoDeDados = nomeDoBancoDeDados,
                NomeDoComputadorCliente = string.Empty,
                NomeDoUsuario = nomeDoUsuario.Trim().ToUpper(),
                NomeDoUsuarioNoWindows = string.Empty,
                SenhaDoUsuario = CryptografyProvider.asMD5(senha.Trim().ToLower())
            };

            var session = new AutenticacaoService().Autentica(credenciaisDeUsuario, false);
            // The string overload below validates the new session and opens and finalizes its own
            // working unit. The null folder id reaches the view model unchanged.
            var contents = ListaPastasEArquivos(session.SessionId, session.Usuario.Id, null);
            WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
            var stream = new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(contents));
            return stream;
        }

        /// <summary>
        /// Validates the session, then builds the listing for the given user and optional folder
        /// with filtering off (false) and null extension and type filters. Returns HTML as a string
        /// rather than a stream.
        /// </summary>
        public string ListaPastasEArquivos(string sessionId, int idUsuario, int? idPasta)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var contents = new PastasEArquivosViewModel().GeraHtml(sessionId, idUsuario, idPasta, false, null, null);
                return contents;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Form-post listing that can apply filters. The user id handed to the view model is taken
        /// from the stored session, not from any form field.
        /// </summary>
        public Stream ListaPastasEArquivos(Stream queryString)
        {
            try
            {
                var sr = new StreamReader(queryString);
                var postData = sr.ReadToEnd();
                var context = HttpUtility.ParseQueryString(postData);

                var sessionId = context["sessionId"];
                // A non-empty idPasta wins, otherwise idPastaAtual is used. For example,
                // idPasta="" with idPastaAtual="7" gives 7, while idPasta="3" gives 3 whatever
                // idPastaAtual holds.
                var idPasta = string.IsNullOrEmpty(context["idPasta"]) ? context["idPastaAtual"].ToNulableInt() : context["idPasta"].ToNulableInt();
                var extensoes = context["extensao"].ToList();
                var tipos = context["idTipo"].ToIntList();
                // Convert.ToBoolean accepts "true" or "false" in any case and returns false for a
                // missing field. Any other text, such as "on", throws FormatException.
                var isAplicarFiltros = Convert.ToBoolean(context["isAplicarFiltros"]);

                // Here validation sits inside the try, so FinalizeWork runs even when the session
                // check throws.
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var session = SessionController.GetSession(sessionId);
                var contents = new PastasEArquivosViewModel().GeraHtml(sessionId, session.Usuario.Id, idPasta, isAplicarFiltros, extensoes, tipos);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                var stream = new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(contents));
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists files for a span of service-order numbers, from numeroDaOSInicial to
        /// numeroDaOSFinal. It uses the same filter fields and session-derived user id as the
        /// form-post folder listing.
        /// </summary>
        public Stream ListaArquivosPorOrdemDeServico(Stream queryString)
        {
            try
            {
                var sr = new StreamReader(queryString);
                var postData = sr.ReadToEnd();
                var context = HttpUtility.ParseQueryString(postData);

                var sessionId = context["sessionId"];
                var extensoes = context["extensao"].ToList();
                var tipos = context["idTipo"].ToIntList();
                var isAplicarFiltros = Convert.ToBoolean(context["isAplicarFiltros"]);
                // Both bounds are converted with ToInt before the session is checked. How the span
                // is applied is left to ArquivosPorOrdemDeServicoViewModel.
                var primeiraOrdem = context["numeroDaOSInicial"].ToInt();
                var ultimaOrdem = context["numeroDaOSFinal"].ToInt();

                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var session = SessionController.GetSession(sessionId);
                var contents = new ArquivosPorOrdemDeServicoViewModel().GeraHtml(sessionId, session.Usuario.Id, primeiraOrdem, ultimaOrdem, isAplicarFiltros, extensoes, tipos);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                var stream = new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(contents));
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Streams the stored bytes of one file, choosing the content type from its extension.
        /// </summary>
        public Stream ConsultaArquivo(Stream queryString)
        {
            try
            {
                var sr = new StreamReader(queryString);
                var postData = sr.ReadToEnd();
                var context = HttpUtility.ParseQueryString(postData);

                var sessionId = context["sessionId"];
                // Convert.ToInt32 returns 0 for a missing idArquivo and throws FormatException for
                // non-numeric text.
                var idArquivo = Convert.ToInt32(context["idArquivo"]);

                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var arquivoDTO = new ArquivosReader().ConsultaArquivo(idArquivo);
                // The extension loses its dots, is trimmed and is lower-cased, so " .PDF" becomes
                // "pdf". An empty extension, or one for which MimeTypeVO.Consulta returns null,
                // falls back to application/octet-stream.
                var extensao = string.IsNullOrEmpty(arquivoDTO.Extensao) ? null : arquivoDTO.Extensao.Replace(".", "").Trim().ToLower();
                var mimeTypeVO = string.IsNullOrEmpty(extensao) ? null : MimeTypeVO.Consulta(extensao);
                WebOperationContext.Current.OutgoingResponse.ContentType = mimeTypeVO != null ? mimeTypeVO.Tipo : "application/octet-stream";
                var stream = new MemoryStream(arquivoDTO.Dados);
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Packs the files ticked in the repeated checkbox field into one ZIP, which is returned as
        /// an attachment named Documentos.zip.
        /// </summary>
        public Stream CompactaArquivos(Stream queryString)
        {
            try
            {
                var sr = new StreamReader(queryString);
                var postData = sr.ReadToEnd();
                var context = HttpUtility.ParseQueryString(postData);

                var sessionId = context["sessionId"];
                var arquivosSelecionados = context["checkbox"].ToIntList();

                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var arquivos = new ArquivosReader().ListaArquivos(arquivosSelecionados);
                var outputMemStream = new MemoryStream();
                var zipStream = new ZipOutputStream(outputMemStream);
                // Level 6 is a middle setting on SharpZipLib's 0 to 9 deflate scale.
                zipStream.SetLevel(6);
                // With IsStreamOwner false, Close finishes the archive (including its central
                // directory) but leaves outputMemStream open, and that stream is what gets
                // returned.
                zipStream.IsStreamOwner = false;

                foreach (var arquivo in arquivos)
                {
                    // Each entry is named NomeEExtensao and dated ArquivadoEm. Its bytes are
                    // copied through a 4096-byte buffer, and the entry is closed before the next
                    // one starts. If the reader returns no files, the archive has no entries.
                    var entry = new ZipEntry(arquivo.NomeEExtensao);
                    entry.DateTime = arquivo.ArquivadoEm;
                    zipStream.PutNextEntry(entry);

                    var fs = new MemoryStream(arquivo.Dados);
                    StreamUtils.Copy(fs, zipStream, new byte[4096]);
                    zipStream.CloseEntry();
                    zipStream.IsStreamOwner = false;
                }
                zipStream.Close();

                // Writing left the position at the end of the stream, so without this rewind the
                // response body would be empty.
                outputMemStream.Position = 0;
                WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = "attachment; filename=Documentos.zip";

                return outputMemStream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Hands the ticked files' bytes to PdfMerger in the order ListaArquivos returns them, and
        /// streams back the single merged result.
        /// </summary>
        public Stream ConsolidaArquivosPdf(Stream queryString)
        {
            try
            {
                var sr = new StreamReader(queryString);
                var postData = sr.ReadToEnd();
                var context = HttpUtility.ParseQueryString(postData);

                var sessionId = context["sessionId"];
                var arquivosSelecionados = context["checkbox"].ToIntList();

                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var pdfs = new ArquivosReader().ListaArquivos(arquivosSelecionados).Select(a => a.Dados).ToList();
                var pdf = new PdfMerger().Merge(pdfs);

                // The content type comes from MimeTypeVO.pdf. Unlike the ZIP download, no
                // Content-Disposition header is set, so the merged PDF is sent inline.
                WebOperationContext.Current.OutgoingResponse.ContentType = MimeTypeVO.pdf.Tipo;
                return new MemoryStream(pdf);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Session-less upload form for the service order with this uid. The null last argument
        /// means no error text; the failure path of RecebeAnexosDeOrdemDeServicoFrotas passes the
        /// exception message in that position.
        /// </summary>
        public Stream GeraFormularioDeAnexosDeOrdemDeServicoDORNEVO(string nomeDoBancoDeDados, string uidOrdemDeServico)
        {
            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);
                var html = new AnexosDaOrdemDeServicoDORNEVOViewModel().GeraHtml(nomeDoBancoDeDados, uidOrdemDeServico, null);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                var byteArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(html);
                var stream = new MemoryStream(byteArray);
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Receives multipart uploads for an OrdensDeServicosFrotas order inside one transaction.
        /// It attaches each file part, may turn an attached XML into a parts purchase invoice with
        /// stock movements and an accounting entry, saves the files and an audit record, and
        /// commits. Any exception rolls all of it back and returns the upload form showing the
        /// message.
        /// </summary>
        public Stream RecebeAnexosDeOrdemDeServicoFrotas(string nomeDoBancoDeDados, string uidOrdemDeServico, Stream dados)
        {
            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);
                WorkingUnit.StartTransaction();
                var r = new Repositorio();
                // Parts are matched against TipoDeAnexoDeOrdemDeServicoJMKVO.Nomes, and a failed
                // parse aborts with "Arquivos inválidos!".
                var multipartParse = new MultipartParser(dados, TipoDeAnexoDeOrdemDeServicoJMKVO.Nomes);
                if (!multipartParse.Success) throw new Exception("Arquivos inválidos!");
                var ordemDeServico = r.OrdensDeServicosFrotas.ConsultaOrdem(uidOrdemDeServico);
                if (ordemDeServico == null) throw new Exception("Ordem de serviço não encontrada!");
                // The repository is attached before AnexaDocumento and LancaNotaFiscalDePecas are
                // called on the order.
                ordemDeServico.Repositorio = r;
                var arquivos = new List<ArquivoBO>();
                foreach (var streamContent in multipartParse.StreamContents)
                {
                    // Non-file parts are skipped, and so is any part for which AnexaDocumento
                    // returns null. The files list can therefore end up empty without raising an
                    // error.
                    if (!streamContent.IsFile) continue;
                    var arquivo = ordemDeServico.AnexaDocumento(streamContent);
                    if (arquivo == null) continue;
                    arquivos.Add(arquivo);
                }
                // The invoice path runs only when the order has a positive parts value and an
                // attachment has an .xml extension in any letter case. Only the first such file is
                // used.
                if (ordemDeServico.ValorDasPecas > 0)
                {
                    var xml = arquivos.FirstOrDefault(a => a.Extensao.ToLower() == ".xml");
                    if (xml != null)
                    {
                        var nf = ordemDeServico.LancaNotaFiscalDePecas(xml);
                        // This rename happens before r.Arquivos.Salva below, so the stored XML is
                        // saved under the invoice's access key when the integration origin sets
                        // IsNomearXmlComChaveDeAcesso.
                        if (ordemDeServico.OrigemDaIntegracao.IsNomearXmlComChaveDeAcesso) xml.Nome = nf.ChaveDeAcesso;
                        r.NotasFiscaisDeCompra.SalvaNota(nf);
                        // The invoice is submitted before its Id is used to look up and replace
                        // its stock movements.
                        r.SubmitChanges();
                        // Existing movements for this invoice are read before they are deleted, so
                        // SaldosDeEstoque.Valida checks the removed movements as well as the new
                        // ones. Without this read, balances would be validated against the
                        // additions alone.
                        var movimentosAntigos = r.MovimentosDeEstoque.ListaMovimentos("NotaFiscalDeFornecedor", nf.Id);
                        var movimentosNovos = nf.GeraMovimentosDeEstoque(ordemDeServico.IdUsuarioAnonimo, false);
                        r.MovimentosDeEstoque.ExcluiMovimentos("NotaFiscalDeFornecedor", nf.Id);
                        r.MovimentosDeEstoque.SalvaMovimentos(movimentosNovos);
                        var todosMovimetnos = new List<MovimentoDeEstoqueBO>();
                        todosMovimetnos.AddRange(movimentosAntigos);
                        todosMovimetnos.AddRange(movimentosNovos);
                        if (todosMovimetnos.Any()) r.SaldosDeEstoque.Valida(todosMovimetnos);
                        r.SubmitChanges();
                        // The accounting entry is created and submitted after the stock movements,
                        // under the order's anonymous user id.
                        var lcgnNova = nf.ContabilizaNota(ordemDeServico.IdUsuarioAnonimo);
                        r.LancamentosContabeis.Salva(lcgnNova);
                        r.SubmitChanges();
                    }
                }
                r.Arquivos.Salva(arquivos);
                // The audit record uses the order's anonymous user id because this operation runs
                // without a session.
                new TransacaoRealizadaService().Salva(ordemDeServico.IdUsuarioAnonimo, "ORDENS DE SERVIÇO FROTAS", "IMPORTAÇÃO DE ARQUIVO", ordemDeServico.Id, null);
                var html = new FeedbackAnexosDaOrdemDeServicoDORNEVOViewModel().GeraHtml(nomeDoBancoDeDados);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                // This last SubmitChanges flushes the saved files and the audit data before the
                // commit. If the commit throws, control moves to catch and the form with the error
                // replaces the feedback page already built.
                r.SubmitChanges();
                WorkingUnit.CommitTransaction();
                return new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(html));
            }
            catch (Exception e)
            {
                // The form is rebuilt with e.Message before the rollback. The method still returns
                // normally with HTML, so a caller can tell failure only from the page content.
                var html = new AnexosDaOrdemDeServicoDORNEVOViewModel().GeraHtml(nomeDoBancoDeDados, uidOrdemDeServico, e.Message);
                WorkingUnit.RollbackTransaction();
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                return new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(html));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Session-less approval page for a purchase order. idUsuario arrives as text and is
        /// converted with ToInt.
        /// </summary>
        public Stream GeraFormularioDeAprovacaoDeOrdemDeCompra(string nomeDoBancoDeDados, string uidOrdemDeCompra, string idUsuario)
        {
            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);
                var html = new AprovacaoDeOrdemDeCompraViewModel().GeraHtml(nomeDoBancoDeDados, uidOrdemDeCompra, idUsuario.ToInt(), null);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                var byteArray = Encoding.GetEncoding("ISO-8859-1").GetBytes(html);
                var stream = new MemoryStream(byteArray);
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same pattern as the purchase-order form but for purchase requisitions, and this page is
        /// encoded as UTF-8 rather than ISO-8859-1.
        /// </summary>
        public Stream GeraFormularioDeAprovacaoDeRequisicaoDeCompra(string nomeDoBancoDeDados, string uidRequisicaoDeCompra, string idUsuario)
        {
            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);
                var html = new AprovacaoDeRequisicaoDeCompraViewModel().GeraHtml(nomeDoBancoDeDados, uidRequisicaoDeCompra, idUsuario.ToInt(), null);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                var byteArray = Encoding.GetEncoding("UTF-8").GetBytes(html);
                var stream = new MemoryStream(byteArray);
                return stream;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Approves a purchase order by checking the posted user id and password directly against
        /// the database, without any session.
        /// </summary>
        public Stream AprovaOrdemDeCompra(Stream queryString)
        {
            // The form is parsed outside the try, so an error while reading the body escapes
            // without the error page. No working unit is open at that point.
            var sr = new StreamReader(queryString);
            var postData = sr.ReadToEnd();
            var context = HttpUtility.ParseQueryString(postData);

            var nomeDoBancoDeDados = context["nomeDoBancoDeDados"];
            var uidOrdemDeCompra = context["uidOrdemDeCompra"];
            var idUsuario = context["idUsuario"];
            var senha = context["senha"];

            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);
                WorkingUnit.StartTransaction();
                var r = new Repositorio();
                // The checks run in this order, and the first one to fail sets the message shown:
                // the user exists, the password matches, the user is active, and the profile may
                // approve. A missing senha is hashed as an empty string.
                var usuario = r.Usuarios.Consulta(idUsuario.ToInt());
                if (usuario == null) throw new Exception("Usuário não encontrado!");
                if (usuario.Senha != CryptografyProvider.asMD5((senha ?? string.Empty).Trim().ToLower())) throw new Exception("Senha incorreta!");
                if (!usuario.Ativo) throw new Exception("Usuário inativo!");
                // The repository is attached to the user before Perfil is read.
                usuario.Repositorio = r;
                if (!usuario.Perfil.IsPermitidaAprovacaoDeOrdemDeCompra) throw new Exception("Usuário sem permissão para aprovar!");
                var ordemDeCompra = r.OrdensDeCompras.Consulta(uidOrdemDeCompra);
                if (ordemDeCompra == null) throw new Exception("Ordem de compra não encontrada!");
                ordemDeCompra.Repositorio = r;
                // Aprova returns the event to publish, which is held back until the transaction
                // commits.
                EventoBO evento = ordemDeCompra.Aprova(usuario);
                r.OrdensDeCompras.Salva(ordemDeCompra);
                r.SubmitChanges();
                new TransacaoRealizadaService().Salva(idUsuario.ToInt(), "ORDENS DE COMPRAS", "APROVAÇÃO", ordemDeCompra.Id, null);
                var html = new FeedbackAprovacaoDeOrdemDeCompraViewModel().GeraHtml(nomeDoBancoDeDados);
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                r.SubmitChanges();
                WorkingUnit.CommitTransaction();
                // The event is published only after the commit, using the name of the database
                // that the working unit's connection points to.
                EventosService.IncluiEvento(WorkingUnit.GetDb().Connection.Database, evento);
                return new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(html));
            }
            catch (Exception e)
            {
                var html = new AprovacaoDeOrdemDeCompraViewModel().GeraHtml(nomeDoBancoDeDados, uidOrdemDeCompra, idUsuario.ToInt(), e.Message);
                WorkingUnit.RollbackTransaction();
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                return new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(html));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Applies one of three decisions to a purchase requisition. It uses the same credential
        /// checks as AprovaOrdemDeCompra but requires IsPermitidaAprovacaoDeRequisicaoDeCompra.
        /// </summary>
        public Stream AprovaRequisicaoDeCompra(Stream queryString)
        {
            // The body is decoded explicitly as UTF-8, so accented text in comentarios is read as
            // UTF-8 before ParseQueryString runs.
            var sr = new StreamReader(queryString, Encoding.UTF8);
            var postData = sr.ReadToEnd();
            var context = HttpUtility.ParseQueryString(postData);

            var nomeDoBancoDeDados = context["nomeDoBancoDeDados"];
            var uidRequisicao = context["uidRequisicao"];
            var idUsuario = context["idUsuario"];
            var senha = context["senha"];
            var acao = context["acao"];
            var comentarios = context["comentarios"];

            try
            {
                WorkingUnit.InitWithoutSession(nomeDoBancoDeDados);

                WorkingUnit.StartTransaction();
                var r = new Repositorio();

                var usuario = r.Usuarios.Consulta(idUsuario.ToInt());
                if (usuario == null) throw new Exception("Usuário não encontrado!");
                if (usuario.Senha != CryptografyProvider.asMD5((senha ?? string.Empty).Trim().ToLower())) throw new Exception("Senha incorreta!");
                if (!usuario.Ativo) throw new Exception("Usuário inativo!");
                usuario.Repositorio = r;
                if (!usuario.Perfil.IsPermitidaAprovacaoDeRequisicaoDeCompra) throw new Exception("Usuário sem permissão para aprovar!");

                var requisicao = r.RequisicoesDeCompras.ConsultaRequisicao(uidRequisicao);
                if (requisicao == null) throw new Exception("Requisição de compra não encontrada!");
                requisicao.Repositorio = r;

                EventoBO evento;

                // Only the exact strings "Aprovar" and "Reprovar" approve or reject. Anything
                // else, including a missing acao or "aprovar" in lower case, goes to
                // SolicitaProvidenciasComEvento. Each branch saves an audit record with its own
                // label.
                switch (acao)
                {
                    case "Aprovar":
                        evento = requisicao.AprovaComEvento(usuario, comentarios);
                        new TransacaoRealizadaService().Salva(idUsuario.ToInt(), "REQUISIÇÕES DE COMPRAS", "APROVAÇÃO", requisicao.Id, null);
                        break;
                    case "Reprovar":
                        evento = requisicao.ReprovaComEvento(usuario, comentarios);
                        new TransacaoRealizadaService().Salva(idUsuario.ToInt(), "REQUISIÇÕES DE COMPRAS", "REPROVAÇÃO", requisicao.Id, null);
                        break;
                    default:
                        evento = requisicao.SolicitaProvidenciasComEvento(usuario, comentarios);
                        new TransacaoRealizadaService().Salva(idUsuario.ToInt(), "REQUISIÇÕES DE COMPRAS", "SOLICITAÇÃO DE PROVIDÊNCIAS", requisicao.Id, null);
                        break;
                }

                r.RequisicoesDeCompras.SalvaRequisicao(requisicao);
                r.SubmitChanges();

                // The feedback page receives acao exactly as it was posted.
                var html = new FeedbackAprovacaoDeRequisicaoDeCompraViewModel().GeraHtml(nomeDoBancoDeDados, acao);

                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                r.SubmitChanges();
                WorkingUnit.CommitTransaction();
                // As with purchase orders, the event is published only after the commit succeeds.
                EventosService.IncluiEvento(WorkingUnit.GetDb().Connection.Database, evento);
                return new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(html));
            }
            catch (Exception e)
            {
                // The failure page is encoded as UTF-8, while the success page above uses
                // ISO-8859-1.
                var html = new AprovacaoDeRequisicaoDeCompraViewModel().GeraHtml(nomeDoBancoDeDados, uidRequisicao, idUsuario.ToInt(), e.Message);
                WorkingUnit.RollbackTransaction();
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
                return new MemoryStream(Encoding.GetEncoding("UTF-8").GetBytes(html));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
