/*
 * Holds the buy and sell values of one currency on one date, with a TimeStamp byte array kept
 * alongside.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ValorDeMoedaDTO
    {
        public DateTime Data { get; set; }
        public int Id { get; set; }
        public int IdMoeda { get; set; }
        public byte[] TimeStamp { get; set; }
        public decimal ValorCompra { get; set; }
        public decimal ValorVenda { get; set; }
    }
}
