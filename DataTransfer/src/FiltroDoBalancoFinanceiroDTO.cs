/*
 * Filter pairing a BasicPeriodoDTO period with a company id list; both start null, and the setters
 * raise change notifications.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoBalancoFinanceiroDTO
    {
        public BasicPeriodoDTO Periodo { get; set; }
        public List<int> IdsEmpresas { get; set; }
    }
}
