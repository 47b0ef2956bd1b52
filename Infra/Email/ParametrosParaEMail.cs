using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Infra.Email
{
    /// <summary>
    /// One message to send and the SMTP account to send it through.
    /// </summary>
    [DataContract]
    public class ParametrosParaEMail
    {
        [DataMember]
        public string Host { get; set; }
        [DataMember]
        public int Porta { get; set; }
        [DataMember]
        public string NomeDoUsuario { get; set; }
        [DataMember]
        public string Senha { get; set; }
        /// <summary>
        /// The account's token, carried with the other settings; the SMTP client authenticates
        /// with NomeDoUsuario and Senha.
        /// </summary>
        [DataMember]
        public string Token { get; set; }
        [DataMember]
        public bool IsSslHabilitado { get; set; }
        [DataMember]
        public string Remetente { get; set; }
        [DataMember]
        public List<string> Destinatarios { get; set; }
        /// <summary>
        /// Reply-to addresses, separated by ';' or ','.
        /// </summary>
        [DataMember]
        public string EmailsParaResposta { get; set; }
        [DataMember]
        public string Assunto { get; set; }
        /// <summary>
        /// The body; text with HTML tags is sent as HTML, other text as plain text.
        /// </summary>
        [DataMember]
        public string Texto { get; set; }
    }
}
