/*
 * Groups the values of one reference rate for a year. Each ValorDTO gives a reference date and a
 * value, and Ano is kept as a string.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ValoresDeTaxaReferencialDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class ValorDTO
        {
            public DateTime DataDeReferencia { get; set; }
            /// <summary>
            /// Repeats the outer IdTaxa on each value.
            /// </summary>
            public int IdTaxa { get; set; }
            public decimal Valor { get; set; }
            public int Id { get; set; }
        }

        public string Ano { get; set; }
        public int IdTaxa { get; set; }
        public List<ValorDTO> Valores { get; set; } = new List<ValorDTO>();
    }
}
