/*
 * Holds one advance total for each company and customer pair.
 */
namespace DataTransfer.DTO
{
    public class SaldoDeAdiantamentoPorClienteDTO
    {
        public int IdEmpresa { get; set; }
        public int IdCliente { get; set; }
        public decimal Valor { get; set; }
    }
}
