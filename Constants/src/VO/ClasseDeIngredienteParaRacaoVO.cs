/*
 * Defines the fixed ingredient classes Micro, Meso and Macro (ids 1 to 3) and exposes them as one
 * shared static list.
 */
namespace Constants.VO
{
    public class ClasseDeIngredienteParaRacaoVO
    {
        public int Id { get; set; }
        public string Nome { get; set; }

        public ClasseDeIngredienteParaRacaoVO()
        {
                
        }


        /// <summary>
        /// Compares only Id, so two instances with the same Id and different Nome count as equal; a
        /// null argument throws.
        /// </summary>
        public bool Equals(ClasseDeIngredienteParaRacaoVO vo1, ClasseDeIngredienteParaRacaoVO vo2)
        {
            return vo1.Id == vo2.Id;
        }

        public int GetHashCode(ClasseDeIngredienteParaRacaoVO paraRacaoVO)
        {
            return paraRacaoVO.Id;
        }

        /// <summary>
        /// Hands out the shared list itself, so a caller's changes affect every later caller.
        /// </summary>
        public static System.Collections.Generic.List<ClasseDeIngredienteParaRacaoVO> Classes()
        {
            return classes;
        }

        public static ClasseDeIngredienteParaRacaoVO Micro = new ClasseDeIngredienteParaRacaoVO(1, "Micro");
        public static ClasseDeIngredienteParaRacaoVO Meso = new ClasseDeIngredienteParaRacaoVO(2, "Meso");
        public static ClasseDeIngredienteParaRacaoVO Macro = new ClasseDeIngredienteParaRacaoVO(3, "Macro");

        /// <summary>
        /// Static initializers run in declaration order, so the three fields are already set here;
        /// declared above them, this list would hold nulls.
        /// </summary>
        private static readonly System.Collections.Generic.List<ClasseDeIngredienteParaRacaoVO> classes =
            new System.Collections.Generic.List<ClasseDeIngredienteParaRacaoVO>()
            {
                Micro,
                Meso,
                Macro
            };

        public ClasseDeIngredienteParaRacaoVO(int id, string nome)
        {
            Id = id;
            Nome = nome;
        }
    }
}
