/*
 * Lists the billing methods as text constants and returns all twelve through Opcoes, with Não
 * especificado first. Several texts coincide with the general payment-method texts, such as Pix
 * and Dinheiro. Deposito here is only "Depósito", however, and does not equal the longer deposit
 * text used for payment methods, so values from the two sets cannot be compared blindly.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FormasDeCobranca
    {
        public const string NaoEspecificado = "Não especificado";
        public const string Adiantamento = "Adiantamento";
        public const string Boleto = "Boleto";
        public const string BoletoComInstrucaoDeCartorio = "Boleto instr. cart.";
        public const string CartaoDeCredito = "Cartão de crédito";
        public const string CartaoDeDebito = "Cartão de débito";
        public const string Cheque = "Cheque";
        public const string Deposito = "Depósito";
        public const string Pix = "Pix";
        public const string DebitoEmConta = "Débito em conta";
        public const string Dinheiro = "Dinheiro";
        public const string EncontroDeContas = "Encontro de contas";

        public static List<string> Opcoes
        {
            get
            {
                // A new list is built on each read, in declaration order.
                List<string> opcoes = new List<string>()
                {
                    NaoEspecificado,
                    Adiantamento,
                    Boleto,
                    BoletoComInstrucaoDeCartorio,
                    CartaoDeCredito,
                    CartaoDeDebito,
                    Cheque,
                    Deposito,
                    Pix,
                    DebitoEmConta,
                    Dinheiro,
                    EncontroDeContas
                };

                return opcoes;
            }
        }
    }
}
