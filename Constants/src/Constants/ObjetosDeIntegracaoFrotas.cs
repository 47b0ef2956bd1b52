/*
 * Objeto texts naming a fleet integration exception's target: service order, budget or admin fee.
 */
namespace Constants.Constants
{
    public class ObjetosDeIntegracaoFrotas
    {
        public const string OrdemDeServico = "Ordem de serviço";
        public const string Orcamento = "Orçamento";
        public const string TaxaAdm = "Taxa Adm.";
    }
}
