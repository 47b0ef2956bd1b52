/*
 * Pairs an IdUsuario with an IdLocalDeArmazenagem, with no validation or behaviour of its own.
 */
using Infra;

namespace Domain.ContabilidadeGerencial
{
    public class PermissaoDeAcessoALocalDeArmazenagemBO : BasicBO
    {
        public int IdLocalDeArmazenagem { get; set; }

        public int IdUsuario { get; set; }
    }
}
