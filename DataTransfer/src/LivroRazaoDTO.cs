using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The ledger book of a period: the ledger of each account, in classification order.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class LivroRazaoDTO
    {
        public string Periodo { get; set; }
        public string NomesDasEmpresas { get; set; }
        public bool IncluirTermosDeAberturaEEncerramento { get; set; }
        public List<RazaoContabilDTO> Razoes { get; set; }
    }
}
