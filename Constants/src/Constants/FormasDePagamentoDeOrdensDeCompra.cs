/*
 * Payment methods allowed for purchase orders, returned by Itens as six entries in a new list.
 * Deposito's text equals the deposit text among the general payment-method constants, so values
 * from the two sets compare equal for that option.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FormasDePagamentoDeOrdensDeCompra
    {
        public const string NaoEspecificado = "Não especificado";
        public const string Boleto = "Boleto";
        public const string Cheque = "Cheque";
        public const string Dinheiro = "Dinheiro";
        public const string Deposito = "Depósito em conta corrente";
        public const string Pix = "Pix";

        public static List<string> Itens
        {
            get
            {
                List<string> itens = new List<string>()
                {
                    NaoEspecificado,
                    Boleto,
                    Cheque,
                    Dinheiro,
                    Deposito,
                    Pix
                };

                return itens;
            }
        }

    }
}
