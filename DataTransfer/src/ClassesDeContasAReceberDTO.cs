/*
 * Holds a list of nested class records with an id, a name, optional starting and ending day counts
 * and an error flag, all as plain unchecked properties. Classes stays null until assigned.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ClassesDeContasAReceberDTO
    {
        private List<ClasseDTO> classes;

        public List<ClasseDTO> Classes
        {
            get { return classes; }
            set { classes = value; }
        }

        /// <summary>
        /// Same shape as ClassesDeContasAPagarDTO.ClasseDTO but a distinct type, so moving records
        /// between the two means copying each property by hand.
        /// </summary>
        public class ClasseDTO
        {
            private int idClasse;
            private string nome;
            private int? diasInicial;
            private int? diasFinal;
            private bool hasErrors;

            public int IdClasse
            {
                get { return idClasse; }
                set { idClasse = value; }
            }

            public string Nome
            {
                get { return nome; }
                set { nome = value; }
            }

            public int? DiasInicial
            {
                get { return diasInicial; }
                set { diasInicial = value; }
            }

            public int? DiasFinal
            {
                get { return diasFinal; }
                set { diasFinal = value; }
            }

            public bool HasErrors
            {
                get { return hasErrors; }
                set { hasErrors = value; }
            }
        }
    }
}
