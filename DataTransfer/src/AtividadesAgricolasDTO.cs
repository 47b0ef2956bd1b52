/*
 * A schedule grid of farm activities: the dates that make up the columns, and rows nested through
 * parent and child links.
 */
using System;
using System.Collections.Generic;
using Infra.Type;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AtividadesAgricolasDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class ColunaDTO
        {
            public DateTime Data { get; set; }
            public bool HasAtividade { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class ItemDTO
        {
            /// <summary>
            /// One column per date, flagging whether the row has an activity then.
            /// </summary>
            public List<ColunaDTO> Colunas { get; set; } = new List<ColunaDTO>();
            public DateTime? DataInicio { get; set; }
            public DateTime? DataTermino { get; set; }
            public string Descricao { get; set; }
            public string Duracao { get; set; }
            public int? IdAtividade { get; set; }
            public int? IdAtividadeMae { get; set; }
            public int IdItemDeImobilizado { get; set; }
            public int IdItemDeImobilizado2 { get; set; }
            public int IdLavoura { get; set; }
            public int IdOperador { get; set; }
            public bool IsLavoura { get; set; }
            /// <summary>
            /// ItemMae points back to the parent whose Itens holds this row, so the tree has links
            /// both ways.
            /// </summary>
            public ItemDTO ItemMae { get; set; }
            public List<ItemDTO> Itens { get; set; } = new List<ItemDTO>();
            /// <summary>
            /// Nivel and Ordem hold the row's depth and position as set by whoever builds the tree.
            /// </summary>
            public int Nivel { get; set; }
            public string Ordem { get; set; }
            public string RecursoProprio { get; set; }
            /// <summary>
            /// State comes from Infra.Type.
            /// </summary>
            public State State { get; set; }
        }

        public List<DateTime> Datas { get; set; } = new List<DateTime>();
        public int DuracaoMaximaDeAtividade { get; set; }
        public List<ItemDTO> Itens { get; set; } = new List<ItemDTO>();
    }
}
