/*
 * Holds a date range whose two ends can each be switched off, and derives from it a description,
 * validity flags and a day count for binding. Change notification is written by hand: each setter
 * returns early when the value is unchanged, then raises PropertyChanged for every derived
 * property that reads it, and last of all for itself. An unset date (DateTime.MinValue) counts as
 * not informed rather than invalid. A date is valid only if it lies strictly inside SqlDateTime's
 * range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DataTransfer.DTO {
    public class BasicPeriodoDTO : INotifyPropertyChanged {
        private DateTime dataInicial;
        private DateTime dataFinal;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime DataInicial {
            get => dataInicial;
            set {
                // DateTime.Equals compares ticks only, so a value with equal ticks but a different
                // Kind returns here and the stored Kind is kept.
                if (DateTime.Equals(dataInicial, value)) return;
                // SpecifyKind relabels the value as UTC without shifting its ticks, so 10:00 local
                // time is stored as 10:00 UTC.
                dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged(nameof(Descricao));
                OnPropertyChanged(nameof(IsDataInicialInformada));
                OnPropertyChanged(nameof(IsDataInicialValida));
                OnPropertyChanged(nameof(IsDataInicialPosteriorADataFinal));
                OnPropertyChanged(nameof(NumeroDeDias));
                OnPropertyChanged(nameof(DataInicial));
            }
        }
        public DateTime DataFinal {
            get => dataFinal;
            set {
                if (DateTime.Equals(dataFinal, value)) return;
                dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged(nameof(Descricao));
                OnPropertyChanged(nameof(IsDataFinalInformada));
                OnPropertyChanged(nameof(IsDataFinalValida));
                OnPropertyChanged(nameof(IsDataInicialPosteriorADataFinal));
                OnPropertyChanged(nameof(NumeroDeDias));
                OnPropertyChanged(nameof(DataFinal));
            }
        }

        private bool considerarDataInicial;
        public bool ConsiderarDataInicial {
            get => considerarDataInicial;
            set {
                if (considerarDataInicial == value) return;
                considerarDataInicial = value;
                OnPropertyChanged(nameof(Descricao));
                OnPropertyChanged(nameof(ConsiderarDataInicial));
            }
        }

        private bool considerarDataFinal;
        public bool ConsiderarDataFinal {
            get => considerarDataFinal;
            set {
                if (considerarDataFinal == value) return;
                considerarDataFinal = value;
                OnPropertyChanged(nameof(Descricao));
                OnPropertyChanged(nameof(ConsiderarDataFinal));
            }
        }

        /// <summary>
        /// Picks the text from the two flags alone, not from whether the dates are set. For
        /// example, with only ConsiderarDataFinal on, the text is "Até" followed by the final date.
        /// </summary>
        public string Descricao {
            get {
                if (!ConsiderarDataInicial && !ConsiderarDataFinal) return "Período não definido";
                else if (!ConsiderarDataInicial) return String.Format("Até {0:dd/MM/yyyy}", dataFinal);
                else if (!ConsiderarDataFinal) return String.Format("A partir de {0:dd/MM/yyyy}", dataInicial);
                else return String.Format("De {0:dd/MM/yyyy} a {1:dd/MM/yyyy}", dataInicial, dataFinal);
            }
        }

        public bool IsDataInicialInformada { get => DataInicial > DateTime.MinValue; }
        public bool IsDataFinalInformada { get => DataFinal > DateTime.MinValue; }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a date that is not informed counts as valid, while
        /// an informed date must lie strictly between SqlDateTime.MinValue and
        /// SqlDateTime.MaxValue.
        /// </summary>
        public bool IsDataInicialValida { get => !IsDataInicialInformada || DataInicial > (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue && DataInicial < (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue; }
        public bool IsDataFinalValida   { get => !IsDataFinalInformada   || DataFinal   > (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue && DataFinal   < (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue; }

        public bool IsDataInicialPosteriorADataFinal {
            get {
                if (!IsDataInicialInformada || !IsDataFinalInformada) return false;
                else if (!IsDataInicialValida || !IsDataFinalValida) return false;
                else return DataInicial > DataFinal;
            } 
        }

        /// <summary>
        /// Returns 0 when either end is missing or out of range, so a result of 0 alone does not
        /// show whether the range was empty or unusable.
        /// </summary>
        public int NumeroDeDias {
            get {
                if (!IsDataInicialInformada || !IsDataFinalInformada) return 0;
                else if (!IsDataInicialValida || !IsDataFinalValida) return 0;
                else return Infra.TypeExtension.MyDate.DiferencaEmDias(DataInicial, DataFinal);
            }
        }
        /// <summary>
        /// Starts with both ends considered and both dates at DateTime.MinValue, so Descricao
        /// formats those minimum dates until real dates are set.
        /// </summary>
        public BasicPeriodoDTO() {
            ConsiderarDataInicial = true;
            ConsiderarDataFinal = true;
        }

        /// <summary>
        /// Writes the fields directly rather than through the setters, so the given Kind is kept
        /// instead of being relabeled UTC.
        /// </summary>
        public BasicPeriodoDTO(DateTime dataInicial, DateTime dataFinal) {
            this.dataInicial = dataInicial;
            this.dataFinal = dataFinal;
            ConsiderarDataInicial = true;
            ConsiderarDataFinal = true;
        }

        /// <summary>
        /// Fills a default instance through Copy, so the copy's dates pass through the setters and
        /// come out marked UTC.
        /// </summary>
        public BasicPeriodoDTO Clone() {
            BasicPeriodoDTO copia = new BasicPeriodoDTO();
            Copy(this, copia);
            return copia;
        }

        /// <summary>
        /// Assigns through the public setters, so destino raises PropertyChanged for each value
        /// that differs from its current one.
        /// </summary>
        public static void Copy(BasicPeriodoDTO origem, BasicPeriodoDTO destino) {
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            destino.ConsiderarDataInicial = origem.ConsiderarDataInicial;
            destino.ConsiderarDataFinal = origem.ConsiderarDataFinal;
        }

        /// <summary>
        /// Inclusive at both ends and compares the raw fields, ignoring the two Considerar flags
        /// and the Kind. With a final date at midnight, a later time on that same day falls
        /// outside.
        /// </summary>
        public bool Contains(DateTime date) {
            return dataInicial <= date && dataFinal >= date;
        }

        protected void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
