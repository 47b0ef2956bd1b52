/*
 * Holds company and category id lists, each beside its own IsFiltrar flag, plus an
 * IsConsiderarInativos switch; PropertyChanged weaving raises change events from every setter.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDepreciacoesDTO
    {
        public bool IsFiltrarEmpresas { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public bool IsFiltrarCategorias { get; set; }
        public List<int> IdsCategorias { get; set; }
        public bool IsConsiderarInativos { get; set; }
    }
}
