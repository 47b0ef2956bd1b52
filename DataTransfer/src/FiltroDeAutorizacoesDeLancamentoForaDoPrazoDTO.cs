/*
 * Optional user id list with its on/off flag, and a flag to include entries that are no longer in
 * force.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeAutorizacoesDeLancamentoForaDoPrazoDTO
    {
        public bool IsFiltrarUsuarios { get; set; }
        public List<int> IdsUsuarios { get; set; }
        public bool IsIncluirNaoVigentes { get; set; }
    }
}
