using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The period and companies (all when none) of the IRPF income statement; the year-end closing
    /// entries count only when IsConsiderarEncerramentoExercicio is set.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoDemonstrativoDeResultadoIRPFDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public bool IsConsiderarEncerramentoExercicio { get; set; }
    }
}
