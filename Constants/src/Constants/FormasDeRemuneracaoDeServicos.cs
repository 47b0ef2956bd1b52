/*
 * Names the ways a service contract is paid for and groups them into three lists. Formas returns
 * all eight. FormasComValorFixo returns the five fixed-amount periods, and
 * FormasComDiaDeVencimento returns those five plus ApuracaoMensal, so Orcamento and SemFaturamento
 * fall in neither subset. Each getter builds its own list, so the subsets stay consistent only by
 * hand: adding a form means deciding which lists it belongs in.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FormasDeRemuneracaoDeServicos
    {
        public const string MensalidadeFixa = "Mensalidade fixa";
        public const string BimestralFixo = "Valor fixo - bimestral";
        public const string TrimestralFixo = "Valor fixo - trimestral";
        public const string SemestralFixo = "Valor fixo - semestral";
        public const string AnualFixo = "Valor fixo - anual";
        public const string ApuracaoMensal = "Apuração mensal";
        public const string Orcamento = "Orçamento";
        public const string SemFaturamento = "Sem faturamento";

        public static List<string> Formas 
        {
            get
            {
                return new List<string>()
                {
                    MensalidadeFixa,
                    BimestralFixo,
                    TrimestralFixo,
                    SemestralFixo,
                    AnualFixo,
                    ApuracaoMensal,
                    Orcamento,
                    SemFaturamento
                };
            }
        }

        public static List<string> FormasComValorFixo
        {
            get
            {
                return new List<string>()
                {
                    MensalidadeFixa,
                    BimestralFixo,
                    TrimestralFixo,
                    SemestralFixo,
                    AnualFixo
                };
            }
        }

        /// <summary>
        /// Differs from FormasComValorFixo by exactly one entry, ApuracaoMensal, so a Contains
        /// check on this list accepts monthly assessment while the fixed-value list rejects it.
        /// </summary>
        public static List<string> FormasComDiaDeVencimento
        {
            get
            {
                return new List<string>()
                {
                    MensalidadeFixa,
                    BimestralFixo,
                    TrimestralFixo,
                    SemestralFixo,
                    AnualFixo,
                    ApuracaoMensal
                };
            }
        }
    }
}
