
namespace Infra.NFe
{
    public class VerificadorDeVersaoDeNFe
    {
        /// <summary>
        /// True for the infNFe types of the layouts read here: 2.00, 3.10 and 4.00.
        /// </summary>
        public bool IsVersaoSuportada(System.Type tipoDeNFe)
        {
            return tipoDeNFe == typeof(nfe200.TNFeInfNFe)
                || tipoDeNFe == typeof(nfe310.TNFeInfNFe)
                || tipoDeNFe == typeof(nfe400.TNFeInfNFe);
        }
    }
}
