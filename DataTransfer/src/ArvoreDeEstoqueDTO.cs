using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The stock tree: storage places, their stock groups, the items with movements there and
    /// those items' lots, from which a stock card is opened.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeEstoqueDTO
    {
        public List<NodeLocal> Locais { get; set; } = new List<NodeLocal>();

        public class NodeLocal
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<NodeGrupo> Grupos { get; set; } = new List<NodeGrupo>();
        }

        public class NodeGrupo
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<NodeItem> Itens { get; set; } = new List<NodeItem>();
        }

        public class NodeItem
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<NodeLote> Lotes { get; set; } = new List<NodeLote>();
        }

        public class NodeLote
        {
            public int Id { get; set; }
            public string Numero { get; set; }
        }
    }
}
