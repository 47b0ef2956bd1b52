/*
 * Holds seven two-digit situation codes with labels, built once at type initialization into a list
 * and a code-keyed dictionary. Situacao looks a code up in the dictionary and Situacoes hands back
 * the list. Equality and hashing depend on Codigo only, so any instance carrying "00" through "90"
 * is interchangeable with the matching predefined one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class CstIcmsCTeVO
    {
        #region Atributos

        public string Codigo { get; set; }

        public string Nome { get; set; }
        #endregion

        #region Situacoes

        public static CstIcmsCTeVO TributadaIntegralmente00 = new CstIcmsCTeVO("00", "00 - Tributada integralmente");
        public static CstIcmsCTeVO BaseReduzida20 = new CstIcmsCTeVO("20", "20 - Com redução de base de cálculo");
        public static CstIcmsCTeVO Isento40 = new CstIcmsCTeVO("40", "40 - Isento");
        public static CstIcmsCTeVO NaoTributado41 = new CstIcmsCTeVO("41", "41 - Não tributado");
        public static CstIcmsCTeVO Diferido51 = new CstIcmsCTeVO("51", "51 - Diferido");
        public static CstIcmsCTeVO SubstituicaoTributaria60 = new CstIcmsCTeVO("60", "60 - ICMS cobrado por substituição tributária");
        public static CstIcmsCTeVO Outros90 = new CstIcmsCTeVO("90", "90 - Outros");

        /// <summary>
        /// The list must stay below the instances, since static initializers run in order and an
        /// earlier list would capture nulls.
        /// </summary>
        private static readonly List<CstIcmsCTeVO> situacoes = new List<CstIcmsCTeVO>()
        {
            TributadaIntegralmente00, BaseReduzida20, Isento40, NaoTributado41, Diferido51, SubstituicaoTributaria60, Outros90
        };

        /// <summary>
        /// A duplicated code here makes ToDictionary throw and the type unusable.
        /// </summary>
        private static readonly Dictionary<string, CstIcmsCTeVO> dicionario = situacoes.ToDictionary(t => t.Codigo);
        #endregion

        #region Construtor

        public CstIcmsCTeVO()
        {

        }

        private CstIcmsCTeVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Keys are exact strings, so "0" or "00 " return null rather than
        /// TributadaIntegralmente00. A null argument throws from ContainsKey.
        /// </summary>
        public static CstIcmsCTeVO Situacao(string codigo)
        {
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        /// <summary>
        /// Returns the internal list directly, in the order 00, 20, 40, 41, 51, 60, 90.
        /// </summary>
        public static List<CstIcmsCTeVO> Situacoes()
        {
            return situacoes;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // obj is an object here, so this is a plain reference comparison.
            if (this == obj) return true;

            var outro = (obj as CstIcmsCTeVO);
            // This goes through the overloaded operator and object.Equals, which resolves the null
            // case without calling back into Equals.
            if (outro == null) return false;

            return Codigo == outro.Codigo;
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }

        public static bool operator ==(CstIcmsCTeVO left, CstIcmsCTeVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(CstIcmsCTeVO left, CstIcmsCTeVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
