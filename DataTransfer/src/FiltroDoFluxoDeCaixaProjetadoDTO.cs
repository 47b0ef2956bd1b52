using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The projected cash flow takes the same choices as the cash flow, and is saved as the same
    /// kind of filter.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoFluxoDeCaixaProjetadoDTO : FiltroFluxoDeCaixaDTO
    {
    }
}
