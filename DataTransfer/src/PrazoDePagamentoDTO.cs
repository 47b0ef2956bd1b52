/*
 * A payment term: a number of days, held as a double, and the percentage due at it.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PrazoDePagamentoDTO
    {
        public double Dias { get; set; }
        public decimal Percentagem { get; set; }
    }
}
