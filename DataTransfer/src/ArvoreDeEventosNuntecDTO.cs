using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The days that have Nuntec events, grouped by year and month.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeEventosNuntecDTO
    {
        public List<AnoDTO> Anos { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class AnoDTO
        {
            public int Ano { get; set; }
            public List<MesDTO> Meses { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class MesDTO
        {
            public int Mes { get; set; }
            public List<int> Dias { get; set; }
        }
    }
}
