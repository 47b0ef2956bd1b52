using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Choice of the farming costs report: the crop's fields of the year in the companies, and how
    /// the costs are shown (the values are the constants of CustosAgricolasDTO).
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeCustosAgricolasDTO
    {
        public int IdAnoAgricola { get; set; }
        public int IdCultura { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public string Ordem { get; set; }
        public string Producao { get; set; }
        public string CriterioDeApuracao { get; set; }
        public string Hierarquia { get; set; }
    }
}
