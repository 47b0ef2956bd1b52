/*
 * Three plain identifier names with no brackets, unlike the other Variaveis sets, and no list
 * helper.
 */
namespace Constants.Constants
{
    public class VariaveisDeEquivalencia
    {
        public const string IdEmpresa = "IdEmpresa";
        public const string IdItemDeEstoque = "IdItemDeEstoque";
        public const string IdLocalDeArmazenagem = "IdLocalDeArmazenagem";
    }
}
