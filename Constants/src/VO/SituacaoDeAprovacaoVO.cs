/*
 * Defines four approval states coded 1 to 4, gathered at type initialization into a list and into
 * situacoesDic, keyed by code. Situacao converts a stored code back to its state and Situacoes
 * returns all four in code order. Equality and hashing follow Codigo only.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class SituacaoDeAprovacaoVO
    {
        #region Atributos

        public int Codigo { get; set; }

        public string Nome { get; set; }
        #endregion

        #region Situacoes

        public static SituacaoDeAprovacaoVO Pendente = new SituacaoDeAprovacaoVO(1, "Pendente");
        public static SituacaoDeAprovacaoVO Aprovada = new SituacaoDeAprovacaoVO(2, "Aprovada");
        public static SituacaoDeAprovacaoVO Indeferida = new SituacaoDeAprovacaoVO(3, "Indeferida");
        public static SituacaoDeAprovacaoVO Cancelada = new SituacaoDeAprovacaoVO(4, "Cancelada");

        /// <summary>
        /// Must come after the four instances, since static initializers run top to bottom.
        /// </summary>
        private static readonly List<SituacaoDeAprovacaoVO> situacoes = new List<SituacaoDeAprovacaoVO>()
        {
            Pendente, Aprovada, Indeferida, Cancelada
        };

        /// <summary>
        /// Duplicate codes would make ToDictionary throw and leave the type unusable.
        /// </summary>
        private static readonly Dictionary<int, SituacaoDeAprovacaoVO> situacoesDic = situacoes.ToDictionary(t => t.Codigo);
        #endregion

        #region Construtor

        public SituacaoDeAprovacaoVO()
        {

        }

        private SituacaoDeAprovacaoVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Codes outside 1 to 4 return null rather than throwing.
        /// </summary>
        public static SituacaoDeAprovacaoVO Situacao(int codigo)
        {
            return situacoesDic.ContainsKey(codigo) ? situacoesDic[codigo] : null;
        }

        public static List<SituacaoDeAprovacaoVO> Situacoes()
        {
            return situacoes;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // Because obj is an object, this line compares references and skips the overloaded
            // operator.
            if (this == obj) return true;

            var outro = (obj as SituacaoDeAprovacaoVO);
            // The overloaded operator goes through object.Equals, which returns false here for
            // null without calling back into Equals.
            if (outro == null) return false;

            // A new instance with Codigo 1 equals Pendente, whatever its name.
            return Codigo == outro.Codigo;
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }

        public static bool operator ==(SituacaoDeAprovacaoVO left, SituacaoDeAprovacaoVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(SituacaoDeAprovacaoVO left, SituacaoDeAprovacaoVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
