/*
 * Sends a message with a rich-text attachment through EmailSender to a local SMTP server that
 * saves what it receives as files in a temporary folder. The saved message is then read back to
 * check recipients, reply address, HTML body and attachment name. A second test shows that Send
 * throws when every recipient is blank.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using Infra.Email;
using Stubs;
using Xunit;

namespace Tests.Infra
{
    /// <summary>
    /// Sending a notice with an attachment, through the SMTP stand-in on this machine.
    /// </summary>
    public class EmailTests
    {
        [Fact]
        public void EmailSenderDeliversTheMessageToEveryRecipient()
        {
            // A fresh folder per run keeps messages from other runs out of the check.
            var pasta = Path.Combine(Path.GetTempPath(), "smtp-" + Guid.NewGuid().ToString("N"));
            // Port 0 is passed and Porta is read after Inicia, so the sender uses whatever port
            // the server ends up on.
            using (var servidor = new SmtpServidor(0, pasta))
            {
                servidor.Inicia();
                var parametros = new ParametrosParaEMail
                {
                    Host = "127.0.0.1",
                    Porta = servidor.Porta,
                    NomeDoUsuario = "financeiro@fazenda.com.br",
                    Senha = "segredo",
                    Remetente = "financeiro@fazenda.com.br",
                    Destinatarios = "fornecedor@empresa.com.br;;contato@empresa.com.br".Split(';').ToList(),
                    EmailsParaResposta = "resposta@fazenda.com.br",
                    Assunto = "Notificação de Pagamento Número 7",
                    Texto = "Valor <b>1.234,50</b>"
                };
                var anexo = new EmailAttachmentFactory().Create(new PrototipoDeAnexo { Conteudo = "{\\rtf1 Recibo}", Nome = "Recibo007.rtf", Tipo = "application/rtf" });

                new EmailSender().Send(parametros, new List<Attachment> { anexo });

                string mensagem = null;
                // Delivery can land after Send returns, so the folder is polled up to 50 times at
                // 100 ms, about five seconds.
                for (int i = 0; i < 50 && mensagem == null; i++)
                {
                    mensagem = Directory.GetFiles(pasta).Select(File.ReadAllText).FirstOrDefault();
                    if (mensagem == null) Thread.Sleep(100);
                }
                Assert.NotNull(mensagem);
                // The empty entry from the doubled semicolon is skipped; only the two real
                // addresses appear.
                Assert.Contains("X-Envelope-To: fornecedor@empresa.com.br, contato@empresa.com.br", mensagem);
                Assert.Contains("Reply-To: resposta@fazenda.com.br", mensagem);
                Assert.Contains("text/html", mensagem);
                Assert.Contains("Recibo007.rtf", mensagem);
            }
            Directory.Delete(pasta, true);
        }

        [Fact]
        public void EmailSenderRefusesAMessageWithoutRecipients()
        {
            var parametros = new ParametrosParaEMail { Host = "127.0.0.1", Porta = 1, Remetente = "a@b.com", Destinatarios = new List<string> { "", " " } };
            Assert.ThrowsAny<Exception>(() => new EmailSender().Send(parametros));
        }
    }
}
