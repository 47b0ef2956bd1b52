using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The crop, the agricultural years and the companies whose fields the costs by season cover.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeCustosPorSafraDTO
    {
        public int IdCultura { get; set; }
        public List<int> IdsAnosAgricolas { get; set; }
        public List<int> IdsEmpresas { get; set; }
    }
}
