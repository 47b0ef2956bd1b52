/*
 * Input-application origins; the service-order text equals the shared-document one, while
 * RequisicaoDeMateriais holds only "Requisição".
 */
namespace Constants.Constants
{
    public class OrigensDeAplicacoesDeInsumos
    {
        public const string RequisicaoDeMateriais = "Requisição";
        public const string FichaDeAplicacaoDeInsumos = "Ficha";
        public const string OrdemDeServico = "Ordem de serviço";
    }
}
