/*
 * Carries a cheque's id, timestamp bytes, number, date, situation, notes and sequence registration
 * date for transfer. Each setter returns early when the incoming value equals the stored one, so
 * SendPropertyChanged fires only on a real change. The Data setter also forces the stored value's
 * Kind to Utc, while DataDeRegistroDaSequencia keeps the Kind it was given.
 */
#pragma warning disable 1591

namespace DataTransfer.DTO
{
    using System;
    using System.Diagnostics;

    public class AlteracaoDeSituacaoDeChequeDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCheque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoCheque;

        private System.DateTime _data;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeRegistroDaSequencia;

        public int IdCheque
        {
            get { return _idCheque; }
            set
            {
                if (_idCheque == value) return;
                _idCheque = value;
                SendPropertyChanged(PropertyNames.IdCheque);
            }
        }

        public byte[] TimeStamp
        {
            get { return _timeStamp; }
            set
            {
                // Arrays compare by reference here, so a new array holding the same bytes still
                // counts as a change and raises the notification.
                if (object.Equals(_timeStamp, value)) return;
                _timeStamp = value;
                SendPropertyChanged(PropertyNames.TimeStamp);
            }
        }

        public int NumeroDoCheque
        {
            get { return _numeroDoCheque; }
            set
            {
                if (_numeroDoCheque == value) return;
                _numeroDoCheque = value;
                SendPropertyChanged(PropertyNames.NumeroDoCheque);
            }
        }

        public System.DateTime Data
        {
            get {
                return this._data;
            }
            set
            {
                // DateTime.Equals compares ticks and ignores Kind, so a Local value with the same
                // clock time as the stored one returns here. A different value is relabeled, not
                // converted: 10:00 Local is stored as 10:00 Utc.
                if ((_data.Equals(value))) return;
                this._data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                SendPropertyChanged(PropertyNames.Data);
            }
        }

        public string Situacao
        {
            get { return _situacao; }
            set
            {
                // String equality here is by content, and null equals null, so reassigning the
                // same text or null again sends nothing.
                if (object.Equals(_situacao, value)) return;
                _situacao = value;
                SendPropertyChanged(PropertyNames.Situacao);
            }
        }

        public string Observacoes
        {
            get { return _observacoes; }
            set
            {
                if (object.Equals(_observacoes, value)) return;
                _observacoes = value;
                SendPropertyChanged(PropertyNames.Observacoes);
            }
        }

        public System.DateTime DataDeRegistroDaSequencia
        {
            get { return _dataDeRegistroDaSequencia; }
            set
            {
                if ((_dataDeRegistroDaSequencia.Equals(value))) return;
                // Unlike Data, this value is stored with whatever Kind the caller supplied.
                _dataDeRegistroDaSequencia = value;
                SendPropertyChanged(PropertyNames.DataDeRegistroDaSequencia);
            }
        }
    }
}
