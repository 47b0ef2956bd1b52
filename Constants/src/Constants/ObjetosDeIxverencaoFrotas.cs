namespace Constants.Constants
{
    /// <summary>
    /// The kinds of object exchanged with the fleet ixverention.
    /// </summary>
    public class ObjetosDeIxverencaoFrotas
    {
        public const string OrdemDeServico = "Ordem de serviço";
        public const string Orcamento = "Orçamento";
        public const string TaxaAdm = "Taxa Adm.";
    }
}
