using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The input application sheets of one agricultural year and farm, counted.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class GrupoDeFichasDeAplicacaoDeInsumosDTO
    {
        public int IdAnoAgricola { get; set; }
        public string NomeDoAnoAgricola { get; set; }
        public int IdFazenda { get; set; }
        public string NomeDaFazenda { get; set; }
        public int NumeroDeFichas { get; set; }
    }
}
