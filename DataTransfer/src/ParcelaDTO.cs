/*
 * Holds one instalment: its number, a due date exposed both as a DateTime and as "dd/MM/yyyy"
 * text, and three decimal amounts, with change notification on each setter. The text property
 * reads from and writes through the date property, so the two stay consistent. Copia and Clona
 * move every value into another instance through its setters.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class ParcelaDTO : INotifyPropertyChanged
    {
        #region campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroParcela;

        private DateTime dataVencimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorPrincipal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDosJurosProvisionados;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;
        #endregion

        #region getters e setters

        public int NumeroParcela
        {
            get { return numeroParcela; }

            set
            {
                if (numeroParcela == value) return;
                numeroParcela = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.NumeroParcela);
            }
        }

        public DateTime DataVencimento
        {
            get { return dataVencimento; }

            set
            {
                // DateTime.Equals compares ticks only, so a value with the same ticks but another
                // Kind returns here and the stored Kind stays Utc.
                if (DateTime.Equals(dataVencimento, value)) return;
                // SpecifyKind relabels without shifting ticks: a local 10:00 is stored as 10:00
                // Utc.
                dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                // Vencimento is computed from this field, so its listeners are told as well.
                OnPropertyChanged(PropertyChangedEventArgsCache.Vencimento);
                OnPropertyChanged(PropertyChangedEventArgsCache.DataVencimento);
            }
        }

        public string Vencimento
        {
            // Time of day is dropped, and "/" becomes the current culture's date separator, so the
            // text depends on the thread culture.
            get { return DataVencimento.ToString("dd/MM/yyyy"); }

            set
            {
                if (String.Equals(Vencimento, value, StringComparison.Ordinal)) return;
                // Going through DataVencimento rather than the field keeps the Utc marking and
                // both notifications of the date setter.
                DataVencimento = value.FormatAndParse();
                OnPropertyChanged(PropertyChangedEventArgsCache.Vencimento);
            }
        }

        public decimal ValorPrincipal
        {
            get { return valorPrincipal; }

            set
            {
                if (decimal.Equals(valorPrincipal, value)) return;
                valorPrincipal = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ValorPrincipal);
            }
        }

        public decimal ValorDosJurosProvisionados
        {
            get { return valorDosJurosProvisionados; }

            set
            {
                if (decimal.Equals(valorDosJurosProvisionados, value)) return;
                valorDosJurosProvisionados = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ValorDosJurosProvisionados);
            }
        }

        public decimal Valor
        {
            get { return valor; }

            set
            {
                if (decimal.Equals(valor, value)) return;
                valor = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
            }
        }
        #endregion

        public static void Copia(ParcelaDTO origem, ParcelaDTO destino)
        {
            // Each assignment runs destino's setters, so destino raises an event for every value
            // that differs; a null origem or destino throws NullReferenceException.
            destino.DataVencimento = origem.DataVencimento;
            destino.NumeroParcela = origem.NumeroParcela;
            destino.Valor = origem.Valor;
            destino.ValorDosJurosProvisionados = origem.ValorDosJurosProvisionados;
            destino.ValorPrincipal = origem.ValorPrincipal;
            // DataVencimento was copied first, so this text already equals destino's own and the
            // assignment returns at its equality check.
            destino.Vencimento = origem.Vencimento;
        }

        public ParcelaDTO Clona()
        {
            // The clone starts with no subscribers, so listeners of this instance are not carried
            // over and the copy's events reach no one.
            var clone = new ParcelaDTO();
            Copia(this, clone);

            return clone;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }
    }
}
