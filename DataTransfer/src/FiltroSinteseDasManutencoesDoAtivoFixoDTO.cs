/*
 * Fixed-asset maintenance summary filter: agricultural years, categories and a period, each beside
 * an IsFiltrar flag; the lists and the period start null, the flags false.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroSinteseDasManutencoesDoAtivoFixoDTO
    {
        public bool IsFiltrarAnosAgricolas { get; set; }
        public List<int> IdsAnosAgricolas { get; set; }
        public bool IsFiltrarCategorias { get; set; }
        public List<int> IdsCategorias { get; set; }
        public bool IsFiltrarPeriodo { get; set; }
        public BasicPeriodoDTO Periodo { get; set; }
    }
}
