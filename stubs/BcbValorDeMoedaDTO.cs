// Stand-in for the central bank's quote service (BCBClient): one quote as the client returns it.
using System;

namespace BCBClient
{
    public class ValorDeMoedaDTO
    {
        public DateTime Data { get; set; }

        public decimal ValorCompra { get; set; }

        public decimal ValorVenda { get; set; }
    }
}
