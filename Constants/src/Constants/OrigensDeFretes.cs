/*
 * Names the two document types a freight can come from and maps each one to an accounting entry
 * origin.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OrigensDeFretes
    {
        public const string NotaFiscalDeFornecedor = "Nota Fiscal de Fornecedor";
        public const string NotaFiscalDeSaida = "Nota Fiscal de Saída";
        public static List<string> Origens
        {
            get
            {
                return new List<string>()
                {
                    OrigensDeFretes.NotaFiscalDeFornecedor,
                    OrigensDeFretes.NotaFiscalDeSaida
                };
            }
        }
        /// <summary>
        /// Supplier invoices map to "FreteDeCompra" and outgoing invoices to "FreteDeVenda". Any
        /// other text, including null or a different letter case, gives null.
        /// </summary>
        public static string OrigemDeLancamentoContabil(string origemDeFrete)
        {
            switch (origemDeFrete)
            {
                case OrigensDeFretes.NotaFiscalDeFornecedor: return "FreteDeCompra";
                case OrigensDeFretes.NotaFiscalDeSaida: return "FreteDeVenda";
                default: return null;
            }
        }
    }
}
