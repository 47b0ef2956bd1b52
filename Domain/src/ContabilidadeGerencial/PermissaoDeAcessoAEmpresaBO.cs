/*
 * Pairs an IdUsuario with an IdEmpresa, with no validation or behaviour of its own.
 */
using Infra;

namespace Domain.ContabilidadeGerencial
{
    public class PermissaoDeAcessoAEmpresaBO : BasicBO
    {
        public int IdEmpresa { get; set; }

        public int IdUsuario { get; set; }
    }
}
