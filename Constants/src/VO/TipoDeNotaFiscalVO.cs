/*
 * Defines the two invoice directions, Entrada with id 0 and Saida with id 1, as static instances.
 * Their get-only Id and Nome are set only through the private constructor. Tipos exposes both, and
 * Tipo maps an id back to its instance. The class carries DataContract but no DataMember, so the
 * DataContract serializer writes none of its members.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Constants.VO {
    [DataContract]
    public class TipoDeNotaFiscalVO {
        public static TipoDeNotaFiscalVO Entrada = new TipoDeNotaFiscalVO(0, "Entrada");
        public static TipoDeNotaFiscalVO Saida = new TipoDeNotaFiscalVO(1, "Saída");
        private static readonly List<TipoDeNotaFiscalVO> tipos = new List<TipoDeNotaFiscalVO>{Entrada, Saida};
        /// <summary>
        /// A repeated id would make ToDictionary throw during type initialization.
        /// </summary>
        private static readonly Dictionary<int, TipoDeNotaFiscalVO> dicionarioDeTipos = tipos.ToDictionary(t => t.Id);

        public int Id { get; }
        public string Nome { get; }

        public static List<TipoDeNotaFiscalVO> Tipos {
            // Hands out the shared list itself.
            get { return tipos; }
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            var tipoDeNotaFiscal = obj as TipoDeNotaFiscalVO;
            if (tipoDeNotaFiscal == null) {
                return false;
            }

            // An object matches only if both its id and its name match.
            return Id == tipoDeNotaFiscal.Id &&
                   Nome == tipoDeNotaFiscal.Nome;
        }

        public override int GetHashCode() {
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeNotaFiscalVO left, TipoDeNotaFiscalVO right) {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeNotaFiscalVO left, TipoDeNotaFiscalVO right) {
            return Equals(left, right) == false;
        }

        public static TipoDeNotaFiscalVO Tipo(int id) {
            // Id 0 is valid, so a default int maps to Entrada rather than to null; only ids other
            // than 0 and 1 give null.
            return dicionarioDeTipos.ContainsKey(id) ? dicionarioDeTipos[id] : null;
        }

        private TipoDeNotaFiscalVO(int id, string nome) {
            Id = id;
            Nome = nome;
        }
    }
}
