/*
 * Lists six ways a rural property can be exploited, as fixed instances that each pair a number
 * with a display name.
 */
namespace Constants.VO
{
    /// <summary>
    /// How a rural property is exploited, by its code in the LCDPR.
    /// </summary>
    public class TipoDeExploracaoDeImovelRuralVO
    {
        /// <summary>
        /// Each Codigo, from 1 to 6, is the number that begins its Nome; for example, 4 goes with
        /// "4 - Parceria". The class offers no lookup by code.
        /// </summary>
        public static TipoDeExploracaoDeImovelRuralVO ExploracaoIndividual = new TipoDeExploracaoDeImovelRuralVO(1, "1 - Exploração individual");
        public static TipoDeExploracaoDeImovelRuralVO Condominio = new TipoDeExploracaoDeImovelRuralVO(2, "2 - Condomínio");
        public static TipoDeExploracaoDeImovelRuralVO ImovelArrendado = new TipoDeExploracaoDeImovelRuralVO(3, "3 - Imóvel arrendado");
        public static TipoDeExploracaoDeImovelRuralVO Parceria = new TipoDeExploracaoDeImovelRuralVO(4, "4 - Parceria");
        public static TipoDeExploracaoDeImovelRuralVO Comodato = new TipoDeExploracaoDeImovelRuralVO(5, "5 - Comodato");
        public static TipoDeExploracaoDeImovelRuralVO Outros = new TipoDeExploracaoDeImovelRuralVO(6, "6 - Outros");

        public int Codigo { get; }
        public string Nome { get; }

        public TipoDeExploracaoDeImovelRuralVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
