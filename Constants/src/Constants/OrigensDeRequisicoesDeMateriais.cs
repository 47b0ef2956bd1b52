/*
 * Declares the two origin labels for material requisitions, a direct one and one tied to a service
 * order.
 */
namespace Constants.Constants
{
    public class OrigensDeRequisicoesDeMateriais
    {
        public const string Direta = "Direta";
        public const string OrdemDeServico = "Ordem de Serviço";
    }
}
