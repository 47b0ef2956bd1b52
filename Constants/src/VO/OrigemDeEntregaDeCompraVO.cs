/*
 * Defines two purchase delivery origins, coded 1 and 2, built once into a list and a code-keyed
 * dictionary. Origem resolves a code to its value and Origens returns both. Equality and hashing
 * use Codigo alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class OrigemDeEntregaDeCompraVO
    {
        #region Atributos

        public int Codigo { get; set; }

        public string Nome { get; set; }
        #endregion

        #region Origens

        public static OrigemDeEntregaDeCompraVO ItemDeNotaFiscalDeEntrada = new OrigemDeEntregaDeCompraVO(1, "Item de Nota Fiscal de Entrada");
        public static OrigemDeEntregaDeCompraVO ConhecimentoDeTransporte = new OrigemDeEntregaDeCompraVO(2, "Conhecimento de Transporte");

        /// <summary>
        /// Declared after the two instances because static initializers run in text order, and an
        /// earlier list would capture nulls.
        /// </summary>
        private static readonly List<OrigemDeEntregaDeCompraVO> origens = new List<OrigemDeEntregaDeCompraVO>()
        {
            ItemDeNotaFiscalDeEntrada, ConhecimentoDeTransporte
        };

        /// <summary>
        /// A repeated code would make ToDictionary throw while the type initializes.
        /// </summary>
        private static readonly Dictionary<int, OrigemDeEntregaDeCompraVO> dicionario = origens.ToDictionary(t => t.Codigo);
        #endregion

        #region Construtor

        public OrigemDeEntregaDeCompraVO()
        {

        }

        private OrigemDeEntregaDeCompraVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Any code other than 1 or 2, including the 0 of a default instance, returns null.
        /// </summary>
        public static OrigemDeEntregaDeCompraVO Origem(int codigo)
        {
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        public static List<OrigemDeEntregaDeCompraVO> Origens()
        {
            return origens;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // obj is typed object, so this is a reference comparison and does not reach the
            // overloaded operator.
            if (this == obj) return true;

            var outro = (obj as OrigemDeEntregaDeCompraVO);
            // The operator calls object.Equals, which handles null without recursing into Equals.
            if (outro == null) return false;

            // An instance with Codigo 2 equals ConhecimentoDeTransporte whatever its Nome holds.
            return Codigo == outro.Codigo;
        }

        public override int GetHashCode()
        {
            return Codigo.GetHashCode();
        }

        public static bool operator ==(OrigemDeEntregaDeCompraVO left, OrigemDeEntregaDeCompraVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(OrigemDeEntregaDeCompraVO left, OrigemDeEntregaDeCompraVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
