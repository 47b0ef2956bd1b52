/*
 * Defines three material destination labels and serves them through Destinos, which builds the
 * list lazily on first read and then shares it.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class DestinosDeMateriais
    {
        public const string UsoGeral = "Uso geral";
        public const string ManutencaoPreventivaDeAtivoFixo = "Manutenção preventiva de ativo fixo";
        public const string ManutencaoCorretivaDeAtivoFixo = "Manutenção corretiva de ativo fixo";
        /// <summary>
        /// Stays null until Destinos is first read. After inicializaDestinos runs, every caller
        /// gets this one list, so changes made through it are seen by all later readers.
        /// </summary>
        static List<string> destinos;
        public static List<string> Destinos
        {
            get
            {
                if (destinos == null) inicializaDestinos();
                return destinos;
            }
        }

        private static void inicializaDestinos()
        {
            destinos = new List<string>();
            destinos.Add(DestinosDeMateriais.UsoGeral);
            destinos.Add(DestinosDeMateriais.ManutencaoPreventivaDeAtivoFixo);
            destinos.Add(DestinosDeMateriais.ManutencaoCorretivaDeAtivoFixo);
        }
    }
}
