/*
 * Defines a closed set of ten tax situation values, each a three-digit text code with a label,
 * plus lookup by code and a list of all of them. When the type initializes, the static list is
 * built from the predefined instances and the dictionary is built from the list. Lookups read only
 * the dictionary. Equals, GetHashCode and both operators compare by Codigo alone, so a separately
 * created instance with a matching code counts as the same value as a predefined one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class CsosnVO
    {
        #region Atributos

        public string Codigo { get; set; }

        public string Nome { get; set; }
        #endregion

        #region Situacoes

        public static CsosnVO TributadaIntegralmente101 = new CsosnVO("101", "101 - Tributada integralmente pelo Simples Nacional com permissão de crédito");
        public static CsosnVO TributadaIntegralmente102 = new CsosnVO("102", "102 - Tributada pelo Simples Nacional sem permissão de crédito");
        public static CsosnVO Isenta103 = new CsosnVO("103", "103 - Isenção do ICMS no Simples Nacional para faixa de receita bruta");
        public static CsosnVO SubtituicaoTributaria201 = new CsosnVO("201", "201 - Tributada pelo Simples Nacional com permissão de crédito e com cobrança do ICMS por Substituição Tributária");
        public static CsosnVO SubstituicaoTributaria202 = new CsosnVO("202", "202 - Tributada pelo Simples Nacional sem permissão de crédito e com cobrança do ICMS por Substituição Tributária");
        public static CsosnVO SubstituicaoTributaria203 = new CsosnVO("203", "203 - Isenção do ICMS nos Simples Nacional para faixa de receita bruta e com cobrança do ICMS por Substituição Tributária");
        public static CsosnVO Imune300 = new CsosnVO("300", "300 - Imune");
        public static CsosnVO NaoTributada400 = new CsosnVO("400", "400 - Não tributada pelo Simples Nacional");
        public static CsosnVO CobradoAnteriormente500 = new CsosnVO("500", "500 - ICMS cobrado anteriormente por substituição tributária (substituído) ou por antecipação");
        public static CsosnVO Outras900 = new CsosnVO("900", "900 - Outros");

        /// <summary>
        /// Static field initializers run in text order, so this list must come after the instances
        /// it names. Placed above them, it would hold nulls and the dictionary below would fail on
        /// t.Codigo.
        /// </summary>
        private static readonly List<CsosnVO> situacoes = new List<CsosnVO>()
        {
            TributadaIntegralmente101, TributadaIntegralmente102, Isenta103,
            SubtituicaoTributaria201, SubstituicaoTributaria202, SubstituicaoTributaria203,
            Imune300, NaoTributada400, CobradoAnteriormente500, Outras900
        };

        /// <summary>
        /// ToDictionary throws on a repeated key, so an added entry that reuses an existing code
        /// makes the whole type fail to initialize.
        /// </summary>
        private static readonly Dictionary<string, CsosnVO> dicionario = situacoes.ToDictionary(t => t.Codigo);
        #endregion

        #region Construtor

        /// <summary>
        /// Creates an instance with no code or label. It matches a predefined value only once
        /// Codigo is set to one of the listed codes.
        /// </summary>
        public CsosnVO()
        {

        }

        private CsosnVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// An unknown code such as "104" gives null instead of an exception. A null code makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public static CsosnVO Situacao(string codigo)
        {
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        /// <summary>
        /// Returns the shared list itself, not a copy, in declaration order from 101 to 900.
        /// </summary>
        public static List<CsosnVO> Itens()
        {
            return situacoes;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // Because obj is typed object, this comparison binds to reference equality rather than
            // the overloaded operator.
            if (this == obj) return true;

            var outro = (obj as CsosnVO);
            // This test does use the overloaded operator, which calls object.Equals. That checks
            // references and nulls before calling back into Equals, so there is no recursion.
            if (outro == null) return false;

            // Nome is ignored here. An instance from the public constructor with Codigo "101"
            // equals TributadaIntegralmente101 even with a different label.
            return Codigo == outro.Codigo;
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }

        public static bool operator ==(CsosnVO left, CsosnVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(CsosnVO left, CsosnVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
