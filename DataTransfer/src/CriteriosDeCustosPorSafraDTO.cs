using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// How the costs by season are shown; the values are the constants of CustosPorSafraDTO.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class CriteriosDeCustosPorSafraDTO
    {
        public string Ordem { get; set; }
        public string Producao { get; set; }
        public string CriterioDeApuracao { get; set; }
    }
}
