using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The IRPF ledger book: one ledger per account, with the opening and closing terms when the
    /// filter asks for them.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class LivroRazaoIRPFDTO
    {
        public string Periodo { get; set; }
        public string NomesDasEmpresas { get; set; }
        public bool IncluirTermosDeAberturaEEncerramento { get; set; }
        public List<RazaoIRPFDTO> Razoes { get; set; }
    }
}
