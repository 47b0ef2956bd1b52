/*
 * Filter for the contract result statement: a date range plus company and contract id lists, both
 * null until assigned.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoDemonstrativoDeResultadoDeContratosDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsContratos { get; set; }
    }
}
