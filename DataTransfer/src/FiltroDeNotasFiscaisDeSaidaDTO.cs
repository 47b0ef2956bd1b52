/*
 * Outgoing invoice filter whose three id lists and PeriodoDTO are created up front, so a new
 * instance never holds null there. Each Is flag sits beside its matching list.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeNotasFiscaisDeSaidaDTO
    {
        public List<int> IdsClientes { get; set; } = new List<int>();
        public List<int> IdsEmpresas { get; set; } = new List<int>();
        public List<int> IdsInscricoesEstaduais { get; set; } = new List<int>();
        public bool IsFiltrarClientes { get; set; }
        public bool IsFiltrarEmpresas { get; set; }
        public bool IsFiltrarInscricoesEstaduais { get; set; }
        public PeriodoDTO Periodo { get; set; } = new PeriodoDTO();
    }
}
