/*
 * Holds the two states of a scheduled maintenance, done and pending. Itens returns them in that
 * order in a new list per read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class SituacoesDeManutencoesAgendadas
    {
        public const string Realizada = "Realizada";
        public const string ARealizar = "A Realizar";
        public static List<string> Itens { get { List<string> cs = new List<string>(); cs.Add(SituacoesDeManutencoesAgendadas.Realizada); cs.Add(SituacoesDeManutencoesAgendadas.ARealizar); return cs; } }
    }
}
