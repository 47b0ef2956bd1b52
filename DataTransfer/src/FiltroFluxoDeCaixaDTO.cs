/*
 * Cash-flow filter with a name, a date range, four Considerar switches, an integer
 * CriterioVencimento and three id lists; FiltroDoFluxoDeCaixaProjetadoDTO inherits all of it
 * without adding members.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroFluxoDeCaixaDTO
    {
        public string Nome { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public bool ConsiderarOrdensDeCompra { get; set; }
        public bool ConsiderarServicosAFaturar { get; set; }
        public bool ConsiderarContasAPagarVencidas { get; set; }
        public bool ConsiderarContasAReceberVencidas { get; set; }
        /// <summary>
        /// A bare int; the values it may take are not enforced here.
        /// </summary>
        public int CriterioVencimento { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsUnidadesDeNegocio { get; set; }
        public List<int> IdsContasCorrentes { get; set; }
    }
}
