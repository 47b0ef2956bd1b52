/*
 * Defines the choices for how an entry date is prefilled and returns them as a list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class PadroesParaDataDeEntrada
    {
        public const string DataDeEmissao = "Data de emissão";
        public const string DataCorrente = "Data corrente";
        public const string EmBranco = "Em branco";

        public static List<string> Valores
        {
            get
            {
                // EmBranco is added first, ahead of its declaration order, so it is the first item
                // callers see; the list is rebuilt on every read.
                List<string> lista = new List<string>();
                lista.Add(EmBranco);
                lista.Add(DataDeEmissao);
                lista.Add(DataCorrente);

                return lista;
            }
        }
    }
}
