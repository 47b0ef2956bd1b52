using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class CustosPorSafraRequestDTO
    {
        public string Criterios { get; set; }
        public string Filtro { get; set; }
    }
}
