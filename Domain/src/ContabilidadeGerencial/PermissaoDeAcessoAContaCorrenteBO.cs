/*
 * Pairs an IdUsuario with an IdContaCorrente, with no validation or behaviour of its own.
 */
using Infra;

namespace Domain.ContabilidadeGerencial
{
    public class PermissaoDeAcessoAContaCorrenteBO : BasicBO
    {
        public int IdContaCorrente { get; set; }

        public int IdUsuario { get; set; }
    }
}
