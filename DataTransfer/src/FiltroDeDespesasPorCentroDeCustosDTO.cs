/*
 * Holds expense-by-cost-center filter criteria: a final date, company and cost-center id lists and
 * an IncluirRateios flag. Each setter returns early when the new value equals the stored one;
 * otherwise it stores the value and calls NotifyPropertyChanged with the matching PropertyNames
 * entry, so re-assigning a value makes no call.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class FiltroDeDespesasPorCentroDeCustosDTO : DTOBase
    {
        DateTime dataFinal;
        public DateTime DataFinal
        {
            get { return this.dataFinal; }
            set
            {
                // DateTime equality compares ticks only, so a value with the same ticks but a
                // different Kind returns here and the old Kind is kept.
                if (this.dataFinal == value)
                    return;
                // SpecifyKind relabels without converting, so 10:00 Local is stored as 10:00 Utc
                // with the same ticks.
                this.dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                this.NotifyPropertyChanged(PropertyNames.DataFinal);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        List<int> idsEmpresas;
        public List<int> IdsEmpresas
        {
            get { return this.idsEmpresas; }
            set
            {
                // Lists compare by reference, so adding ids to the stored list in place notifies
                // nothing; only assigning a different list object does.
                if (this.idsEmpresas == value)
                    return;
                this.idsEmpresas = value;
                this.NotifyPropertyChanged(PropertyNames.IdsEmpresas);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        List<int> idsCentrosDeCustos;
        public List<int> IdsCentrosDeCustos
        {
            get { return this.idsCentrosDeCustos; }
            set
            {
                if (this.idsCentrosDeCustos == value)
                    return;
                this.idsCentrosDeCustos = value;
                this.NotifyPropertyChanged(PropertyNames.IdsCentrosDeCustos);
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        bool incluirRateios;
        public bool IncluirRateios
        {
            get { return this.incluirRateios; }
            set
            {
                if (this.incluirRateios == value)
                    return;
                this.incluirRateios = value;
                this.NotifyPropertyChanged(PropertyNames.IncluirRateios);
            }
        }
    }
}
