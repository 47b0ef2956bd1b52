/*
 * Names the work units Hora and Km in a freshly built list. A second class recognises free-typed
 * hour unit names through a trimmed, upper-cased match.
 */
using System;
using System.Collections.Generic;

namespace Constants.Constants
{
    public class UnidadesDeTrabalho
    {

        public const string Hora = "Hora";
        public const string Km = "Km";

        public static List<string> Unidades
        {
            get
            {
                List<string> unidades = new List<string>();
                unidades.Add(Hora);
                unidades.Add(Km);
                return unidades;
            }
        }
    }

        public class UnidadesParaHorasTrabalhadas
        {
            private static readonly List<string> nomes = new List<string>()
            {
                "H",
                "HORA",
                "HORAS"
            };

            /// <summary>
            /// Exposes the shared static list itself, so an addition made by any caller changes
            /// what Contains accepts.
            /// </summary>
            public static List<string> Nomes => nomes;

            /// <summary>
            /// Null or empty input gives false. Otherwise the input is trimmed and upper-cased
            /// before an exact lookup, so " horas " becomes "HORAS" and matches, while "HR" does
            /// not.
            /// </summary>
            public static bool Contains(string nome)
            {
                if (string.IsNullOrEmpty(nome))
                    return false;
                else
                {
                    nome = nome.Trim().ToUpper();
                    return nomes.Contains(nome);
                }
            }

        }
}
