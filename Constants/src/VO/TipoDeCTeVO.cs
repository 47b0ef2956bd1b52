/*
 * Defines the CT-e types as shared instances keyed by integer code. A list is built at type
 * initialization, and Tipo looks codes up through a dictionary over that list. Equality and
 * hashing rely only on Codigo.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeCTeVO
    {
        public static TipoDeCTeVO Normal = new TipoDeCTeVO(0, "0 - Normal");
        public static TipoDeCTeVO ComplementoDeValores = new TipoDeCTeVO(1, "1 - Complemento de valores");
        public static TipoDeCTeVO Substituicao = new TipoDeCTeVO(3, "3 - Substituição");
        public static TipoDeCTeVO Simplificado = new TipoDeCTeVO(5, "5 - Simplificado");
        public static TipoDeCTeVO SimplificadoSubstituicao = new TipoDeCTeVO(6, "6 - Simplificado Substituição");
        /// <summary>
        /// Declared after the instances because static fields initialize in textual order. If moved
        /// above them, it would contain nulls.
        /// </summary>
        private static readonly List<TipoDeCTeVO> tipos =
            new List<TipoDeCTeVO>
            {
                Normal,
                ComplementoDeValores,
                Substituicao,
                Simplificado,
                SimplificadoSubstituicao
            };
        /// <summary>
        /// A repeated code would make ToDictionary throw during type initialization.
        /// </summary>
        private static readonly Dictionary<int, TipoDeCTeVO> tiposDic = tipos.ToDictionary(t => t.Codigo);

        public static List<TipoDeCTeVO> Tipos => tipos;

        public int Codigo { get; set; }

        public string Nome { get; set; }

        public TipoDeCTeVO() { }

        public override bool Equals(object obj)
        {
            // This is a reference comparison, because the overloaded == is not chosen for an
            // object operand.
            if (this == obj)
                return true;

            var other = obj as TipoDeCTeVO;
            if (other is null)
                return false;

            return Codigo == other.Codigo;
        }

        public override int GetHashCode() => Codigo.GetHashCode();

        public static bool operator ==(TipoDeCTeVO left, TipoDeCTeVO right) => Equals(left, right);

        public static bool operator !=(TipoDeCTeVO left, TipoDeCTeVO right) => !Equals(left, right);

        /// <summary>
        /// Codes are 0, 1, 3, 5 and 6, so Tipo(2) and Tipo(4) return null.
        /// </summary>
        public static TipoDeCTeVO Tipo(int codigo)
        {
            if (tiposDic.ContainsKey(codigo))
                return tiposDic[codigo];
            return null;
        }

        private TipoDeCTeVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
