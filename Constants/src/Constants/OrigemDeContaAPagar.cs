/*
 * Accounts-payable origin texts and a lookup from a withheld tax name to its origin. The texts mix
 * joined, identifier-style values such as FreteDeCompra with spaced, accented ones such as
 * Retenção IR, so each must be used exactly as declared.
 */
namespace Constants.Constants
{
    public class OrigemDeContaAPagar
    {
        public const string OrdemDeCompra = "OrdemDeCompra";
        public const string NotaFiscal = "NotaFiscal";
        public const string Frete = "Frete";
        public const string FreteDeCompra = "FreteDeCompra";
        public const string FreteDeVenda = "FreteDeVenda";
        public const string FreteDeGraos = "FreteDeGraos";
        public const string Servicos = "Servicos";
        public const string FolhaPgto = "Folha Pgto";
        public const string Financiamento = "Financiamento";
        public const string RetencaoIR = "Retenção IR";
        public const string RetencaoPIS = "Retenção PIS";
        public const string RetencaoCOFINS = "Retenção COFINS";
        public const string RetencaoCSLL = "Retenção CSLL";
        public const string RetencaoISS = "Retenção ISS";
        public const string RetencaoINSS = "Retenção INSS";
        public const string Integracao = "Integracao";
        public const string TributoSobreFolha = "Tributo Sobre Folha";

        /// <summary>
        /// An instance method, although it reads no state, so callers need an object. It compares
        /// nomeDoImposto exactly against six NomeDeImposto constants: "ISS" yields "Retenção ISS"
        /// and "IRPJ" yields "Retenção IR". "ICMS", lower-case "iss" and null all fall to default
        /// and return null.
        /// </summary>
        public string OrigemPorNomeDeImpostoRetido(string nomeDoImposto)
        {
            switch (nomeDoImposto)
            {
                case NomeDeImposto.Irpj:   return RetencaoIR;
                case NomeDeImposto.Pis:    return RetencaoPIS;
                case NomeDeImposto.Cofins: return RetencaoCOFINS;
                case NomeDeImposto.Csll:   return RetencaoCSLL;
                case NomeDeImposto.Iss:    return RetencaoISS;
                case NomeDeImposto.Inss:   return RetencaoINSS;
                default:                   return null;
            }
        }
    }
}
