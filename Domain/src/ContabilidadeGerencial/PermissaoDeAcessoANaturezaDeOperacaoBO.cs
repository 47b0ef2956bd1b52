namespace Domain.ContabilidadeGerencial
{
    /// <summary> Grants a user access to one NaturezaDeOperacao. </summary>
    public class PermissaoDeAcessoANaturezaDeOperacaoBO : BasicBO
    {
        public int IdUsuario { get; set; }
        public int IdNatureza { get; set; }
    }
}
