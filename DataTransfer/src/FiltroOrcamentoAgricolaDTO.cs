using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Chooses the agricultural budget version (agricultural year and season) and, for the
    /// variable costs, the accounting account.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroOrcamentoAgricolaDTO
    {
        public int IdAnoAgricola { get; set; }
        public int Safra { get; set; }
        public int IdContaContabil { get; set; }
    }
}
