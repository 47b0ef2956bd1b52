namespace Domain.ControleAgricola
{
    /// <summary> Unit price of an input (stock item) for an agricultural year and harvest, used by the crop budget. </summary>
    public class PrecoDeInsumoBO : BasicBO
    {
        public int IdAnoAgricola { get; set; }
        public int Safra { get; set; }
        public int IdItemDeEstoque { get; set; }
        public decimal PrecoUnitario { get; set; }
    }
}
