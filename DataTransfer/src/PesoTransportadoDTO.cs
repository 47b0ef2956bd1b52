/*
 * Holds a sync-type code plus origin and destination weights, each a Peso of whole-number gross,
 * tare and net values. Setters skip assignment and notification when the incoming value equals the
 * current one. Peso does not override Equals, so the weight properties compare by reference, and
 * editing fields of a Peso already assigned raises no notification on the parent.
 */
using System.Diagnostics;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Pairs the weight at origin with the weight at destination. Change notification goes through
    /// OnPropertyChanged inherited from DTOBase.
    /// </summary>
    public class PesoTransportadoDTO: DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int tipoDeSincronizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataTransfer.DTO.PesoTransportadoDTO.Peso pesoOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataTransfer.DTO.PesoTransportadoDTO.Peso pesoDestino;
        public int TipoDeSincronizacao
        {
            get => tipoDeSincronizacao;
            set
            {
                // Integer comparison, so only a different code raises the event.
                if (tipoDeSincronizacao == value) return;
                tipoDeSincronizacao = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeSincronizacao);
            }
        }

        public DataTransfer.DTO.PesoTransportadoDTO.Peso PesoOrigem
        {
            get => pesoOrigem;
            set
            {
                // Reference comparison: assigning a new Peso with identical numbers still counts
                // as a change.
                if (object.Equals(pesoOrigem, value)) return;
                pesoOrigem = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.PesoOrigem);
            }
        }

        public DataTransfer.DTO.PesoTransportadoDTO.Peso PesoDestino
        {
            get => pesoDestino;
            set
            {
                if (object.Equals(pesoDestino, value)) return;
                pesoDestino = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.PesoDestino);
            }
        }

        /// <summary>
        /// PesoLiquido is stored, not computed, so nothing here keeps it equal to PesoBruto minus
        /// Tara. For example, 1000 gross and 200 tare with 750 net is accepted as is.
        /// </summary>
        public class Peso
        {
            public int PesoBruto { get; set; }
            public int Tara { get; set; }
            public int PesoLiquido { get; set; }
        }
    }
}
