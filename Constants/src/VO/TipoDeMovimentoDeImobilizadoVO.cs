/*
 * Describes a fixed-asset movement type by Id, Nome and Natureza, with Depreciacao as the only
 * predefined instance and no lookup by Id. Equality requires all three values to match, while the
 * hash uses Nome alone. This stays consistent because equal instances always share Nome.
 */
using System.Runtime.Serialization;

namespace Constants.VO
{
    /// <summary>
    /// The data contract renames the type to "DC150" with an empty namespace, and renames the
    /// members to "A", "B" and "C". Nome and Natureza are left out of the output when null, while
    /// Id is always written, even when it is 0.
    /// </summary>
    [DataContract(Name = "DC150", Namespace = "")]
    public class TipoDeMovimentoDeImobilizadoVO
    {
        [DataMember(Name = "A")] public int Id { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)] public string Nome { get; set; }
        [DataMember(Name = "C", EmitDefaultValue = false)] public string Natureza { get; set; }

        public static TipoDeMovimentoDeImobilizadoVO Depreciacao = new TipoDeMovimentoDeImobilizadoVO(1, "Depreciação", "Saída");

        public TipoDeMovimentoDeImobilizadoVO()
        {
        }

        public TipoDeMovimentoDeImobilizadoVO(int id, string nome, string natureza)
        {
            Id = id;
            Nome = nome;
            Natureza = natureza;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is TipoDeMovimentoDeImobilizadoVO other))
            {
                return false;
            }

            return Id == other.Id && Nome == other.Nome && other.Natureza == Natureza;
        }

        public override int GetHashCode()
        {
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeMovimentoDeImobilizadoVO left, TipoDeMovimentoDeImobilizadoVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeMovimentoDeImobilizadoVO left, TipoDeMovimentoDeImobilizadoVO right)
        {
            return !Equals(left, right);
        }
    }
}
