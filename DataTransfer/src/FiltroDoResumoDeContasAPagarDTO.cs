/*
 * Payables summary filter: a reference date and a company id list that starts empty, not null.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoResumoDeContasAPagarDTO
    {
        public List<int> IdsEmpresas { get; set; } = new List<int>();
        public DateTime DataDeReferencia { get; set; }
    }
}
