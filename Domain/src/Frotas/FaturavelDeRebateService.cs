/*
 * Builds billable rebate entries ("Rebate sobre nota fiscal") from paid supplier bills and builds
 * and sends service-order notification e-mails. GeraFaturaveis loads every invoice integration,
 * client and purchase invoice for the given bills up front. It then walks each bill's
 * integrations, prorating each invoice's discount total by the integration's share of the
 * invoice's net value. A running total per invoice, seeded with rebates already billed, absorbs
 * rounding leftovers. The notification service is used in two steps: GeraNotificacoes renders the
 * texts from an e-mail template, and EnviaNotificacoes sends them through the account recorded on
 * the first notification.
 */
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Vendas;
using Domain.Compras;
using Domain.Frotas;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.Email;
using DataTransfer.DTO;
using System.Net.Mail;

namespace Domain.Frotas
{
    public class FaturavelDeRebateService
    {
        private readonly IRepositorio repositorio;
        public FaturavelDeRebateService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }
        public List<FaturavelBO> GeraFaturaveis(IEnumerable<ContaAPagarBO> contasAPagar)
        {
            var retorno = new List<FaturavelBO>();
            var idsContasAPagars = contasAPagar.Select(t => t.Id).ToList();
            // The bill ids are used to fetch all integrations in one call, so each bill is not
            // queried separately.
            var integracoes = repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ListaIntegracoesDasContasAPagar(idsContasAPagars);
            // A lookup returns an empty sequence for a missing key, so a bill with no integrations
            // reaches the check below instead of throwing.
            var integracoesPorContaAPagar = integracoes.ToLookup(i => i.IdObjeto);
            var todosOsClientes = repositorio.ClientesFornecedores.ListaClientesFornecedores().Where(c => c.IsCliente);
            // Clients are keyed by NomeFantasia because bills name their client only through Tag1.
            // When names repeat, the first match is used.
            var clientesPorNomeFantasia = todosOsClientes.ToLookup(c => c.NomeFantasia);
            var idsDasNotasFiscais = integracoes.Select(i => i.IdNotaFiscal).Distinct().ToList();
            var notasFiscaisDeCompra = repositorio.NotasFiscaisDeCompra.ListaNotas(idsDasNotasFiscais).ToDictionary(n => n.Id);
            repositorio.Associa(notasFiscaisDeCompra.Values);
            // Seeds each invoice's running total with the non-cancelled rebates already billed
            // against it. New entries are added on top, so leftover cents are judged against the
            // whole amount billed for the invoice.
            var faturadoPorNota = repositorio.Faturaveis.ListaFaturaveisDasOrigens("Rebate sobre nota fiscal", idsDasNotasFiscais).Where(f => f.Situacao != "Cancelado").GroupBy(f => f.IdOrigem).Select(grupo => new TotalFaturado { IdOrigem = grupo.Key, Valor = grupo.Sum(f => f.ValorTotal) }).ToDictionary(f => f.IdOrigem);
            // Bills with zero or negative principal never produce a rebate.
            foreach (var contaAPagar in contasAPagar.Where(t => t.ValorPrincipal > 0))
            {
                var integracoesDaConta = integracoesPorContaAPagar[contaAPagar.Id];
                if (!integracoesDaConta.Any()) continue;
                // These ids come from the bill's own IntegracoesDeNotasFiscais rather than the
                // lookup built above. The duplicate check therefore covers only the invoices the
                // bill itself carries.
                var idsDasNotasFiscaisDaConta = contaAPagar.IntegracoesDeNotasFiscais.Select(i => i.IdNotaFiscal).Distinct().ToList();
                // Skips a bill when any rebate entry for its invoices already mentions its
                // installment number. The number is followed by a space in the description, so
                // "parcela 1" does not match "parcela 10".
                var faturaveisDoRebate = repositorio.Faturaveis.ListaFaturaveisDasOrigens("Rebate sobre nota fiscal", idsDasNotasFiscaisDaConta).Where(f => f.Descricao.Contains("parcela " + contaAPagar.NumeroParcela + " "));
                if (faturaveisDoRebate.Any()) continue;
                foreach (var integracaoDaConta in integracoesDaConta)
                {
                    // Integrations whose invoice was not returned by ListaNotas are skipped
                    // silently.
                    if (!notasFiscaisDeCompra.ContainsKey(integracaoDaConta.IdNotaFiscal)) continue;
                    var notaFiscal = notasFiscaisDeCompra[integracaoDaConta.IdNotaFiscal];
                    // Only invoices that have discounts and are linked to a purchase order produce
                    // a rebate.
                    if (notaFiscal.ValorTotalDosDescontos == 0) continue;
                    if (!notaFiscal.PossuiVinculoComOrdemDeCompra) continue;
                    var cliente = clientesPorNomeFantasia[contaAPagar.Tag1].FirstOrDefault();
                    // A missing client aborts the whole run, so no entries are returned for any
                    // bill.
                    if (cliente == null) throw new Exception($"Cliente com nome fantasia {contaAPagar.Tag1} não encontrado!");
                    cliente.Repositorio = cliente.Repositorio ?? repositorio;
                    // This is the integration's share of the invoice's net value. For example,
                    // 333.33 out of 1000.00 gives 0.33333.
                    var percentualDaReceita = integracaoDaConta.Valor / notaFiscal.ValorLiquido;
                    var faturavelDoRebate = new FaturavelBO()
                    {
                        DataDeVencimento = DateTime.Today,
                        Descricao = $"Taxa administrativa parcela {contaAPagar.NumeroParcela} referente à NF {notaFiscal.NumeroNotaFiscal} de {notaFiscal.Fornecedor.Nome} emitida em {notaFiscal.DataDeEmissao:dd/MM/yyyy} para atendimento à ordem de serviço {contaAPagar.NumeroDoPedido} de {cliente.Nome} quitada em {contaAPagar.Pagamentos.Last().DataPagamento:dd/MM/yyyy}.",
                        IdCliente = cliente.Id,
                        IdEmpresa = contaAPagar.IdEmpresa,
                        IdOrigem = notaFiscal.Id,
                        Origem = "Rebate sobre nota fiscal",
                        Situacao = "Aguardando autorização",
                        IdSacado = contaAPagar.IdFornecedor,
                        ValorTotal = Decimal.Round(notaFiscal.ValorTotalDosDescontos * percentualDaReceita, 2),
                        DataDeCriacao = DateTime.Today
                    };
                    retorno.Add(faturavelDoRebate);
                    // TotalFaturado is a class, so the instance taken or created here is the one
                    // held in the dictionary, and later additions persist across bills.
                    var totalFaturadoParaANota = faturadoPorNota.ContainsKey(notaFiscal.Id) ? faturadoPorNota[notaFiscal.Id] : new TotalFaturado { IdOrigem = notaFiscal.Id, Valor = 0m };
                    if (!faturadoPorNota.ContainsKey(notaFiscal.Id)) faturadoPorNota.Add(notaFiscal.Id, totalFaturadoParaANota);
                    var diferenca = notaFiscal.ValorTotalDosDescontos - totalFaturadoParaANota.Valor - faturavelDoRebate.ValorTotal;
                    // Differences under 0.10 are treated as rounding and pushed into this entry.
                    // With three 33.33 entries against 100.00, the third sees 100.00 − 66.66 −
                    // 33.33 = 0.01 and becomes 33.34. Larger gaps are left as they are.
                    if (diferenca != 0 && Math.Abs(diferenca) < 0.1m) faturavelDoRebate.ValorTotal += diferenca;
                    totalFaturadoParaANota.Valor += faturavelDoRebate.ValorTotal;
                }
            }
            return retorno;
        }
        /// <summary>
        /// Mutable running total of rebate value per invoice id. It is used only inside
        /// GeraFaturaveis.
        /// </summary>
        private class TotalFaturado
        {
            public int IdOrigem { get; set; }
            public decimal Valor { get; set; }
        }
    }
    public class NotificacaoDeOrdemDeServicoFrotasService
    {
        private readonly IRepositorio repositorio;
        public NotificacaoDeOrdemDeServicoFrotasService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }
        /// <summary>
        /// Builds one notification per service order. Any order without a budget throws and
        /// discards the whole batch.
        /// </summary>
        public List<NotificacaoDeOrdemDeServicoJMKDTO> GeraNotificacoes(IEnumerable<int> idsOrdensDeServicos)
        {
            var retorno = new List<NotificacaoDeOrdemDeServicoJMKDTO>();
            // Uses the first permitted company only to look up the e-mail template.
            var empresa = repositorio.Empresas.ListaEmpresasPermitidas().First();
            empresa.Repositorio = empresa.Repositorio ?? repositorio;
            // The template is looked up by a fixed name for that company. Its IdConta decides
            // which account EnviaNotificacoes will later use.
            var modeloDeEmail = repositorio.ModelosDeEmails.Consulta("Notificação de ordem de serviço DORNEVO", empresa.Id);
            if (modeloDeEmail == null) throw new Exception($"Modelo de e-mail para envio das notificações não encontrado!");
            modeloDeEmail.Repositorio = repositorio;
            var urlBaseDoFormulario = repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE");
            if (String.IsNullOrEmpty(urlBaseDoFormulario)) throw new Exception($"Url base não parametrizada!");
            // The template and base URL are checked before any order is loaded, so a configuration
            // gap fails before any work is done.
            var ordensDeServicos = repositorio.OrdensDeServicosFrotas.ListaOrdensIdentificadas(idsOrdensDeServicos);
            foreach (var ordemDeServico in ordensDeServicos)
            {
                ordemDeServico.Repositorio = repositorio;
                if (ordemDeServico.Orcamentos == null || !ordemDeServico.Orcamentos.Any()) throw new Exception("Orçamento não encontrado!");
                var notificacao = new NotificacaoDeOrdemDeServicoJMKDTO
                {
                    DataDoEnvio = DateTime.Today,
                    Email = ordemDeServico.Orcamentos.FirstOrDefault().Fornecedor.Email,
                    IdContaDeEmail = modeloDeEmail.IdConta,
                    IdOrdemDeServico = ordemDeServico.Id,
                    NumeroDaOS = ordemDeServico.NumeroDaOS,
                    Url = String.Format("{0}/Documentos/OrdensDeServicos/FormularioDeAnexos/{1}/{2}", urlBaseDoFormulario, repositorio.DatabaseName.ToLower(), ordemDeServico.Uid)
                };
                notificacao.Texto = GeraTextoDaMensagem(notificacao, modeloDeEmail);
                retorno.Add(notificacao);
            }
            return retorno;
        }
        /// <summary>
        /// A null or empty list returns without doing anything. Every notification is sent through
        /// the account of the first one, so the list is expected to share one IdContaDeEmail.
        /// </summary>
        public void EnviaNotificacoes(List<NotificacaoDeOrdemDeServicoJMKDTO> notificacoes)
        {
            if (notificacoes == null || !notificacoes.Any()) return;
            var contaDeEmail = repositorio.ContasDeEmails.ConsultaConta(notificacoes.First().IdContaDeEmail);
            if (contaDeEmail == null) throw new Exception($"Conta de e-mail para envio das notificações não encontrada!");
            contaDeEmail.Repositorio = repositorio;
            foreach (var notificacao in notificacoes)
            {
                var parametrosParaEMail = GeraParametroDeEMail(notificacao, contaDeEmail);
                // A new sender is created for each message. A failure in Send stops the loop, so
                // the remaining notifications are not sent.
                var sender = new EmailSender();
                sender.Send(parametrosParaEMail, null);
            }
        }
        /// <summary>
        /// Wraps the template in a styled body and turns newlines into &lt;br/&gt;. It then fills
        /// the [Número da OS] and [Link] placeholders. Because newlines are converted first, the
        /// inserted URL is not altered by that step.
        /// </summary>
        private static string GeraTextoDaMensagem(NotificacaoDeOrdemDeServicoJMKDTO notificacao, ModeloDeEmailBO modeloDeEmail)
        {
            string corpo = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modeloDeEmail.Texto;
            corpo = corpo.Replace("\n", "<br/>");
            corpo = corpo.Replace("[Número da OS]", notificacao.NumeroDaOS.ToString());
            corpo = corpo.Replace("[Link]", notificacao.Url);
            corpo += "</body>";
            return corpo;
        }
        /// <summary>
        /// Maps the account's SMTP settings and credentials onto the message. The sender address is
        /// the account user, and replies go to EmailParaResposta.
        /// </summary>
        private static ParametrosParaEMail GeraParametroDeEMail(NotificacaoDeOrdemDeServicoJMKDTO notificacao, ContaDeEmailBO contaDeEmail)
        {
            ParametrosParaEMail parametrosParaEMail = new ParametrosParaEMail();
            parametrosParaEMail.Host = contaDeEmail.ServidorSMTP;
            parametrosParaEMail.Porta = contaDeEmail.Porta;
            parametrosParaEMail.NomeDoUsuario = contaDeEmail.Usuario;
            parametrosParaEMail.Senha = contaDeEmail.Senha;
            parametrosParaEMail.Token = contaDeEmail.Token;
            parametrosParaEMail.IsSslHabilitado = contaDeEmail.IsSslHabilitado;
            parametrosParaEMail.Remetente = contaDeEmail.Usuario;
            parametrosParaEMail.Destinatarios = notificacao.Email.Split(';').ToList();
            parametrosParaEMail.EmailsParaResposta = contaDeEmail.EmailParaResposta;
            parametrosParaEMail.Assunto = String.Format("Faturamento da Ordem de Serviço {0}", notificacao.NumeroDaOS);
            parametrosParaEMail.Texto = notificacao.Texto;
            return parametrosParaEMail;
        }
    }
}
