/*
 * Search-field options for DORNEVO purchase orders, which Opcoes returns as a new four-item list
 * in declaration order. The texts are accented, capitalized phrases, so exact matching is needed.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OpcoesDeBuscaOrdemDeCompraDORNEVO
    {
        public const string NumeroDaOS = "Número da OS";
        public const string RazaoSocialDoFornecedor = "Razão Social do Fornecedor";
        public const string NomeFantasiaDoFornecedor = "Nome Fantasia do Fornecedor";
        public const string CNPJDoFornecedor = "CNPJ do Fornecedor";

        public static List<string> Opcoes
        {
            get
            {
                List<string> itens = new List<string>();
                itens.Add(NumeroDaOS);
                itens.Add(RazaoSocialDoFornecedor);
                itens.Add(NomeFantasiaDoFornecedor);
                itens.Add(CNPJDoFornecedor);
                return itens;
            }
        }
    }
}
