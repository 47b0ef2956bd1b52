/*
 * Tax names in upper case, which Nomes returns in declaration order. NomesDeImpostosComRetencao
 * returns the first six, IRPJ through INSS. These are exactly the names that
 * OrigemDeContaAPagar.OrigemPorNomeDeImpostoRetido maps to a withholding origin; ICMS, IPI,
 * SIMPLES NACIONAL and the ST variants get null there. Adding a withheld tax therefore means
 * updating both this list and that switch.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NomeDeImposto
    {
        public const string Irpj = "IRPJ";
        public const string Pis = "PIS";
        public const string Cofins = "COFINS";
        public const string Csll = "CSLL";
        public const string Iss = "ISS";
        public const string Inss = "INSS";
        public const string SimplesNacional = "SIMPLES NACIONAL";
        public const string Icms = "ICMS";
        public const string IcmsSt = "ICMS ST";
        public const string Ipi = "IPI";
        public const string PisSt = "PIS ST";
        public const string CofinsSt = "COFINS ST";

        public static List<string> Nomes
        {
            get
            {
                List<string> nomes = new List<string>();
                nomes.Add(Irpj);
                nomes.Add(Pis);
                nomes.Add(Cofins);
                nomes.Add(Csll);
                nomes.Add(Iss);
                nomes.Add(Inss);
                nomes.Add(SimplesNacional);
                nomes.Add(Icms);
                nomes.Add(IcmsSt);
                nomes.Add(Ipi);
                nomes.Add(PisSt);
                nomes.Add(CofinsSt);
                return nomes;
            }
        }

        /// <summary>
        /// A new list on each read; its entries must stay in step with the withholding cases in the
        /// accounts-payable origin lookup.
        /// </summary>
        public static List<string> NomesDeImpostosComRetencao
        {
            get
            {
                List<string> nomes = new List<string>();
                nomes.Add(Irpj);
                nomes.Add(Pis);
                nomes.Add(Cofins);
                nomes.Add(Csll);
                nomes.Add(Iss);
                nomes.Add(Inss);
                return nomes;
            }
        }
    }
}
