/*
 * Filter holding one agricultural year id, one crop id and a company id list that stays null until
 * assigned.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeResultadoPorTalhaoDTO
    {
        public int IdAnoAgricola { get; set; }
        public int IdCultura { get; set; }
        public List<int> IdsEmpresas { get; set; }
    }
}
