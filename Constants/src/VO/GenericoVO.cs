/*
 * Holds an id and a name, and is also its own equality comparer, which matches instances by Id
 * alone.
 */
using System.Collections.Generic;

namespace Constants.VO
{
    public class GenericoVO : IEqualityComparer<GenericoVO>
    {
        public int Id { get; set; }
        public string Nome { get; set; }

        public GenericoVO()
        {
        }

        public GenericoVO(int id, string nome)
        {
            Id = id;
            Nome = nome;
        }

        /// <summary>
        /// The copy shares the same Nome string reference.
        /// </summary>
        public GenericoVO Clona()
        {
            return new GenericoVO(Id, Nome);
        }

        /// <summary>
        /// Nome is ignored here: (1, "a") equals (1, "b").
        /// </summary>
        public bool Equals(GenericoVO vo1, GenericoVO vo2)
        {
            return vo1.Id == vo2.Id;
        }

        /// <summary>
        /// Returning Id keeps the hash consistent with Equals.
        /// </summary>
        public int GetHashCode(GenericoVO vo)
        {
            return vo.Id;
        }
    }
}
