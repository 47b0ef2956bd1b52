using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The IRPF journal: the period's entries in date order with their postings.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class LivroDiarioIRPFDTO
    {
        public string Periodo { get; set; }
        public string NomesDasEmpresas { get; set; }
        public List<LancamentoIRPFDTO> Lancamentos { get; set; }
    }
}
