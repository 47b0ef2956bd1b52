/*
 * Carries the data for cancelling a service order: an order id, a byte-array timestamp, a date and
 * a reason text. Each setter compares the incoming value with the stored one and returns early
 * when they match. Otherwise it stores the value and raises a change notification through the base
 * class's RaisePropertyChanged, so listeners hear only real changes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class CancelamentoDeOrdemDeServicoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;
        private DateTime _Data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Motivo;

        #region Propriedades publicas

        public int IdOrdem
        {
            get { return _IdOrdem; }
            set
            {
                if (_IdOrdem == value)
                    return;

                _IdOrdem = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IdOrdem)));
            }
        }

        public byte[] TimeStamp
        {
            get { return _TimeStamp; }
            set
            {
                // Object.Equals on arrays compares references, so a new array holding the same
                // bytes still counts as a change and raises the event.
                if (Object.Equals(_TimeStamp, value))
                    return;

                _TimeStamp = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(TimeStamp)));
            }
        }

        public DateTime Data
        {
            get { return _Data; }
            set
            {
                // The check runs on the raw value before it is marked UTC, and DateTime equality
                // compares ticks only, so the same clock time with a different Kind returns early
                // and keeps the stored Kind.
                if (DateTime.Equals(_Data, value))
                    return;

                // SpecifyKind relabels without converting: 10:00 Local is stored as 10:00 UTC.
                _Data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Data)));
            }
        }

        public string Motivo
        {
            get { return _Motivo; }
            set
            {
                if (String.Equals(_Motivo, value, StringComparison.Ordinal))
                    return;

                _Motivo = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(Motivo)));
            }
        }

        #endregion

        #region Construtores

        public CancelamentoDeOrdemDeServicoDTO ()
        {
        }

        /// <summary>
        /// Motivo stays null here. Passing DateTime.MinValue leaves Data with Unspecified kind,
        /// because it equals the field's default and the setter returns early.
        /// </summary>
        public CancelamentoDeOrdemDeServicoDTO (int idOrdem, byte[] timeStamp, DateTime data)
        {
            IdOrdem = idOrdem;
            TimeStamp = timeStamp;
            Data = data;
        }

        #endregion
    }
}
