using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// One capitalisation of a crop's costs, with the date and value of its accounting entries.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class AtivacaoDeCustosDTO
    {
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public int IdAnoAgricola { get; set; }
        public string AnoFormatado { get; set; }
        public int IdCultura { get; set; }
        public string NomeDaCultura { get; set; }
        public DateTime? DataDeReferencia { get; set; }
        public decimal Valor { get; set; }
    }
}
