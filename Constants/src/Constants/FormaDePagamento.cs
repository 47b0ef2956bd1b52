/*
 * Holds the payment-method texts as string constants and exposes them, in a fixed display order,
 * through Formas. The values are accented, mixed-case phrases, so any comparison against them must
 * match every character, accents included. Because they are const, their text is copied into each
 * assembly that uses them at compile time, so changing a value needs those callers rebuilt.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FormaDePagamento
    {
        public const string Internet = "Internet";
        public const string Dinheiro = "Dinheiro";
        public const string Cheque = "Cheque";
        public const string DepositoEmContaCorrente = "Depósito em conta corrente";
        public const string TedDoc = "TED/DOC";
        public const string Pix = "Pix";
        public const string BoletoBancario = "Boleto bancário";
        public const string GerenciadorFinanceiro = "Gerenciador financeiro";
        public const string Cnab = "CNAB";
        public const string Adiantamento = "Adiantamento";
        public const string DebitoEmConta = "Débito em conta";
        public const string CartaoDeCredito = "Cartão de crédito";
        public const string CartaoDeDebito = "Cartão de débito";
        public const string Antecipacao = "Antecipação";
        public const string Cartorio = "Cartório";
        public const string DepositoEmJuizo = "Depósito em juízo";
        public const string BaixaSemPagamento = "Baixa sem pagamento";
        public const string Outra = "Outra";

        /// <summary>
        /// Builds a new list of all 18 methods on each read, so a caller may sort or trim its copy
        /// without affecting anyone else; Cnab sits after Antecipacao here rather than in
        /// declaration order.
        /// </summary>
        public static List<string> Formas
        {
            get
            {
                return new List<string>
                {
                    Internet,
                    Dinheiro,
                    Cheque,
                    DepositoEmContaCorrente,
                    TedDoc,
                    Pix,
                    BoletoBancario,
                    GerenciadorFinanceiro,
                    Adiantamento,
                    DebitoEmConta,
                    CartaoDeCredito,
                    CartaoDeDebito,
                    Antecipacao,
                    Cnab,
                    Cartorio,
                    DepositoEmJuizo,
                    BaixaSemPagamento,
                    Outra,
                };
            }
        }
    }
}
