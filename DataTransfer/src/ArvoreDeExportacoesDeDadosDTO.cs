/*
 * Holds a four-level tree: a list of NodeTipo, each with NodeAno entries, each with NodeMes
 * entries, each with NodeUnidadeDeNegocio leaves, and every node below the top links back to its
 * owner through Parent. Only the top-level Tipos list raises a change notification, through the
 * inherited OnPropertyChanged. The nested node classes have plain properties with no notification.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ArvoreDeExportacoesDeDadosDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<ArvoreDeExportacoesDeDadosDTO.NodeTipo> tipos;

        public System.Collections.Generic.List<ArvoreDeExportacoesDeDadosDTO.NodeTipo> Tipos
        {
            get { return this.tipos; }

            set
            {
                // List equality here is by reference. Assigning a new list holding the same nodes
                // still notifies, while adding or removing nodes in the current list notifies
                // nothing.
                if (System.Object.Equals(this.tipos, value))
                {
                    return;
                }
                this.tipos = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Tipos);
            }
        }

        public class NodeTipo
        {
            public string Tipo { get; set; }

            public System.Collections.Generic.List<ArvoreDeExportacoesDeDadosDTO.NodeAno> Anos { get; set; }
        }

        public class NodeAno
        {
            /// <summary>
            /// Parent links make the graph cyclic, so code that walks both Parent and the child
            /// lists must track direction or it will loop. Nothing in these classes sets Parent, so
            /// whoever builds the tree must keep it pointing at the node whose list holds this one.
            /// </summary>
            public ArvoreDeExportacoesDeDadosDTO.NodeTipo Parent { get; set; }

            public int Ano { get; set; }

            public System.Collections.Generic.List<ArvoreDeExportacoesDeDadosDTO.NodeMes> Meses { get; set; }
        }

        public class NodeMes
        {
            public ArvoreDeExportacoesDeDadosDTO.NodeAno Parent { get; set; }

            public int Mes { get; set; }

            public System.Collections.Generic.List<ArvoreDeExportacoesDeDadosDTO.NodeUnidadeDeNegocio> Unidades
            { get; set; }
        }

        public class NodeUnidadeDeNegocio
        {
            public ArvoreDeExportacoesDeDadosDTO.NodeMes Parent { get; set; }

            public int Id { get; set; }
            
            public string Nome { get; set; }
        }
    }
}
