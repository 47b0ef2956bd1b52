/*
 * Defines four grades with ids 0 to 3, exposes them as a list and resolves them by Id; equality
 * and hashing use Nome.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class TipoDeMilhoVO
    {
        /// <summary>
        /// Returns the shared static list itself, not a copy, so changes made by one caller are
        /// seen by every other caller but not by the Id dictionary. Because it is a property that
        /// reads the field at call time, it may sit above the field's declaration.
        /// </summary>
        public static List<TipoDeMilhoVO> Tipos => tipos;

        public static TipoDeMilhoVO Tipo1 = new TipoDeMilhoVO(1, "Tipo 1");
        public static TipoDeMilhoVO Tipo2 = new TipoDeMilhoVO(2, "Tipo 2");
        public static TipoDeMilhoVO Tipo3 = new TipoDeMilhoVO(3, "Tipo 3");
        /// <summary>
        /// Id 0 is a real entry, so Tipo(0) returns ForaDeTipo rather than null. A
        /// default-constructed instance also has Id 0 but a null Nome, so it is not equal to
        /// ForaDeTipo.
        /// </summary>
        public static TipoDeMilhoVO ForaDeTipo = new TipoDeMilhoVO(0, "Fora de tipo");

        /// <summary>
        /// The list must stay below the four instances so none of its entries is null.
        /// </summary>
        private static readonly List<TipoDeMilhoVO> tipos = new List<TipoDeMilhoVO>
        {
            Tipo1,
            Tipo2,
            Tipo3,
            ForaDeTipo
        };

        private static readonly Dictionary<int, TipoDeMilhoVO> dicionarioDeTipos = tipos.ToDictionary(t => t.Id);

        public int Id { get; set; }
        public string Nome { get; set; }

        public TipoDeMilhoVO()
        {
        }

        private TipoDeMilhoVO(int id, string nome)
        {
            Id = id;
            Nome = nome;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is TipoDeMilhoVO other))
            {
                return false;
            }

            return Nome == other.Nome;
        }

        public override int GetHashCode()
        {
            return Nome.GetHashCode();
        }

        public static bool operator ==(TipoDeMilhoVO left, TipoDeMilhoVO right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TipoDeMilhoVO left, TipoDeMilhoVO right)
        {
            return !Equals(left, right);
        }

        public static TipoDeMilhoVO Tipo(int id)
        {
            // Ids other than 0 to 3 return null.
            return dicionarioDeTipos.ContainsKey(id) ? dicionarioDeTipos[id] : null;
        }
    }
}
