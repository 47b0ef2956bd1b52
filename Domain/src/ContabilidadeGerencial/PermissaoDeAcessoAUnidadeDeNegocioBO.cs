namespace Domain.ContabilidadeGerencial
{
    /// <summary> Grants a user access to one UnidadeDeNegocio. </summary>
    public class PermissaoDeAcessoAUnidadeDeNegocioBO : BasicBO
    {
        public int IdUsuario { get; set; }
        public int IdUnidadeDeNegocio { get; set; }
    }
}
