/*
 * Names the single fleet integration event source defined here.
 */
namespace Constants.Constants
{
    public class OrigensDeEventosDeIntegracaoFrotas
    {
        public const string OrdemDeServicoDORNEVO = "OrdemDeServicoDORNEVO";
    }
}
