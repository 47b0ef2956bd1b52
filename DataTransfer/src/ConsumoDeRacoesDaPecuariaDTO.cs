/*
 * Describes feed consumption at one livestock place on a reference date: a head count for each
 * animal category and, for each stock item and storage site, the consumption per head of each
 * category. The class only stores these figures and derives nothing from them.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ConsumoDeRacoesDaPecuariaDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public decimal ConsumoPorBezerra { get; set; }
            public decimal ConsumoPorBezerro { get; set; }
            public decimal ConsumoPorBoi { get; set; }
            public decimal ConsumoPorNovilha { get; set; }
            public decimal ConsumoPorNovilho { get; set; }
            public decimal ConsumoPorTouro { get; set; }
            public decimal ConsumoPorVaca { get; set; }
            /// <summary>
            /// This is an int while the per-head figures are decimal, so a total built from them
            /// must be rounded or truncated by whoever fills it; the class does not compute it.
            /// </summary>
            public int ConsumoTotal { get; set; }
            public int IdItemDeEstoque { get; set; }
            public int IdLocalDeArmazenagem { get; set; }
        }

        public DateTime DataDeReferencia { get; set; }
        public int Id { get; set; }
        public int IdLocalDePecuaria { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();
        /// <summary>
        /// These head counts pair by category with the ConsumoPor fields of each Item; nothing here
        /// multiplies them.
        /// </summary>
        public int NumeroDeBezerras { get; set; }
        public int NumeroDeBezerros { get; set; }
        public int NumeroDeBois { get; set; }
        public int NumeroDeNovilhas { get; set; }
        public int NumeroDeNovilhos { get; set; }
        public int NumeroDeTouros { get; set; }
        public int NumeroDeVacas { get; set; }
    }
}
