using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The period and the livestock places (all when none is given) of the performance by place.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDesempenhoPorLocalDTO
    {
        public BasicPeriodoDTO Periodo { get; set; }
        public List<int> IdsLocais { get; set; }
    }
}
