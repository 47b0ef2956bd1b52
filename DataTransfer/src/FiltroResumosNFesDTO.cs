/*
 * Holds a filter made of a company id and a receiving period, and raises PropertyChanged only when
 * a property actually changes value. Copia writes both values into an existing instance through
 * its public setters, so the destination's own listeners are notified. Clona builds a new instance
 * and fills it through Copia. The period is passed through its Clone method rather than assigned
 * directly.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class FiltroResumosNFesDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BasicPeriodoDTO periodoDeRecebimento;

        public int IdEmpresa
        {
            get
            {
                return this.idEmpresa;
            }
            set
            {
                // Skipping equal values keeps repeated assignments from firing redundant change
                // events.
                if (this.idEmpresa == value)
                    return;
                this.idEmpresa = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdEmpresa)));
            }
        }

        public BasicPeriodoDTO PeriodoDeRecebimento
        {
            get
            {
                return this.periodoDeRecebimento;
            }
            set
            {
                // object.Equals is null-safe and defers to the period type's Equals, so an equal
                // but distinct period raises no event.
                if (object.Equals(this.periodoDeRecebimento, value))
                    return;
                this.periodoDeRecebimento = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PeriodoDeRecebimento)));
            }
        }

        /// <summary>
        /// The source must have a non-null period, since Clone is called on it. Assigning through
        /// the properties rather than the fields triggers change notifications on the destination.
        /// </summary>
        public static void Copia(
          FiltroResumosNFesDTO origem,
          FiltroResumosNFesDTO destino)
        {
            destino.IdEmpresa = origem.IdEmpresa;
            destino.PeriodoDeRecebimento = origem.PeriodoDeRecebimento.Clone();
        }

        public FiltroResumosNFesDTO Clona()
        {
            FiltroResumosNFesDTO destino = new FiltroResumosNFesDTO();
            FiltroResumosNFesDTO.Copia(this, destino);
            return destino;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Reading the event into a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler changedEventHandler = this.PropertyChanged;
            if (changedEventHandler == null)
                return;
            changedEventHandler(this, eventArgs);
        }
    }
}
