/*
 * Plain data record that pairs a stock movement's original and new value with its quantity and its
 * origin name and id.
 */
namespace Domain.Estoques
{
  public  class ValorDeSaidaDeEstoqueAlterado
    {
        public int IdMovimento { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorOriginal { get; set; }
        public decimal NovoValor { get; set; }
        public string Origem { get; set; }
        public int IdOrigem { get; set; }
    }
}
