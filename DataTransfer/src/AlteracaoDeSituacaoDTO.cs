/*
 * Holds a list of identifiers and a text value, and passes the matching PropertyNames constant to
 * the inherited Alterar call whenever either property really changes.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class AlteracaoDeSituacaoDTO : DTOBase
    {
        private List<IdentificadorDTO> _identificadores;
        public List<IdentificadorDTO> Identificadores
        {
            get => _identificadores;
            set
            {
                // List equality here is by reference, so a new list with the same items still
                // counts as a change and calls Alterar.
                if (Equals(_identificadores, value))
                    return;
                _identificadores = value;
                Alterar(PropertyNames.Identificadores);
            }
        }

        private string _situacao;
        public string Situacao
        {
            get => _situacao;
            set
            {
                if (string.Equals(_situacao, value))
                    return;

                _situacao = value;
                Alterar(PropertyNames.Situacao);
            }
        }
    }
}
