/*
 * Defines a closed set of three exchange-situation values and resolves them by id or by name. The
 * three public static instances are gathered into a list, and two lookup dictionaries are built
 * from it once when the type initializes. Equality compares both Id and Nome, and the == and !=
 * operators route through it, so any instance with the same pair matches a predefined one.
 * Data-contract serializers see the private fields as "Id" and "Nome", while Json.NET maps the
 * read-only properties to "A" and "B".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    [DataContract]
    [JsonObject(MemberSerialization.OptIn)]
    public class SituacaoDeCambioVO
    {
        [DataMember(Name = "Id")] private int id;
        [DataMember(Name = "Nome")] private string nome;

        public static SituacaoDeCambioVO EmAberto = new SituacaoDeCambioVO(1, "Em aberto");
        public static SituacaoDeCambioVO Fixado = new SituacaoDeCambioVO(2, "Fixado");
        public static SituacaoDeCambioVO NaoSeAplica = new SituacaoDeCambioVO(3, "Não se aplica");

        /// <summary>
        /// Static initializers run in textual order, so this list must stay below the three
        /// instances; placed above them it would hold nulls and the ToDictionary calls below would
        /// throw.
        /// </summary>
        private static readonly List<SituacaoDeCambioVO> situacoes = new List<SituacaoDeCambioVO>
        {
            EmAberto,
            Fixado,
            NaoSeAplica
        };

        /// <summary>
        /// ToDictionary throws ArgumentException on a repeated key, so every Id and every Nome in
        /// the list must be distinct.
        /// </summary>
        private static readonly Dictionary<int, SituacaoDeCambioVO> dicionarioPorId = situacoes.ToDictionary(t => t.Id);
        private static readonly Dictionary<string, SituacaoDeCambioVO> dicionarioPorNome = situacoes.ToDictionary(t => t.Nome);

        [JsonProperty("A")]
        public int Id => id;
        [JsonProperty("B")]
        public string Nome => nome;

        public SituacaoDeCambioVO()
        {
        }

        public SituacaoDeCambioVO(int id, string nome)
        {
            this.id = id;
            this.nome = nome;
        }

        public override bool Equals(object obj)
        {
            // obj is typed object, so this == is reference equality, not the overloaded operator
            // below.
            if (this == obj)
            {
                return true;
            }

            if (!(obj is SituacaoDeCambioVO other))
            {
                return false;
            }

            return Id == other.Id &&
                   Nome == other.Nome;
        }

        /// <summary>
        /// Hashes Nome only; instances that are equal under Equals share Nome, so they also share
        /// the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Nome.GetHashCode();
        }

        public static bool operator ==(SituacaoDeCambioVO left, SituacaoDeCambioVO right)
        {
            // Static object.Equals returns true for two nulls and false when only one side is
            // null; otherwise it calls the instance Equals, so neither operator throws on null
            // operands.
            return Equals(left, right);
        }

        public static bool operator !=(SituacaoDeCambioVO left, SituacaoDeCambioVO right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// A null id maps to NaoSeAplica, while an id outside 1 to 3 returns null; for example,
        /// Situacao(2) gives Fixado and Situacao(7) gives null.
        /// </summary>
        public static SituacaoDeCambioVO Situacao(int? id)
        {
            if (!id.HasValue)
            {
                return NaoSeAplica;
            }

            return dicionarioPorId.ContainsKey(id.Value) ? dicionarioPorId[id.Value] : null;
        }

        public static SituacaoDeCambioVO Situacao(string nome)
        {
            // A null name goes through the id overload with 3 and yields NaoSeAplica. Other names
            // must match exactly and case-sensitively, so "Em aberto" finds EmAberto while "em
            // aberto" returns null.
            if (nome == null)
            {
                return Situacao(3);
            }

            return dicionarioPorNome.ContainsKey(nome) ? dicionarioPorNome[nome] : null;
        }
    }
}
