using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The IRPF income statement: each DRE group's result (credits less debits) and the total.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DemonstrativoDeResultadoIRPFDTO
    {
        public string Periodo { get; set; }
        public string NomesDasEmpresas { get; set; }
        public List<Linha> Linhas { get; set; }
        public decimal Resultado { get; set; }

        public class Linha
        {
            public string GrupoDoDRE { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
