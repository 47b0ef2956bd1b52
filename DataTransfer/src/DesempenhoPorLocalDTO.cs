using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The performance of each livestock place in a period: animals at the start, in, out and
    /// at the end, the weights and values that came in and went out, and the feed consumed.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DesempenhoPorLocalDTO
    {
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdLocal { get; set; }
            public string NomeDoLocal { get; set; }
            public int NumeroDeAnimaisInicial { get; set; }
            public int NumeroDeAnimaisEntrada { get; set; }
            public int NumeroDeAnimaisSaida { get; set; }
            public int NumeroDeAnimaisFinal { get; set; }
            public decimal PesoEntrada { get; set; }
            public decimal PesoSaida { get; set; }
            public decimal ValorEntrada { get; set; }
            public decimal ValorSaida { get; set; }
            public int ConsumoDeRacao { get; set; }
        }
    }
}
