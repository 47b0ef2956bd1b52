/*
 * Gives the requisition number and link tokens for purchase requisition approval requests,
 * returned as Variavel objects in a new two-item list on every read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeSolicitacaoDeAprovacaoDeRequisicaoDeCompra
    {
        public const string NumeroDaRequisicao = "[Número da Requisição]";        
        public const string Link = "[Link]";

        public static List<Variavel> Variaveis
        {
            get
            {
                List<Variavel> variaveis = new List<Variavel>() {
                    new Variavel(NumeroDaRequisicao),                    
                    new Variavel(Link)
                };

                return variaveis;
            }
        }
    }
}
