/*
 * Models production periods as a tree of years, each NodeAno holding a Semanas list of numbered
 * weeks with start and end dates. Callers fill Anos and each Semanas list, as nothing here builds
 * or walks the tree.
 */
using System;
using System.Collections.Generic;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeProducoesDeRacoesDTO
    {
        public List<NodeAno> Anos { get; set; }

        public class NodeAno
        {
            public int Ano { get; set; }
            public List<NodeSemana> Semanas { get; set; }
        }

        public class NodeSemana
        {
            public int Numero { get; set; }


            /// <summary>
            /// Both week date setters store value.ToUtc() instead of the raw value, so reads return
            /// whatever ToUtc produced.
            /// </summary>
            public DateTime DataInicial
            {
                get => dataInicial;
                set => dataInicial = value.ToUtc();
            }

            public DateTime DataFinal
            {
                get => dataFinal;
                set => dataFinal = value.ToUtc();
            }

            private DateTime dataInicial;
            private DateTime dataFinal;
        }
    }
}
