/*
 * Declares the three data import type labels as string constants, whose text includes spaces and a
 * slash.
 */
namespace Constants.Constants
{
    public class TiposDeImportacoesDeDados
    {
        public const string ClientesFornecedores = "Clientes/Fornecedores";
        public const string ContasAPagar = "Contas a Pagar";
        public const string ContasAReceber = "Contas a Receber";
    }
}
