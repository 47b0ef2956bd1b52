/*
 * Usage indication for one crop id: an optional Carencia, application interval, largest dose and
 * application count, and a biological target name.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class IndicacaoDeUsoDTO
    {
        public int? Carencia { get; set; }
        public int IdCultura { get; set; }
        public int? IntervaloEntreAplicacoes { get; set; }
        public decimal? MaiorDose { get; set; }
        public int? MaximoDeAplicacoes { get; set; }
        public string NomeDoAlvoBiologico { get; set; }
    }
}
