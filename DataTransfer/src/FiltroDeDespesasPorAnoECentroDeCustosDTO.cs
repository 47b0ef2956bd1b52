/*
 * Three id lists select agricultural years, companies and cost centres. Each starts null, and
 * there are no on/off flags.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeDespesasPorAnoECentroDeCustosDTO
    {
        public List<int> IdsAnosAgricolas { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsCentrosDeCustos { get; set; }
    }
}
