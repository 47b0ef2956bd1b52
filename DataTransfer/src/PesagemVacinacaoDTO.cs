/*
 * Records a weighing or vaccination session at one livestock place on one date: an item per animal
 * with its weight, codes, optional destination and sub-quantities, plus the stock supplies used
 * and an optional storage place.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PesagemVacinacaoDTO
    {
        /// <summary>
        /// Holds only a quantity; which item it belongs to is known only from the SubItens list
        /// that holds it.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class SubItem
        {
            public decimal Quantidade { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public string CodigoAnimal { get; set; }
            public string CodigoAntigo { get; set; }
            public int Id { get; set; }
            public int IdAnimal { get; set; }
            public int? IdLocalDeDestino { get; set; }
            public string NomeDoTouro { get; set; }
            public decimal Peso { get; set; }
            public List<SubItem> SubItens { get; set; } = new List<SubItem>();
        }

        [AddINotifyPropertyChangedInterface]
        public class Insumo
        {
            public int Id { get; set; }
            public int IdItemDeEstoque { get; set; }
        }

        public DateTime DataRealizacao { get; set; }
        public int Id { get; set; }
        public int? IdLocalDeArmazenagem { get; set; }
        public int IdLocalDePecuaria { get; set; }
        public List<Insumo> Insumos { get; set; } = new List<Insumo>();
        public List<Item> Itens { get; set; } = new List<Item>();
        /// <summary>
        /// Raw bytes that nothing in this type reads or builds.
        /// </summary>
        public byte[] TimeStamp { get; set; }
    }
}
