namespace Domain.Estoques
{
    /// <summary> Stock balance of an item (and lot) at a location: quantity, value and average cost. </summary>
    public class SaldoDeEstoqueBO : BasicBO
    {
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        public int? IdLote { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public decimal CustoMedio { get; set; }
    }
}
