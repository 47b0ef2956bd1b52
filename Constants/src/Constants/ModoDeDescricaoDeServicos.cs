/*
 * Two text constants naming how services are described.
 */
namespace Constants.Constants
{
    public class ModoDeDescricaoDeServicos
    {
        public const string Texto = "Texto";
        public const string Tabela = "Tabela";
    }
}
