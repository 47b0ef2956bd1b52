/*
 * Carries a confirmation prompt's message and extra-option label, and records the answer given.
 */
namespace DataTransfer.DTO
{
    public class ConfirmacaoDTO
    {
        public ConfirmacaoDTO(string textoMensagem, string textoOpcaoAdicional)
        {
            TextoMensagem = textoMensagem;
            TextoOpcaoAdicional = textoOpcaoAdicional;
        }

        public string TextoMensagem { get; set; }

        public string TextoOpcaoAdicional { get; set; }

        public string OpcaoSelecionada { get; set; }

        /// <summary>
        /// Only the exact, case-sensitive text "Sim" confirms; null or anything else gives false.
        /// </summary>
        public bool Confirmou => OpcaoSelecionada == "Sim";

        public bool MarcouOpcaoAdicional { get; set; }
    }
}
