/*
 * Defines six dosage units with ids 1 to 6, each with a short unit text such as "g/100l". When the
 * type initializes they are placed in a list and an id-keyed dictionary. Unidade resolves an id
 * and Unidades returns them all. Equality and hashing use Id alone.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    public class UnidadeDeDosagemVO
    {
        #region Atributos

        public int Id { get; set; }

        public string Descricao { get; set; }
        #endregion

        #region Unidades

        public static UnidadeDeDosagemVO litroPorHa = new UnidadeDeDosagemVO(1, "l/ha");
        public static UnidadeDeDosagemVO KgPorHa = new UnidadeDeDosagemVO(2, "Kg/ha");
        public static UnidadeDeDosagemVO gramaPor100Litros = new UnidadeDeDosagemVO(3, "g/100l");
        public static UnidadeDeDosagemVO mlPor100Litros = new UnidadeDeDosagemVO(4, "ml/100l");
        public static UnidadeDeDosagemVO gramaPorPlanta = new UnidadeDeDosagemVO(5, "g/planta");
        public static UnidadeDeDosagemVO mlPorPlanta = new UnidadeDeDosagemVO(6, "ml/planta");

        /// <summary>
        /// The list has to follow the six instances, because static initializers run in text order
        /// and would otherwise store nulls.
        /// </summary>
        private static readonly List<UnidadeDeDosagemVO> unidades = new List<UnidadeDeDosagemVO>()
        {
            litroPorHa, KgPorHa, gramaPor100Litros,
            mlPor100Litros, gramaPorPlanta, mlPorPlanta
        };

        /// <summary>
        /// ToDictionary throws on a repeated Id, so new units need an unused id.
        /// </summary>
        private static readonly Dictionary<int, UnidadeDeDosagemVO> dicionario = unidades.ToDictionary(u => u.Id);
        #endregion

        #region Construtor

        /// <summary>
        /// Leaves Id at 0, which matches none of the six units until an Id is set.
        /// </summary>
        public UnidadeDeDosagemVO()
        {

        }

        private UnidadeDeDosagemVO(int id, string descricao)
        {
            Id = id;
            Descricao = descricao;
        }
        #endregion

        #region Métodos Estáticos
        /// <summary>
        /// Ids outside 1 to 6 return null.
        /// </summary>
        public static UnidadeDeDosagemVO Unidade(int id)
        {
            return dicionario.ContainsKey(id) ? dicionario[id] : null;
        }

        /// <summary>
        /// Returns the internal list, not a copy, ordered by id.
        /// </summary>
        public static List<UnidadeDeDosagemVO> Unidades()
        {
            return unidades;
        }
        #endregion

        #region Override

        public override bool Equals(object obj)
        {
            // With obj typed as object, this is a reference check rather than the overloaded
            // operator.
            if (this == obj) return true;

            var outro = (obj as UnidadeDeDosagemVO);
            // The operator uses object.Equals, which settles the null case before any call back
            // into Equals.
            if (outro == null) return false;

            // Descricao is not compared, so an instance with Id 2 equals KgPorHa.
            return Id == outro.Id;
        }

        public override int GetHashCode()
        {
            // Int32 hashes to its own value, so Id 5 gives 5, which keeps hashing consistent with
            // Equals.
            return Id.GetHashCode();
        }

        public static bool operator ==(UnidadeDeDosagemVO left, UnidadeDeDosagemVO right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(UnidadeDeDosagemVO left, UnidadeDeDosagemVO right)
        {
            return !object.Equals(left, right);
        }
        #endregion
    }
}
