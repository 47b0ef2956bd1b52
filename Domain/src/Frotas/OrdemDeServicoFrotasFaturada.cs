/*
 * Plain data holder for a billed fleet service order and its client and status.
 */
namespace Domain.Frotas
{
    public class OrdemDeServicoFrotasFaturada
    {
        public int IdOrdemDeServico { get; set; }
        public int IdCliente { get; set; }
        public int NumeroDaOS { get; set; }
        public string Situacao { get; set; }
    }
}
