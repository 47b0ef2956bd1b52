/*
 * Describes an animal transfer from an origin location to a destination location. It carries an
 * optional GTA company id, GTA and document numbers, and a unit price with its unit. Each Item
 * stands for one animal and carries its movement id, age, weight and value.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class TransferenciaDeAnimaisDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdAnimal { get; set; }
            public int IdMovimento { get; set; }
            public int Idade { get; set; }
            public decimal Peso { get; set; }
            public decimal Valor { get; set; }
        }

        public DateTime Data { get; set; }
        public int Id { get; set; }
        public int? IdEmpresaGTA { get; set; }
        public int IdLocalDeDestino { get; set; }
        public int IdLocalDeOrigem { get; set; }
        /// <summary>
        /// Starts as an empty list, so items can be added without creating the list first.
        /// </summary>
        public List<Item> Itens { get; set; } = new List<Item>();
        public string NumeroDaGTA { get; set; }
        public string NumeroDocumento { get; set; }
        public decimal PrecoUnitario { get; set; }
        public string UnidadeDoPreco { get; set; }
    }
}
