/*
 * Lists packing production orders in summary form: date, client id and name, and packing house.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class OrdensDeProducaoPackingDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class OrdemDTO
        {
            public DateTime Data { get; set; }
            public int Id { get; set; }
            public int IdCliente { get; set; }
            public int IdPackingHouse { get; set; }
            public string NomeDoCliente { get; set; }
        }

        /// <summary>
        /// Starts empty, so an empty result needs no null check.
        /// </summary>
        public List<OrdemDTO> Ordens { get; set; } = new List<OrdemDTO>();
    }
}
