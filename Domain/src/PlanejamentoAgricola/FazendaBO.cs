namespace Domain.PlanejamentoAgricola
{
    /// <summary> Farm; its fields belong to a business unit. </summary>
    public class FazendaBO : BasicBO
    {
        public string Nome { get; set; }
        public int IdUnidadeDeNegocio { get; set; }
    }
}
