/*
 * Holds one weighing check tied to a batch and a user. Each property setter compares, assigns,
 * then raises PropertyChanged with an args object from PropertyChangedEventArgsCache, so listeners
 * always read the new value and no event fires for an unchanged value.
 */
using Infra.TypeExtension;
using System;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class ConferenciaDePesagemDeIngredientesParaRacaoDTO : INotifyPropertyChanged
    {
        private DateTime dataEHora;
        private int id;
        private byte[] timeStamp;
        private int idBatelada;
        private int idUsuario;
        private decimal conferenciaMedicamentosKg;
        private decimal conferenciaMicroKg;
        /// <summary>
        /// The attribute applies to the event's backing delegate field, so binary serialization of
        /// the object leaves its subscribers out.
        /// </summary>
        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;
        public int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }
        public byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // Arrays do not override Equals, so this is a reference check: a different array
                // with identical bytes is still stored and announced.
                if (Equals(timeStamp, value))
                    return;

                timeStamp = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
            }
        }
        public int IdBatelada
        {
            get => idBatelada;
            set
            {
                if (idBatelada == value)
                    return;

                idBatelada = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IdBatelada);
            }
        }
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value)
                    return;

                idUsuario = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IdUsuario);
            }
        }
        public DateTime DataEHora
        {
            get => dataEHora;
            set
            {
                // DateTime.Equals compares ticks and ignores Kind. The test runs on the
                // unconverted input while the field holds the ToUtc result, so an input that
                // matches the stored value only after conversion still gets past this check.
                if (DateTime.Equals(dataEHora, value))
                    return;

                dataEHora = value.ToUtc();
                OnPropertyChanged(PropertyChangedEventArgsCache.DataEHora);
            }
        }

        public decimal ConferenciaMedicamentosKg
        {
            get => conferenciaMedicamentosKg;
            set
            {
                // Decimal equality ignores scale: with 1.0 stored, setting 1.00 returns here, so
                // the field keeps 1.0 and no event is raised.
                if (Equals(conferenciaMedicamentosKg, value))
                    return;

                conferenciaMedicamentosKg = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ConferenciaMedicamentosKg);
            }
        }
        public decimal ConferenciaMicroKg
        {
            get => conferenciaMicroKg;
            set
            {
                if (Equals(conferenciaMicroKg, value))
                    return;

                conferenciaMicroKg = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ConferenciaMicroKg);
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // With no subscribers the event is null and this does nothing.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
