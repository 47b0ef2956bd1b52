/*
 * A tree of agricultural years, each with its crops and a load count per crop; the lists start out
 * null.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeCargasDTO
    {
        /// <summary> Crop year that has grain loads, with the crops loaded in it. </summary>
        [AddINotifyPropertyChangedInterface]
        public class AnoAgricola
        {
            public int IdAnoAgricola { get; set; }
            public string Nome { get; set; }
            public List<Cultura> Culturas { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Cultura
        {
            public int IdCultura { get; set; }
            public string Nome { get; set; }
            /// <summary>
            /// Only a count is carried here, not the loads themselves.
            /// </summary>
            public int NumeroDeCargas { get; set; }
        }

        public List<AnoAgricola> AnosAgricolas { get; set; }
    }
}
