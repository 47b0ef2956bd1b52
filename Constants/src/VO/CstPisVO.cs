/*
 * Holds a fixed catalogue of PIS tax situation codes as shared static instances, each pairing a
 * code string with its display text. The instances are gathered in declaration order into one
 * static list, and that list is indexed by code in a dictionary. Situacao looks up a single code
 * in the dictionary, and Situacoes returns the whole list. Instances compare and hash by Codigo
 * alone, so an object built through the public constructor with the same Codigo matches a
 * catalogue entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class CstPisVO
    {
        /// <summary>
        /// Leaves Codigo and Nome null, and an object made this way is not added to the list or the
        /// dictionary.
        /// </summary>
        public CstPisVO()
        {
        }

        public string Codigo { get; set; }
        public string Nome { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is CstPisVO other))
            {
                return false;
            }

            // Nome plays no part in equality: an object with Codigo "01" and any Nome equals
            // Cst01.
            return Codigo == other.Codigo;
        }

        public override int GetHashCode()
        {
            // Hashing on Codigo alone keeps the hash consistent with Equals, and it requires
            // Codigo to be set because a null Codigo makes this call throw.
            return Codigo.GetHashCode();
        }

        public static bool operator ==(CstPisVO left, CstPisVO right)
        {
            // Static object.Equals returns true when both sides are null and false when only one
            // is, and otherwise calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(CstPisVO left, CstPisVO right)
        {
            return !Equals(left, right);
        }

        public static CstPisVO Situacao(string codigo)
        {
            // The key is an exact, case-sensitive string, so "1" returns null rather than Cst01
            // and an unknown code such as "10" also returns null. A null codigo makes ContainsKey
            // throw ArgumentNullException.
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        public static List<CstPisVO> Situacoes()
        {
            // Returns the same list instance on every call, so any change a caller makes to it is
            // seen by all later callers but not by the lookup dictionary.
            return situacoes;
        }

        /// <summary>
        /// Static field initializers run in textual order, so these fields must stay above
        /// situacoes. If they were moved below it, the list would hold nulls and ToDictionary would
        /// throw reading t.Codigo.
        /// </summary>
        public static CstPisVO Cst01 = new CstPisVO("01", "01 - Operação Tributável (base de cálculo = valor da operação alíquota normal (cumulativo/não cumulativo)");
        public static CstPisVO Cst02 = new CstPisVO("02", "02 - Operação Tributável (base de cálculo = valor da operação (alíquota diferenciada)");
        public static CstPisVO Cst03 = new CstPisVO("03", "03 - Operação Tributável (base de cálculo = quantidade vendida x alíquota por unidade de produto)");
        public static CstPisVO Cst04 = new CstPisVO("04", "04 - Operação Tributável (tributação monofásica (alíquota zero)");
        public static CstPisVO Cst05 = new CstPisVO("05", "05 - Operação Tributável (Substituição Tributária)");
        public static CstPisVO Cst06 = new CstPisVO("06", "06 - Operação Tributável (alíquota zero)");
        public static CstPisVO Cst07 = new CstPisVO("07", "07 - Operação Isenta da Contribuição");
        public static CstPisVO Cst08 = new CstPisVO("08", "08 - Operação Sem Incidência da Contribuição");
        public static CstPisVO Cst09 = new CstPisVO("09", "09 - Operação com Suspensão da Contribuição");
        public static CstPisVO Cst49 = new CstPisVO("49", "49 - Outras Operações de Saída");
        public static CstPisVO Cst50 = new CstPisVO("50", "50 - Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Tributada no Mercado Interno");
        public static CstPisVO Cst51 = new CstPisVO("51", "51 - Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Não Tributada no Mercado Interno");
        public static CstPisVO Cst52 = new CstPisVO("52", "52 - Operação com Direito a Crédito – Vinculada Exclusivamente a Receita de Exportação");
        public static CstPisVO Cst53 = new CstPisVO("53", "53 - Operação com Direito a Crédito - Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno");
        public static CstPisVO Cst54 = new CstPisVO("54", "54 - Operação com Direito a Crédito - Vinculada a Receitas Tributadas no Mercado Interno e de Exportação");
        public static CstPisVO Cst55 = new CstPisVO("55", "55 - Operação com Direito a Crédito - Vinculada a Receitas NãoTributadas no Mercado Interno e de Exportação");
        public static CstPisVO Cst56 = new CstPisVO("56", "56 - Operação com Direito a Crédito - Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno, e de Exportação");
        public static CstPisVO Cst60 = new CstPisVO("60", "60 - Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita Tributada no Mercado Interno");
        public static CstPisVO Cst61 = new CstPisVO("61", "61 - Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita Não-Tributada no Mercado Interno");
        public static CstPisVO Cst62 = new CstPisVO("62", "62 - Crédito Presumido - Operação de Aquisição Vinculada Exclusivamente a Receita de Exportação");
        public static CstPisVO Cst63 = new CstPisVO("63", "63 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno");
        public static CstPisVO Cst64 = new CstPisVO("64", "64 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas no Mercado Interno e de Exportação");
        public static CstPisVO Cst65 = new CstPisVO("65", "65 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Não-Tributadas no Mercado Interno e de Exportação");
        public static CstPisVO Cst66 = new CstPisVO("66", "66 - Crédito Presumido - Operação de Aquisição Vinculada a Receitas Tributadas e Não-Tributadas no Mercado Interno, e de Exportação");
        public static CstPisVO Cst67 = new CstPisVO("67", "67 - Crédito Presumido - Outras Operações");
        public static CstPisVO Cst70 = new CstPisVO("70", "70 - Operação de Aquisição sem Direito a Crédito");
        public static CstPisVO Cst71 = new CstPisVO("71", "71 - Operação de Aquisição com Isenção");
        public static CstPisVO Cst72 = new CstPisVO("72", "72 - Operação de Aquisição com Suspensão");
        public static CstPisVO Cst73 = new CstPisVO("73", "73 - Operação de Aquisição a Alíquota Zero");
        public static CstPisVO Cst74 = new CstPisVO("74", "74 - Operação de Aquisição sem Incidência da Contribuição");
        public static CstPisVO Cst75 = new CstPisVO("75", "75 - Operação de Aquisição por Substituição Tributária");
        public static CstPisVO Cst98 = new CstPisVO("98", "98 - Outras Operações de Entrada");
        public static CstPisVO Cst99 = new CstPisVO("99", "99 - Outras Operações");

        private CstPisVO(string codigo, string nome)
        {
            this.Codigo = codigo;
            this.Nome = nome;
        }

        /// <summary>
        /// The list holds 33 entries. A new code needs both a field above and an entry here, or
        /// Situacao and Situacoes will not include it.
        /// </summary>
        private static readonly List<CstPisVO> situacoes = new List<CstPisVO>() {Cst01, Cst02, Cst03, Cst04, Cst05, Cst06,
            Cst07, Cst08, Cst09, Cst49, Cst50, Cst51, Cst52, Cst53, Cst54, Cst55, Cst56, Cst60, Cst61, Cst62, Cst63, Cst64, Cst65,
            Cst66, Cst67, Cst70, Cst71, Cst72, Cst73, Cst74, Cst75, Cst98, Cst99
        };

        /// <summary>
        /// ToDictionary throws if two entries share a Codigo, which would fail the type initializer
        /// and make every use of this class throw.
        /// </summary>
        private static readonly Dictionary<string, CstPisVO> dicionario = situacoes.ToDictionary(t => t.Codigo, t => t);
    }
}
