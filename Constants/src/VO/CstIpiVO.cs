/*
 * Defines the fixed IPI tax situation codes as shared instances, each pairing a two-character code
 * with a display label. The type initializer collects them into a list and indexes that list by
 * code, so Situacao maps a code to its shared instance and Situacoes returns them all. Equality
 * and hashing use only Codigo.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class CstIpiVO
    {
        public static CstIpiVO EntradaComRecuperacaoDeCredito00 = new CstIpiVO("00", "00 - Entrada com recuperação de crédito");
        public static CstIpiVO EntradaTributadaComAliquotaZero01 = new CstIpiVO("01", "01 - Entrada tributada com alíquota zero");
        public static CstIpiVO EntradaIsenta02 = new CstIpiVO("02", "02 - Entrada isenta");
        public static CstIpiVO EntradaNaoTributada03 = new CstIpiVO("03", "03 - Entrada não-tributada");
        public static CstIpiVO EntradaImune04 = new CstIpiVO("04", "04 - Entrada imune");
        public static CstIpiVO EntradaComSuspensao05 = new CstIpiVO("05", "05 - Entrada com suspensão");
        public static CstIpiVO OutrasEntradas49 = new CstIpiVO("49", "49 - Outras entradas");
        public static CstIpiVO SaidaTributada50 = new CstIpiVO("50", "50 - Saída tributada");
        public static CstIpiVO SaidaTributadaZero51 = new CstIpiVO("51", "51 - Saída tributada com alíquota zero");
        public static CstIpiVO SaidaIsenta52 = new CstIpiVO("52", "52 - Saída isenta");
        public static CstIpiVO SaidaNaoTributada53 = new CstIpiVO("53", "53 - Saída não-tributada");
        public static CstIpiVO SaidaImune54 = new CstIpiVO("54", "54 - Saída imune");
        public static CstIpiVO SaidaComSuspensao55 = new CstIpiVO("55", "55 - Saída com suspensão");
        public static CstIpiVO OutrasSaidas99 = new CstIpiVO("99", "99 - Outras saídas");
        /// <summary>
        /// Static fields initialize in textual order, so this list must stay below the instances or
        /// it would hold nulls.
        /// </summary>
        private static readonly List<CstIpiVO> situacoes =
            new List<CstIpiVO>
            {
                EntradaComRecuperacaoDeCredito00,
                EntradaTributadaComAliquotaZero01,
                EntradaIsenta02,
                EntradaNaoTributada03,
                EntradaImune04,
                EntradaComSuspensao05,
                OutrasEntradas49,
                SaidaTributada50,
                SaidaTributadaZero51,
                SaidaIsenta52,
                SaidaNaoTributada53,
                SaidaImune54,
                SaidaComSuspensao55,
                OutrasSaidas99
            };
        /// <summary>
        /// ToDictionary throws on a repeated code, which would make type initialization fail.
        /// </summary>
        private static readonly Dictionary<string, CstIpiVO> dicionario = situacoes.ToDictionary(t => t.Codigo);

        public CstIpiVO() {  }

        public override bool Equals(object obj)
        {
            // With an object operand the overloaded == does not apply, so this is a reference
            // check and does not recurse.
            if (this == obj)
                return true;

            var other = obj as CstIpiVO;
            if (other is null)
                return false;

            return Codigo == other.Codigo;
        }

        /// <summary>
        /// Throws if Codigo is null, as on an instance built with the parameterless constructor and
        /// left unset.
        /// </summary>
        public override int GetHashCode() => Codigo.GetHashCode();

        /// <summary>
        /// object.Equals counts two nulls as equal and one null as unequal before calling the
        /// instance Equals.
        /// </summary>
        public static bool operator ==(CstIpiVO left, CstIpiVO right) => Equals(left, right);

        public static bool operator !=(CstIpiVO left, CstIpiVO right) => !Equals(left, right);

        /// <summary>
        /// Only an exact match is found: "50" yields SaidaTributada50 and "5" yields null. A null
        /// code makes ContainsKey throw.
        /// </summary>
        public static CstIpiVO Situacao(string codigo)
        {
            if (dicionario.ContainsKey(codigo))
                return dicionario[codigo];
            return null;
        }

        /// <summary>
        /// Returns the shared list, so changes a caller makes are seen by later callers. The
        /// dictionary is unaffected.
        /// </summary>
        public static List<CstIpiVO> Situacoes()
        {
            return situacoes;
        }

        public string Codigo { get; set; }

        public string Nome { get; set; }

        private CstIpiVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
