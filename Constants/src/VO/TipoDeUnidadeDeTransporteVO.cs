/*
 * Holds two transport unit types, traction and trailer, as fixed instances that pair an integer
 * code with a name starting with that code.
 */
namespace Constants.VO
{
    /// <summary>
    /// Transport unit types of an MDF-e (tpUnidTransp).
    /// </summary>
    public class TipoDeUnidadeDeTransporteVO
    {
        public static TipoDeUnidadeDeTransporteVO RodoviarioTracao = new TipoDeUnidadeDeTransporteVO(1, "1 - Rodoviário tração");
        public static TipoDeUnidadeDeTransporteVO RodoviarioReboque = new TipoDeUnidadeDeTransporteVO(2, "2 - Rodoviário reboque");

        public int Codigo { get; }
        public string Nome { get; }

        public TipoDeUnidadeDeTransporteVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
