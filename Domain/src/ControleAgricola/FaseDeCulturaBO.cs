namespace Domain.ControleAgricola
{
    /// <summary> Growth stage of a crop. </summary>
    public class FaseDeCulturaBO : BasicBO
    {
        public int IdCultura { get; set; }
        public string Nome { get; set; }
    }
}
