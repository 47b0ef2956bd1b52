namespace Constants.VO
{
    /// <summary>
    /// Situations of an NF-e in a summary of issued NF-es (cSitNFe).
    /// </summary>
    public class SituacaoNFeVO
    {
        public static SituacaoNFeVO Autorizada = new SituacaoNFeVO(1, "Autorizada");
        public static SituacaoNFeVO Denegada = new SituacaoNFeVO(2, "Denegada");
        public static SituacaoNFeVO Cancelada = new SituacaoNFeVO(3, "Cancelada");

        public int Codigo { get; }
        public string Nome { get; }

        public SituacaoNFeVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
