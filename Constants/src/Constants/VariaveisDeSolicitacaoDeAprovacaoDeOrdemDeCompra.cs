/*
 * Defines the order number, request number and link tokens for purchase order approval requests,
 * and returns them as a fresh three-item list of Variavel objects.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeSolicitacaoDeAprovacaoDeOrdemDeCompra
    {
        public const string NumeroDaOC = "[Número da OC]";
        public const string NumeroDoPedido = "[Número do Pedido]";
        public const string Link = "[Link]";

        public static List<Variavel> Variaveis
        {
            get
            {
                List<Variavel> variaveis = new List<Variavel>() {
                    new Variavel(NumeroDaOC),
                    new Variavel(NumeroDoPedido),
                    new Variavel(Link)
                };

                return variaveis;
            }
        }
    }
}
