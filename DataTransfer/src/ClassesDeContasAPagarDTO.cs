/*
 * Holds a list of nested class records. Each record has an integer id, a name, an optional
 * starting and ending day count, and an error flag, all as plain read-write properties with no
 * checks or change notification. Classes stays null until a caller assigns a list.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ClassesDeContasAPagarDTO
    {
        private List<ClasseDTO> classes;

        public List<ClasseDTO> Classes
        {
            get { return classes; }
            set { classes = value; }
        }

        public class ClasseDTO
        {
            private int idClasse;
            private string nome;
            /// <summary>
            /// Null means the bound was not set. Nothing here checks that DiasInicial is at most
            /// DiasFinal, and nothing sets HasErrors from them.
            /// </summary>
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
