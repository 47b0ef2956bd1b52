/*
 * Builds payment-notice e-mails for a batch of paid bills and sends them with receipt attachments.
 * GeraNotificacoes loads the document origins of the paid accounts and groups the payments by
 * supplier. For each supplier it fills an HTML body from the company's "Notificação de pagamento"
 * e-mail template, stores the notices, and writes each notice's Id back onto that supplier's
 * payments. EnviaNotificacoes then mails each stored notice through the template's account,
 * attaching that supplier's receipts as RTF files. The public MontaTexto rebuilds one notice body
 * from payments and origins that are already saved. All queries go through the single repository
 * held by the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Constants.VO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.Financeiro;
using Domain.interfaces;
using Infra.Email;
using Infra.Service;
using Infra.TypeExtension;

namespace BusinessObjects.service
{
    public class NotificacaoDePagamentoService
    {
        /// <summary>
        /// One repository per service instance. Every method queries through it, and it is assigned
        /// to each loaded template and to any loaded company that has no repository of its own.
        /// </summary>
        private readonly IRepositorio repositorio = new DataAccess.Context.Repositorio();

        /// <summary>
        /// Opens the payment table and writes its header row but leaves the table unclosed. Each
        /// caller appends the rows and then the closing &lt;/table&gt; itself.
        /// </summary>
        private string CabecalhoDaTabelaDePagamentos
        {
            get
            {
                string texto = string.Empty;
                texto += "<table style='font-family: Calibri,Tahoma, Arial; font-size: 11pt; padding: 4; padding-bottom: 0; border-collapse: collapse'>";
                texto += "<tr>";
                texto += "<td style='text-align:center; border: 1px solid black; padding: 4px'>Documento</td>";
                texto += "<td style='text-align:center; border: 1px solid black; padding: 4px'>Vencimento</td>";
                texto += "<td style='text-align:center; border: 1px solid black; padding: 4px'>Valor</td>";
                texto += "</tr>";
                return texto;
            }
        }

        /// <summary>
        /// One table row whose {Documento}, {Vencimento} and {Valor} markers the callers replace
        /// right after appending it.
        /// </summary>
        private string LinhaDaTabelaDePagamentos
        {
            get
            {
                string texto = string.Empty;
                texto += "<tr>";
                texto += "<td style='text-align:left; border: 1px solid black; padding: 4px 48px 4px 16px'>{Documento}</td>";
                texto += "<td style='text-align:center; border: 1px solid black; padding: 4px 48px 4px 48px'>{Vencimento}</td>";
                texto += "<td style='text-align:right; border: 1px solid black; padding: 4px 48px 4px 48px'>{Valor}</td>";
                texto += "</tr>";
                return texto;
            }
        }

        /// <summary>
        /// Expects lote.Pagamentos, lote.Favorecidos and lote.IdsTitulosPagos to be filled. As side
        /// effects, lote.Origens is replaced and each matched payment gets IdNotificacao set.
        /// ReciboService.GeraRecibos later reads the Origens loaded here.
        /// </summary>
        public List<NotificacaoDePagamentoDTO> GeraNotificacoes(PagamentoDeTitulosDTO lote)
        {
            lote.Origens = new OrigemDeContaAPagarReader().ListaOrigensDeContasAPagar(lote.IdsTitulosPagos);

            // Indexed by account so each payment's documents are found by key. The local functions
            // below capture this lookup, as they capture notificacoes.
            var origensLookup = lote.Origens.ToLookup(o => o.IdContaAPagar);

            var notificacoes = GeraRegistros();

            // Stores the notices before any Id is copied.
            // AtualizaIdNotificacoesDosPagamentosGerados reads whatever Id each notice holds after
            // this call.
            new NotificacaoDePagamentoRepository().Inclui(notificacoes);

            AtualizaIdNotificacoesDosPagamentosGerados();

            return notificacoes;

            // Called once per supplier, so the template and the company are queried again for
            // every notice. A missing template throws and stops the whole batch before anything is
            // stored.
            string MontaTexto(NotificacaoDePagamentoDTO notificacao, IEnumerable<PagamentoDeTitulosDTO.Pagamento> pagamentosDoFavorecido, string nomeDoFavorecido)
            {
                var modeloDeEmail = repositorio.ModelosDeEmails.Consulta("Notificação de pagamento", lote.IdEmpresa);
                if (modeloDeEmail == null)
                    throw new Exception("Modelo de e-mail para envio das notificações não encontrado");

                modeloDeEmail.Repositorio = repositorio;

                EmpresaBO empresa = repositorio.Empresas.ConsultaEmpresa(lote.IdEmpresa);
                empresa.Repositorio = empresa.Repositorio ?? repositorio;

                // Fails early only when the template uses the address placeholder; otherwise a
                // missing address is allowed.
                if (modeloDeEmail.Texto.Contains("[Endereco do Emitente]") && empresa.EnderecoDaSede == null) throw new Exception("Endereço da sede não consta no cadastro da empresa " + empresa.Nome);

                var conversorParaExtenso = new ConversorParaExtenso();
                var formatador = new FormatadorDeCnpjCpf();

                var texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modeloDeEmail.Texto;

                // Newlines become <br/> before any placeholder is filled, so line breaks inside
                // substituted values are left as they are.
                texto = texto.Replace("\n", "<br/>");
                texto = texto.Replace("[Data do Pagamento]", $"<b>{notificacao.DataDoPagamento:dd/MM/yyyy}</b>");
                texto = texto.Replace("[Nome do Emitente]", empresa.RazaoSocial);
                texto = texto.Replace("[Cnpj/Cpf do Emitente]", empresa.CnpjCpf);
                texto = texto.Replace("[Nome do Favorecido]", nomeDoFavorecido);
                texto = texto.Replace("[Cnpj/Cpf do Favorecido]", formatador.Formata(notificacao.CnpjCpfDoFavorecido));
                // #,##0.00 follows the current culture: 1234.5 gives 1,234.50 under the invariant
                // culture and 1.234,50 under pt-BR.
                texto = texto.Replace("[Valor Total]", $"<b>{notificacao.ValorTotal:#,##0.00}</b>");
                texto = texto.Replace("[Valor Total por Extenso]", conversorParaExtenso.Converte(notificacao.ValorTotal) ?? "");
                // The address can be null here only when the template lacks the placeholder, which
                // was checked above. string.Replace with a null value just removes matches, so a
                // null address has no effect.
                texto = texto.Replace("[Endereco do Emitente]", empresa.EnderecoDaSede?.EnderecoComMunicipioEstadoECep);
                // With the cheque number appended in GeraRegistros, "Cheque" and "123" give
                // <b>cheque 123</b>.
                texto = texto.Replace("[Forma de Pagamento]", "<b>" + notificacao.FormaDePagamento.ToLower() + "</b>");

                // The payment table is built only when the template asks for it.
                if (texto.Contains("[Detalhes dos Titulos Pagos]"))
                {
                    var textoDoDetalhamentoDePagamentos = MontaDetalhamentoDePagamentos(pagamentosDoFavorecido);

                    texto = texto.Replace("[Detalhes dos Titulos Pagos]", textoDoDetalhamentoDePagamentos);
                }

                texto += "</body>";
                return texto;
            }

            // Each appended row is filled at once, and earlier rows no longer contain the markers.
            // Replace on the whole accumulated string therefore only touches the newest row.
            string MontaDetalhamentoDePagamentos(IEnumerable<PagamentoDeTitulosDTO.Pagamento> pagamentosDoFavorecido)
            {
                var textoDoDetalhamentoDePagamentos = CabecalhoDaTabelaDePagamentos;
                foreach (var pg in pagamentosDoFavorecido)
                {
                    // Origins of the payment's account, ordered by document number. A key with no
                    // origins gives an empty sequence rather than an error.
                    var documentos = (from o in origensLookup[pg.IdContaAPagar] orderby o.NumeroDocumento select o.DescricaoDoDocumento).ToList();
                    var documentosFormatado = MyString.FromList(documentos, "<br/>");

                    textoDoDetalhamentoDePagamentos += LinhaDaTabelaDePagamentos;
                    textoDoDetalhamentoDePagamentos = textoDoDetalhamentoDePagamentos.Replace("{Documento}", documentosFormatado);
                    textoDoDetalhamentoDePagamentos = textoDoDetalhamentoDePagamentos.Replace("{Vencimento}", pg.DataVencimento.ToString("dd/MM/yyyy"));
                    // Each row shows the payment's own ValorParaPagamento, and these values sum to
                    // the notice's ValorTotal.
                    textoDoDetalhamentoDePagamentos = textoDoDetalhamentoDePagamentos.Replace("{Valor}", pg.ValorParaPagamento.ToString("#,##0.00"));
                }
                textoDoDetalhamentoDePagamentos += "</table>";
                return textoDoDetalhamentoDePagamentos;
            }

            // Makes one notice per supplier, with payments grouped by IdFornecedor. A group whose
            // supplier is absent from lote.Favorecidos is skipped, and those payments keep their
            // IdNotificacao untouched.
            List<NotificacaoDePagamentoDTO> GeraRegistros()
            {
                var registros = new List<NotificacaoDePagamentoDTO>();
                var grupoDePagamentosPorFavorecido = lote.Pagamentos.ToLookup(p => p.IdFornecedor);

                foreach (var pagamentosDoFavorecido in grupoDePagamentosPorFavorecido)
                {
                    var favorecido = lote.Favorecidos.FirstOrDefault(f => f.IdFornecedor == pagamentosDoFavorecido.First().IdFornecedor);
                    if (favorecido == null) continue;

                    // The CNPJ is used unless it is blank, in which case the CPF is used. A cheque
                    // number, when present, is appended to the payment method. ValorTotal sums the
                    // group, so payments of 100.00 and 250.50 give 350.50.
                    var notificacao = new NotificacaoDePagamentoDTO
                    {
                        CnpjCpfDoFavorecido = string.IsNullOrWhiteSpace(favorecido.Cnpj) ? favorecido.Cpf : favorecido.Cnpj,
                        DataDoEnvio = DateTime.Now,
                        Email = favorecido.Email,
                        DataDoPagamento = lote.DataDePagamento,
                        FormaDePagamento = lote.NumeroDoCheque == null ? lote.FormaDePagamento : lote.FormaDePagamento + " " + lote.NumeroDoCheque,
                        IdEmpresa = lote.IdEmpresa,
                        IdFornecedor = favorecido.IdFornecedor,
                        IdModeloDoRecibo = lote.IdModeloDoRecibo,
                        ValorTotal = pagamentosDoFavorecido.Sum(p => p.ValorParaPagamento)
                    };
                    // The notice is fully built before this call because MontaTexto reads its
                    // date, total, document number and payment method.
                    notificacao.Texto = MontaTexto(notificacao, pagamentosDoFavorecido, favorecido.Nome);
                    registros.Add(notificacao);
                }
                return registros;
            }

            void AtualizaIdNotificacoesDosPagamentosGerados()
            {
                if (!notificacoes.Any()) return;
                // Keys are unique because GeraRegistros emits at most one notice per supplier, so
                // ToDictionary never meets a duplicate.
                var notificacoesPorFornecedor = notificacoes.ToDictionary(n => n.IdFornecedor);
                foreach (var pg in lote.Pagamentos)
                {
                    if (!notificacoesPorFornecedor.ContainsKey(pg.IdFornecedor)) continue;
                    var notificacao = notificacoesPorFornecedor[pg.IdFornecedor];
                    pg.IdNotificacao = notificacao.Id;
                }
            }
        }

        /// <summary>
        /// Expects notices stored by GeraNotificacoes, since the subject uses each Id. The template
        /// is taken from the first notice's company and used for all notices, so an empty list
        /// throws in First(). The recibos argument may be null. Each e-mail is sent in turn with no
        /// catch, so an exception stops the remaining sends.
        /// </summary>
        public void EnviaNotificacoes(List<NotificacaoDePagamentoDTO> notificacoes, List<ReciboBO> recibos)
        {
            var modeloDeEmail = ObtemModeloParaEnvio();

            foreach (var notificacao in notificacoes)
            {
                var parametros = NotificacaoDePagamentoParaParametrosEmail(notificacao);
                var arquivos = ObtemArquivosDeRecibo(notificacao.IdFornecedor);
                var anexos = ConverteArquivosParaAnexos(arquivos);
                new EmailSender().Send(parametros, anexos);
            }

            ModeloDeEmailBO ObtemModeloParaEnvio()
            {
                var modelo = repositorio.ModelosDeEmails.Consulta("Notificação de pagamento", notificacoes.First().IdEmpresa);

                if (modelo == null)
                    throw new Exception("Modelo de e-mail para envio das notificações não encontrado");
                modelo.Repositorio = repositorio;
                return modelo;
            }

            ParametrosParaEMail NotificacaoDePagamentoParaParametrosEmail(NotificacaoDePagamentoDTO notificacao)
            {
                // Both the sender and the login come from the template account's user. The notice
                // address is split on ';', so two addresses joined by ';' become two recipients.
                var parametros = new ParametrosParaEMail
                {
                    Host = modeloDeEmail.Conta.ServidorSMTP,
                    Porta = modeloDeEmail.Conta.Porta,
                    NomeDoUsuario = modeloDeEmail.Conta.Usuario,
                    Senha = modeloDeEmail.Conta.Senha,
                    IsSslHabilitado = modeloDeEmail.Conta.IsSslHabilitado,
                    Remetente = modeloDeEmail.Conta.Usuario,
                    Destinatarios = notificacao.Email.Split(';').ToList(),
                    EmailsParaResposta = modeloDeEmail.Conta.EmailParaResposta,
                    Assunto = $"Notificação de Pagamento Número {notificacao.Id}",
                    Texto = notificacao.Texto,
                    Token = modeloDeEmail.Conta.Token
                };
                return parametros;
            }

            // Returns null, not an empty list, when recibos is null or has none for this supplier.
            // ConverteArquivosParaAnexos passes that on as null.
            List<PrototipoDeAnexo> ObtemArquivosDeRecibo(int idFornecedor)
            {
                var recibosDoFornecedor = recibos?.Where(r => r.IdFornecedor == idFornecedor);
                if (recibosDoFornecedor == null || !recibosDoFornecedor.Any())
                    return null;

                var arquivos = new List<PrototipoDeAnexo>();
                foreach (var recibo in recibosDoFornecedor)
                {
                    // The receipt text becomes an RTF attachment named from its Id padded to three
                    // digits: Id 7 gives Recibo007.rtf and Id 1234 gives Recibo1234.rtf.
                    var arquivo = new PrototipoDeAnexo
                    {
                        Conteudo = recibo.Texto,
                        Nome = $"Recibo{recibo.Id:#000}.rtf",
                        Tipo = MimeTypeVO.rtf.Tipo
                    };
                    arquivos.Add(arquivo);
                }

                return arquivos;
            }
        }

        /// <summary>
        /// Rebuilds one notice body from saved data. Here payments carry ValorPago instead of
        /// ValorParaPagamento, and the supplier name comes from notificacao.NomeDoFornecedor.
        /// Unlike the local version, the table is built before checking whether the template uses
        /// it.
        /// </summary>
        public string MontaTexto(NotificacaoDePagamentoDTO notificacao, IEnumerable<PagamentoDeTituloBO> pagamentos, IEnumerable<OrigemDeContaAPagarDTO> origens)
        {
            var modeloDeEmail = repositorio.ModelosDeEmails.Consulta("Notificação de pagamento", notificacao.IdEmpresa);
            if (modeloDeEmail == null)
                throw new Exception("Modelo de e-mail para envio das notificações não encontrado");

            modeloDeEmail.Repositorio = repositorio;

            EmpresaBO empresa = repositorio.Empresas.ConsultaEmpresa(notificacao.IdEmpresa);
            empresa.Repositorio = empresa.Repositorio ?? repositorio;

            if (modeloDeEmail.Texto.Contains("[Endereco do Emitente]") && empresa.EnderecoDaSede == null) throw new Exception("Endereço da sede não consta no cadastro da empresa " + empresa.Nome);

            var textoDoDetalhamentoDePagamentos = CabecalhoDaTabelaDePagamentos;

            var origensLookup = origens.ToLookup(o => o.IdContaAPagar);

            foreach (var pg in pagamentos)
            {
                var documentos = (from o in origensLookup[pg.IdContaAPagar] orderby o.NumeroDocumento select o.DescricaoDoDocumento).ToList();
                var documentosFormatado = documentos.ToSeparatedString("<br/>");

                textoDoDetalhamentoDePagamentos += LinhaDaTabelaDePagamentos;
                textoDoDetalhamentoDePagamentos = textoDoDetalhamentoDePagamentos.Replace("{Documento}", documentosFormatado);
                textoDoDetalhamentoDePagamentos = textoDoDetalhamentoDePagamentos.Replace("{Vencimento}", pg.DataVencimento.ToString("dd/MM/yyyy"));
                textoDoDetalhamentoDePagamentos = textoDoDetalhamentoDePagamentos.Replace("{Valor}", pg.ValorPago.ToString("#,##0.00"));
            }
            textoDoDetalhamentoDePagamentos += "</table>";

            var conversorParaExtenso = new ConversorParaExtenso();
            var formatador = new FormatadorDeCnpjCpf();

            var texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modeloDeEmail.Texto;

            texto = texto.Replace("\n", "<br/>");
            texto = texto.Replace("[Data do Pagamento]", $"<b>{notificacao.DataDoPagamento:dd/MM/yyyy}</b>");
            texto = texto.Replace("[Nome do Emitente]", empresa.RazaoSocial);
            texto = texto.Replace("[Cnpj/Cpf do Emitente]", empresa.CnpjCpf);
            texto = texto.Replace("[Nome do Favorecido]", notificacao.NomeDoFornecedor);
            texto = texto.Replace("[Cnpj/Cpf do Favorecido]", formatador.Formata(notificacao.CnpjCpfDoFavorecido));
            texto = texto.Replace("[Valor Total]", $"<b>{notificacao.ValorTotal:#,##0.00}</b>");
            texto = texto.Replace("[Valor Total por Extenso]", conversorParaExtenso.Converte(notificacao.ValorTotal) ?? "");
            texto = texto.Replace("[Endereco do Emitente]", empresa.EnderecoDaSede?.EnderecoComMunicipioEstadoECep);
            texto = texto.Replace("[Forma de Pagamento]", "<b>" + notificacao.FormaDePagamento.ToLower() + "</b>");
            if (texto.Contains("[Detalhes dos Titulos Pagos]"))
                texto = texto.Replace("[Detalhes dos Titulos Pagos]", textoDoDetalhamentoDePagamentos);
            texto += "</body>";
            return texto;
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it returns one Attachment per file, in
        /// input order.
        /// </summary>
        internal static List<Attachment> ConverteArquivosParaAnexos(IEnumerable<PrototipoDeAnexo> arquivos)
        {
            if (arquivos == null || !arquivos.Any()) return null;
            var anexos = new List<Attachment>();
            foreach (var arquivo in arquivos)
            {
                var anexo = new EmailAttachmentFactory().Create(arquivo);
                anexos.Add(anexo);
            }

            return anexos;
        }
    }
}
