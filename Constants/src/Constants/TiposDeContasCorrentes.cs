/*
 * Labels current-account kinds in uppercase and exposes two lists, each built anew on every read:
 * all five kinds, and the subset accepted for payments.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeContasCorrentes
    {
        
        public const string Banco = "BANCO CONTA MOVIMENTO";
        public const string Dinheiro = "DINHEIRO";
        public const string Aplicacao = "APLICAÇÃO";
        public const string Passivo = "PASSIVO";
        /// <summary>
        /// Holds "COMPENSAÇÃO" alone, which differs from the longer TipoDeTransacao.Compensacao
        /// string.
        /// </summary>
        public const string Compensacao = "COMPENSAÇÃO";

        public static List<string> Tipos
        {
            get 
            {
                List<string> tipos = new List<string>() { TiposDeContasCorrentes.Banco, TiposDeContasCorrentes.Dinheiro, TiposDeContasCorrentes.Aplicacao, TiposDeContasCorrentes.Passivo, TiposDeContasCorrentes.Compensacao };
                return tipos;
            } 
        }

        /// <summary>
        /// Same as Tipos without Aplicacao: four entries in Tipos order.
        /// </summary>
        public static List<string> TiposValidosParaPagamentos
        {
            get
            {
                List<string> tipos = new List<string>() { Banco, Dinheiro, Passivo, Compensacao };
                return tipos;
            }
        }
    }
}
