/*
 * Holds a fixed set of tax-regime values, each a numeric code with a display name, and lets
 * callers look one up by code or list all of them. The static list and dictionary are built from
 * the five static fields during type initialization. This works because C# runs static field
 * initializers in textual order, so every instance exists before the list is built. Equality and
 * hashing use only Codigo, so an instance made through the public parameterless constructor with
 * Codigo set to 1 compares equal to SimplesNacional.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO {
    public class RegimeTributarioVO {
        public static RegimeTributarioVO NaoDefinido = new RegimeTributarioVO(0, "Não definido");
        public static RegimeTributarioVO SimplesNacional = new RegimeTributarioVO(1, "Simples Nacional");
        public static RegimeTributarioVO SimplesNacionalComExcecao = new RegimeTributarioVO(2, "Simples Nacional, exceto sublimite de receita bruta");
        public static RegimeTributarioVO RegimeNormal = new RegimeTributarioVO(3, "Regime Normal");
        public static RegimeTributarioVO SimplesNacionalMei = new RegimeTributarioVO(4, "Simples Nacional - MEI");

        private static readonly List<RegimeTributarioVO> regimes = new List<RegimeTributarioVO> { NaoDefinido, SimplesNacional, SimplesNacionalComExcecao, RegimeNormal, SimplesNacionalMei };
        /// <summary>
        /// ToDictionary throws on a repeated key, so every Codigo in the list must be unique or
        /// type initialization fails.
        /// </summary>
        private static readonly Dictionary<int, RegimeTributarioVO> dicionario = regimes.ToDictionary(t => t.Codigo);

        public int Codigo { get; set; }

        public string Nome { get; set; }

        /// <summary>
        /// An instance made this way starts with Codigo 0 and a null Nome; Regime never returns it,
        /// because lookups only see the five static instances.
        /// </summary>
        public RegimeTributarioVO() { }

        private RegimeTributarioVO(int codigo, string nome) {
            Codigo = codigo;
            Nome = nome;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            var regime = obj as RegimeTributarioVO;
            if (regime == null) {
                return false;
            }

            // Nome is ignored here, so two instances with the same code and different names are
            // equal.
            return Codigo == regime.Codigo;
        }

        public override int GetHashCode() {
            return Codigo;
        }

        public static bool operator ==(RegimeTributarioVO left, RegimeTributarioVO right) {
            // The static object.Equals returns true when both sides are null and false when only
            // one is; otherwise it calls the override above.
            return Equals(left, right);
        }

        public static bool operator !=(RegimeTributarioVO left, RegimeTributarioVO right) {
            return Equals(left, right) == false;
        }

        public static RegimeTributarioVO Regime(int codigo) {
            // Codes outside 0 to 4, such as 5 or -1, give null rather than throwing.
            return dicionario.ContainsKey(codigo) ? dicionario[codigo] : null;
        }

        public static List<RegimeTributarioVO> Regimes() {
            // Returns the shared list itself, not a copy, so every caller sees the same instance.
            return regimes;
        }
    }
}
