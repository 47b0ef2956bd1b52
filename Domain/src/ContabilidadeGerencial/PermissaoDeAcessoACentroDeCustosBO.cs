namespace Domain.ContabilidadeGerencial
{
    /// <summary> Grants a user access to one CentroDeCustos. </summary>
    public class PermissaoDeAcessoACentroDeCustosBO : BasicBO
    {
        public int IdUsuario { get; set; }
        public int IdCentroDeCustos { get; set; }
    }
}
