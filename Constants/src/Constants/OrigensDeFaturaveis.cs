/*
 * Holds the text labels for the origins a billable item can come from, as string constants, and
 * exposes all seven of them together as a list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OrigensDeFaturaveis
    {
        public const string ItemDeContratoDeServicos = "Item de contrato de serviços";
        public const string FolhaDeServicos = "Folha de serviços";
        public const string ItemDeFolhaDeServicos = "Item de folha de serviços";
        public const string OrdemDeServico = "Ordem de serviço";
        public const string TaxaDeAdministracao = "Taxa de administração";
        public const string Rebate = "Rebate";
        public const string RebateNotaFiscal = "Rebate sobre nota fiscal";

        /// <summary>
        /// Builds a new list on each read, in declaration order, so a caller that adds or removes
        /// entries changes only its own copy.
        /// </summary>
        public static List<string> Origens
        {
            get
            {
                return new List<string>()
                {
                    ItemDeContratoDeServicos,
                    FolhaDeServicos,
                    ItemDeFolhaDeServicos,
                    OrdemDeServico,
                    TaxaDeAdministracao,
                    Rebate,
                    RebateNotaFiscal
                };
            }

        }
    }
}
