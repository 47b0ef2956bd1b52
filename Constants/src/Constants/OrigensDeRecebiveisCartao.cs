/*
 * Declares one origin label for card receivables; its text equals the service-order label in the
 * billable and stock-movement origins.
 */
namespace Constants.Constants
{
    public class OrigensDeRecebiveisCartao
    {
        public const string OrdemDeServico = "Ordem de serviço";
    }
}
