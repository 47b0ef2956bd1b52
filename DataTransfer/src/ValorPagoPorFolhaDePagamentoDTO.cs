/*
 * Pairs a payroll sheet id with the amount paid against it.
 */
namespace DataTransfer.DTO
{
    using PropertyChanged;

    [AddINotifyPropertyChangedInterface]
    public class ValorPagoPorFolhaDePagamentoDTO
    {

        public int IdFolha { get; set; }

        public decimal ValorPago { get; set; }

    }
}
