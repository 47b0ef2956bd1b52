/*
 * Holds data imports as a tree of type, then year, then month. Year and month nodes point back to
 * their parent, so a selected month can reach its year and type without searching.
 */
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeImportacoesDeDadosDTO : DTOBase
    {
        public List<NodeTipo> Tipos { get; set; }

        public class NodeTipo
        {
            public string Tipo { get; set; }
            public List<NodeAno> Anos { get; set; }
        }

        public class NodeAno
        {
            /// <summary>
            /// Nothing here assigns this, so the code that builds the tree must set it for each
            /// node.
            /// </summary>
            public NodeTipo Parent { get; set; }
            public int Ano { get; set; }
            public List<NodeMes> Meses { get; set; }
        }

        public class NodeMes
        {
            public NodeAno Parent { get; set; }
            public int Mes { get; set; }
        }
    }
}
