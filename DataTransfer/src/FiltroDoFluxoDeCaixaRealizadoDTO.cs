/*
 * Filter for realized cash flow: a period, an Intervalo string taken as given, and company and
 * checking-account id lists.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoFluxoDeCaixaRealizadoDTO
    {
        public BasicPeriodoDTO Periodo { get; set; }
        public string Intervalo { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsContasCorrentes { get; set; }
    }
}
