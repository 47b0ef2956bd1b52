using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The period and companies (all when none) of the IRPF journal.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoLivroDiarioIRPFDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
    }
}
