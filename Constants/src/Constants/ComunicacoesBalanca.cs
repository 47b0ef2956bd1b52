/*
 * Names the two ways of talking to the digital scale, TCP-IP and serial. Valores returns them in
 * that order in a new list on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Tipos de comunicação com a balança digital
    /// </summary>
    public class ComunicacoesBalanca
    {
        public const string TcpIp = "TCP-IP";
        public const string Serial = "Serial";

        public static List<string> Valores
        {
            get
            {
                List<string> comunicacao = new List<string>();
                comunicacao.Add(ComunicacoesBalanca.TcpIp);
                comunicacao.Add(ComunicacoesBalanca.Serial);
                return comunicacao;
            }
        }
    }
}
