namespace Domain.PlanejamentoAgricola
{
    /// <summary> A version of the crop budget of an agricultural year and harvest. </summary>
    public class VersaoDeOrcamentoAgricolaBO : BasicBO
    {
        public int IdAnoAgricola { get; set; }
        public int Safra { get; set; }
    }
}
