/*
 * Defines two fixed kinds of outgoing invoice as static instances, each an id and a name, with
 * lookup by id. Two serializers see different members. The DataContract serializer reads the
 * private fields under the names "Id" and "Nome". Json.NET, in opt-in mode, sees only the public
 * properties and writes them as "A" and "B". Equality needs both id and name to match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Constants.VO {
    [DataContract]
    [JsonObject(MemberSerialization.OptIn)]
    public class TipoDeNotaFiscalDeSaidaVO {
        public static TipoDeNotaFiscalDeSaidaVO NotaFiscalFatura = new TipoDeNotaFiscalDeSaidaVO(1, "Nota fiscal-fatura");
        public static TipoDeNotaFiscalDeSaidaVO NotaFiscal = new TipoDeNotaFiscalDeSaidaVO(2, "Nota fiscal");
        private static readonly List<TipoDeNotaFiscalDeSaidaVO> tipos = new List<TipoDeNotaFiscalDeSaidaVO>{NotaFiscalFatura, NotaFiscal};
        /// <summary>
        /// ToDictionary throws on a repeated key, so the ids 1 and 2 must stay distinct.
        /// </summary>
        private static readonly Dictionary<int, TipoDeNotaFiscalDeSaidaVO> dicionarioDeTipos = tipos.ToDictionary(t => t.Id);

        [DataMember(Name = "Id")]
        private int id;

        [DataMember(Name = "Nome")]
        private string nome;

        [JsonProperty("A")]
        public int Id {
            get { return id; }
        }

        [JsonProperty("B")]
        public string Nome {
            get { return nome; }
        }

        /// <summary>
        /// Leaves id at 0 and nome at null.
        /// </summary>
        public TipoDeNotaFiscalDeSaidaVO() {}

        /// <summary>
        /// This constructor is public, so callers can build new instances; one built as (1, "Nota
        /// fiscal-fatura") equals NotaFiscalFatura.
        /// </summary>
        public TipoDeNotaFiscalDeSaidaVO(int id, string nome) {
            this.id = id;
            this.nome = nome;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj))
                return true;

            var tipo = obj as TipoDeNotaFiscalDeSaidaVO;
            if (tipo == null)
                return false;

            // Both fields must match: (1, "Nota fiscal") equals neither static instance.
            return Id == tipo.Id && Nome == tipo.Nome;
        }

        public override int GetHashCode() {
            // Hashing only the name stays consistent with Equals, because equal objects always
            // share Nome.
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeNotaFiscalDeSaidaVO left, TipoDeNotaFiscalDeSaidaVO right) {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeNotaFiscalDeSaidaVO left, TipoDeNotaFiscalDeSaidaVO right) {
            return Equals(left, right) == false;
        }

        public static TipoDeNotaFiscalDeSaidaVO Tipo(int id) {
            // Ids other than 1 and 2 give null.
            return dicionarioDeTipos.ContainsKey(id) ? dicionarioDeTipos[id] : null;
        }
    }
}
