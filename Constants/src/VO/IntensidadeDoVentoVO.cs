/*
 * Defines three wind strength values, keyed by a short name and carrying a longer description.
 * They are placed in a list and a name-keyed dictionary when the type initializes. Intensidade
 * resolves a name and Intensidades returns all three. Unlike the code-keyed sets, identity here
 * rests on Nome, which both equality and hashing use.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class IntensidadeDoVentoVO
    {
        #region Atributos

        public string Nome { get; set; }

        public string Descricao { get; set; }
        #endregion

        #region Intensidades

        public static IntensidadeDoVentoVO Brisa = new IntensidadeDoVentoVO("Brisa", "Brisa - Sem vento ou poucas folhas em movimento");
        public static IntensidadeDoVentoVO Moderado = new IntensidadeDoVentoVO("Moderado", "Moderado - Folhas e ramos em movimento");
        public static IntensidadeDoVentoVO Forte = new IntensidadeDoVentoVO("Forte", "Forte - Copa de árvores em movimento, poeira");

        /// <summary>
        /// The list must come after the three instances, because static initializers run in text
        /// order.
        /// </summary>
        private static readonly List<IntensidadeDoVentoVO> intensidades = new List<IntensidadeDoVentoVO>()
        {
            Brisa, Moderado, Forte
        };

        /// <summary>
        /// Keyed by Nome, so two values with the same name would make ToDictionary throw during
        /// type initialization.
        /// </summary>
        private static readonly Dictionary<string, IntensidadeDoVentoVO> dicionario = intensidades.ToDictionary(t => t.Nome);
        #endregion

        #region Construtor

        public IntensidadeDoVentoVO()
        {

        }

        private IntensidadeDoVentoVO(string nome, string descricao)
        {
            Nome = nome;
            Descricao = descricao;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Matching uses the default string comparer, which is case-sensitive and exact, so "brisa"
        /// or "Brisa " return null. A null name throws from ContainsKey.
        /// </summary>
        public static IntensidadeDoVentoVO Intensidade(string nome)
        {
            return dicionario.ContainsKey(nome) ? dicionario[nome] : null;
        }

        public static List<IntensidadeDoVentoVO> Intensidades()
        {
            return intensidades;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            if (this == obj) return true;

            var outro = (obj as IntensidadeDoVentoVO);
            if (outro == null) return false;

            // Descricao is ignored, so only the name decides equality.
            return Nome == outro.Nome;
        }

        public override int GetHashCode()
        {
            // The hash comes from Nome, in line with Equals, so equal names always hash alike.
            return Nome.GetHashCode();
        }

        public static bool operator ==(IntensidadeDoVentoVO left, IntensidadeDoVentoVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(IntensidadeDoVentoVO left, IntensidadeDoVentoVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
