namespace Constants.VO
{
    /// <summary>
    /// NF-e events, by their code (tpEvento) and name.
    /// </summary>
    public class TipoDeEventoNFeVO
    {
        public static TipoDeEventoNFeVO AverbacaoDeExportacao = new TipoDeEventoNFeVO("790700", "Averbação para Exportação");

        public string Codigo { get; }
        public string Nome { get; }

        public TipoDeEventoNFeVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
