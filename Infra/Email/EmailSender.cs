/*
 * Builds one MailMessage from ParametrosParaEMail plus any ready-made attachments, such as those
 * EmailAttachmentFactory creates from a PrototipoDeAnexo, and hands it to an SmtpClient set up
 * from the same parameters. MailAddress checks each address as it is added, so a malformed one
 * throws before any connection is made.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;

namespace Infra.Email
{
    /// <summary>
    /// Sends a message through the SMTP server the parameters name.
    /// </summary>
    public class EmailSender
    {
        /// <summary>
        /// Matches a tag such as "&lt;p&gt;" or "&lt;/b &gt;"; a "&lt;" not followed by a letter,
        /// as in "a &lt; b", does not count.
        /// </summary>
        private static readonly Regex tagHtml = new Regex(@"<\s*/?\s*[a-zA-Z][^>]*>");

        /// <summary>
        /// Blank recipients (as left by a trailing ';') are skipped; a message with no recipient
        /// left throws. The account logs in when it has a user name. SMTP failures surface as
        /// exceptions.
        /// </summary>
        public void Send(ParametrosParaEMail parametros, List<Attachment> anexos = null)
        {
            // Disposing the message also disposes the attachments added to it, so callers must not
            // reuse them after Send.
            using (var mensagem = new MailMessage())
            {
                mensagem.From = new MailAddress(parametros.Remetente.Trim());
                foreach (var destinatario in parametros.Destinatarios ?? new List<string>())
                    if (!string.IsNullOrWhiteSpace(destinatario))
                        mensagem.To.Add(new MailAddress(destinatario.Trim()));
                if (mensagem.To.Count == 0)
                    throw new Exception("Nenhum destinatário informado para o e-mail!");
                foreach (var resposta in (parametros.EmailsParaResposta ?? "").Split(';', ','))
                    if (!string.IsNullOrWhiteSpace(resposta))
                        mensagem.ReplyToList.Add(new MailAddress(resposta.Trim()));

                mensagem.Subject = parametros.Assunto;
                // UTF8Encoding(false) writes no byte-order mark.
                mensagem.SubjectEncoding = new UTF8Encoding(false);
                mensagem.Body = parametros.Texto ?? string.Empty;
                mensagem.BodyEncoding = new UTF8Encoding(false);
                // Any tag anywhere makes the whole body HTML.
                mensagem.IsBodyHtml = tagHtml.IsMatch(mensagem.Body);
                if (anexos != null)
                    foreach (var anexo in anexos)
                        mensagem.Attachments.Add(anexo);

                using (var cliente = new SmtpClient(parametros.Host, parametros.Porta))
                {
                    cliente.EnableSsl = parametros.IsSslHabilitado;
                    cliente.DeliveryMethod = SmtpDeliveryMethod.Network;
                    // Without a user name the client keeps its default credential settings.
                    if (!string.IsNullOrEmpty(parametros.NomeDoUsuario))
                    {
                        cliente.UseDefaultCredentials = false;
                        cliente.Credentials = new NetworkCredential(parametros.NomeDoUsuario, parametros.Senha);
                    }
                    cliente.Send(mensagem);
                }
            }
        }
    }
}
