/*
 * Income-tax result groups as upper-case texts. Grupos returns all three, starting with NÃO SE
 * APLICA. GruposDeResultado leaves that entry out and returns only revenues and expenses.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class GruposDeResultadoDoIRPF
    {
        public const string NaoSeAplica = "NÃO SE APLICA";
        public const string Receitas = "RECEITAS";
        public const string Despesas = "DESPESAS";

        public static List<string> Grupos
        {
            get
            {
                List<string> grupos = new List<string>();

                grupos.Add(NaoSeAplica);
                grupos.Add(Receitas);
                grupos.Add(Despesas);

                return grupos;
            }
        }

        /// <summary>
        /// Use this list where a real group is required, since it cannot yield the not-applicable
        /// value.
        /// </summary>
        public static List<string> GruposDeResultado
        {
            get
            {
                List<string> grupos = new List<string>();

                grupos.Add(Receitas);
                grupos.Add(Despesas);

                return grupos;
            }
        }
    }
}
