using System.IO;
using System.Net.Mail;
using System.Text;

namespace Infra.Email
{
    public class EmailAttachmentFactory
    {
        /// <summary>
        /// An attachment holding the prototype's text as UTF-8, under its name and MIME type.
        /// </summary>
        public Attachment Create(PrototipoDeAnexo prototipo)
        {
            var dados = new MemoryStream(Encoding.UTF8.GetBytes(prototipo.Conteudo ?? string.Empty));
            return new Attachment(dados, prototipo.Nome, prototipo.Tipo);
        }
    }
}
