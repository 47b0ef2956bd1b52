/*
 * Carries factory feed costs as one value for each combination of year, month and farm id; the
 * list starts empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class CustosFabrisRacoesDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class CustoDTO
        {
            public int Ano { get; set; }
            public int IdGranja { get; set; }
            /// <summary>
            /// This is a plain int with no range check, so any month number that is set is kept as
            /// is.
            /// </summary>
            public int Mes { get; set; }
            public decimal Valor { get; set; }
        }

        public List<CustoDTO> Custos { get; set; } = new List<CustoDTO>();
    }
}
