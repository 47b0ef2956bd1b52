/*
 * Cash-basis ledger filter for one accounting account and date range; unlike
 * FiltroDoRazaoContabilDTO, its three id lists have no initializer and start null.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoRazaoRegimeDeCaixaDTO
    {
        public int IdContaContabil { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsUnidadesDeNegocios { get; set; }
        public List<int> IdsCentrosDeCustos { get; set; }
    }
}
