/*
 * Holds the settings for sending obligation notices by e-mail: the type, an on/off flag, the
 * sending account, a subject and a body.
 */
using Infra;

namespace DataTransfer.DTO
{
    public class ParametrosDeNotificacaoDeObrigacoesDTO : DTOBase
    {
        /// <summary>
        /// Each constant holds its own name as text, because nameof returns the identifier.
        /// </summary>
        public const string ParametrosDeClientes = nameof(ParametrosDeClientes);
        public const string ParametrosDeUsuarios = nameof(ParametrosDeUsuarios);
        public string Tipo { get; set; }
        public bool NotificacaoHabilitada { get; set; }
        public int IdContaDeEmail { get; set; }
        public string Assunto { get; set; }
        public string Texto { get; set; }
    }
}
