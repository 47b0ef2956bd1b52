/*
 * Holds one fixed country, Brasil, as an instance that pairs its two-letter ISO code with its
 * display name.
 */
namespace Constants.VO
{
    /// <summary>
    /// Countries by their ISO 3166 code.
    /// </summary>
    public class PaisVO
    {
        public static PaisVO Brasil = new PaisVO("BR", "Brasil");

        public string CodigoIso { get; }
        public string Nome { get; }

        public PaisVO(string codigoIso, string nome)
        {
            CodigoIso = codigoIso;
            Nome = nome;
        }
    }
}
