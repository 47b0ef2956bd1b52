/*
 * Lists six production stages numbered 1 to 6. Each is created once and collected into a list in
 * ascending number order and into a dictionary keyed by number. Etapa turns a stored number back
 * into its stage and Etapas returns them all. Two stages are equal when their numbers match,
 * whatever their names.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class EtapaDeProducaoDeRacoesVO
    {
        #region Atributos

        public int Numero { get; set; }

        public string Nome { get; set; }
        #endregion

        #region Etapas

        public static EtapaDeProducaoDeRacoesVO PlanejamentoDaProducao = new EtapaDeProducaoDeRacoesVO(1, "Planejamento da produção");
        public static EtapaDeProducaoDeRacoesVO VerificacaoDeIngredientes = new EtapaDeProducaoDeRacoesVO(2, "Verificação de ingredientes");
        public static EtapaDeProducaoDeRacoesVO DosagemDeMedicamentos = new EtapaDeProducaoDeRacoesVO(3, "Dosagem de medicamentos");
        public static EtapaDeProducaoDeRacoesVO PesagemDeMicroIngredientes = new EtapaDeProducaoDeRacoesVO(4, "Pesagem de micro ingredientes");
        public static EtapaDeProducaoDeRacoesVO ConferenciaDaPesagem = new EtapaDeProducaoDeRacoesVO(5, "Conferência da pesagem");
        public static EtapaDeProducaoDeRacoesVO MisturaEArmazenagem = new EtapaDeProducaoDeRacoesVO(6, "Mistura e armazenagem");

        /// <summary>
        /// The list must follow the six instances, because static initializers run top to bottom
        /// and would otherwise store nulls.
        /// </summary>
        private static readonly List<EtapaDeProducaoDeRacoesVO> etapas = new List<EtapaDeProducaoDeRacoesVO>()
        {
            PlanejamentoDaProducao, VerificacaoDeIngredientes, DosagemDeMedicamentos,
            PesagemDeMicroIngredientes, ConferenciaDaPesagem, MisturaEArmazenagem
        };

        /// <summary>
        /// A repeated Numero makes ToDictionary throw during type initialization.
        /// </summary>
        private static readonly Dictionary<int, EtapaDeProducaoDeRacoesVO> dicionario = etapas.ToDictionary(e => e.Numero);
        #endregion

        #region Construtor

        /// <summary>
        /// Leaves Numero at 0 and Nome null. No predefined stage uses 0, so such an instance
        /// matches none until Numero is set.
        /// </summary>
        public EtapaDeProducaoDeRacoesVO()
        {

        }

        private EtapaDeProducaoDeRacoesVO(int numero, string nome)
        {
            Numero = numero;
            Nome = nome;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Numbers outside 1 to 6, such as 0 or 7, return null.
        /// </summary>
        public static EtapaDeProducaoDeRacoesVO Etapa(int numero)
        {
            return dicionario.ContainsKey(numero) ? dicionario[numero] : null;
        }

        /// <summary>
        /// Gives out the internal list itself, so its order is the order of the initializer above.
        /// </summary>
        public static List<EtapaDeProducaoDeRacoesVO> Etapas()
        {
            return etapas;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // Comparing against object binds to reference equality, not to the operator defined
            // below.
            if (this == obj) return true;

            var outro = (obj as EtapaDeProducaoDeRacoesVO);
            // The overloaded operator delegates to object.Equals, which handles null before any
            // call back into Equals.
            if (outro == null) return false;

            // Only the number counts: a new instance with Numero 3 equals DosagemDeMedicamentos.
            return Numero == outro.Numero;
        }

        public override int GetHashCode()
        {
            // The number itself is the hash, so DosagemDeMedicamentos hashes to 3. Equal numbers
            // therefore always give equal hashes.
            return Numero;
        }

        public static bool operator ==(EtapaDeProducaoDeRacoesVO left, EtapaDeProducaoDeRacoesVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(EtapaDeProducaoDeRacoesVO left, EtapaDeProducaoDeRacoesVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
