/*
 * Carries the stock of an item or lot at one location, with its address, quantity, value and
 * average cost. The attribute adds property change notifications.
 */
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class SaldoEmEstoquePorLocalDTO
    {
        public int IdLocal { get; set; }
        public string NomeDoLocal { get; set; }
        public int? IdLote { get; set; }
        public string NumeroDoLote { get; set; }
        public string EnderecoDeEstoque { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public decimal CustoMedio { get; set; }
    }
}
