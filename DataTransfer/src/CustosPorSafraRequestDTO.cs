/*
 * Pairs the display criteria for costs by season with their filter in one request; both are null
 * until set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class CustosPorSafraRequestDTO
    {
        public CriteriosDeCustosPorSafraDTO Criterios { get; set; }
        public FiltroDeCustosPorSafraDTO Filtro { get; set; }
    }
}
