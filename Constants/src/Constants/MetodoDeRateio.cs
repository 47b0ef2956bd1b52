/*
 * Cost-allocation methods with two different lists. Metodos returns capacity, production and
 * percentage. MetodosRateioPorContrato returns percentage and billing, so Faturamento is offered
 * only per contract and Percentagem is the one method in both lists.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class MetodoDeRateio
    {
        public const string Capacidade = "Capacidade";
        public const string Producao = "Produção";
        public const string Percentagem = "Percentagem";
        public const string Faturamento = "Faturamento";

        public static List<string> Metodos
        {
            get
            {
                List<string> metodos = new List<string>();

                metodos.Add(Capacidade);
                metodos.Add(Producao);
                metodos.Add(Percentagem);

                return metodos;
            }
        }

        public static List<string> MetodosRateioPorContrato
        {
            get
            {
                List<string> metodos = new List<string>();
                metodos.Add(Percentagem);
                metodos.Add(Faturamento);
                return metodos;
            }
        }
    }
}
