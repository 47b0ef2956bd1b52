/*
 * Holds the four NF-e purposes as shared static instances, each pairing its numeric finNFe code
 * with a display name that begins with the same code.
 */
namespace Constants.VO
{
    /// <summary>
    /// The purposes of an NF-e (finNFe), by their code in the layout.
    /// </summary>
    public class FinalidadeDeNFeVO
    {
        public static FinalidadeDeNFeVO Normal = new FinalidadeDeNFeVO(1, "1 - NF-e normal");
        public static FinalidadeDeNFeVO Complementar = new FinalidadeDeNFeVO(2, "2 - NF-e complementar");
        public static FinalidadeDeNFeVO Ajuste = new FinalidadeDeNFeVO(3, "3 - NF-e de ajuste");
        public static FinalidadeDeNFeVO Devolucao = new FinalidadeDeNFeVO(4, "4 - Devolução de mercadoria");

        public int Codigo { get; }
        public string Nome { get; }

        /// <summary>
        /// Nothing checks the arguments, so callers can build values beyond the four listed.
        /// </summary>
        public FinalidadeDeNFeVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
