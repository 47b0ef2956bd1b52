/*
 * Holds one distribution of amounts from a source cost center to destination cost centers: a
 * reference date, a year id, total and remaining amounts, capacity, production and unit totals, a
 * method string, the source rows and the destination ids with their percentage map. Its setters
 * use the same compare, store and notify pattern, calling the OnPropertyChanged inherited from
 * DTOBase with cached event args. The Origem rows are plain auto-properties with no notification,
 * so only replacing the whole Origens list is reported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class RateioPorCentroDeCustoDTO : DTOBase
    {
        #region campos

        private DateTime dataReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorTotalARatear;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCentroDeCustoDeOrigem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal saldoARatear;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal capacidadeTotal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal producaoTotal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorUnitario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string metodo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Origem> origens;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> idsCentrosDeCustosDeDestino;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, decimal> percentagens;
        #endregion
        
        #region getters e setters

        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                if (idAnoAgricola == value) return;
                idAnoAgricola = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IdAnoAgricola);
            }
        }

        public DateTime DataReferencia
        {
            get { return dataReferencia; }
            set
            {
                // Ticks-only comparison: a value with the same ticks but another Kind returns here
                // and the stored Kind remains Utc.
                if (DateTime.Equals(dataReferencia, value)) return;
                // The value is relabelled Utc without conversion, so a local midnight is stored as
                // midnight Utc rather than shifted by the offset.
                dataReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged(PropertyChangedEventArgsCache.DataReferencia);
            }
        }

        public decimal ValorTotalARatear
        {
            get { return valorTotalARatear; }
            set
            {
                // Decimal equality ignores scale: assigning 100.00 over 100.0 raises nothing, and
                // the old scale stays.
                if (decimal.Equals(valorTotalARatear, value)) return;
                valorTotalARatear = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalARatear);
            }
        }

        public int IdCentroDeCustoDeOrigem
        {
            get { return idCentroDeCustoDeOrigem; }

            set
            {
                if (idCentroDeCustoDeOrigem == value) return;
                idCentroDeCustoDeOrigem = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IdCentroDeCustoDeOrigem);
            }
        }

        public decimal SaldoARatear
        {
            get { return saldoARatear; }

            set
            {
                // This remaining balance is stored independently of ValorTotalARatear; no setter
                // here recomputes one from the other.
                if (decimal.Equals(saldoARatear, value)) return;
                saldoARatear = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.SaldoARatear);
            }
        }

        public decimal CapacidadeTotal
        {
            get { return capacidadeTotal; }

            set
            {
                if (decimal.Equals(capacidadeTotal, value)) return;
                capacidadeTotal = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.CapacidadeTotal);
            }
        }

        public decimal ProducaoTotal
        {
            get { return producaoTotal; }

            set
            {
                if (decimal.Equals(producaoTotal, value)) return;
                producaoTotal = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ProducaoTotal);
            }
        }

        public decimal ValorUnitario
        {
            get { return valorUnitario; }

            set
            {
                if (decimal.Equals(valorUnitario, value)) return;
                valorUnitario = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ValorUnitario);
            }
        }

        public string Metodo
        {
            get { return metodo; }

            set
            {
                if (String.Equals(metodo, value, StringComparison.Ordinal)) return;
                metodo = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Metodo);
            }
        }

        public List<Origem> Origens
        {
            get { return origens; }

            set
            {
                // Reference check only: a new list with equal rows raises the event, while adding,
                // removing or editing rows in the current list does not.
                if (Equals(origens, value)) return;
                origens = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Origens);
            }
        }

        public List<int> IdsCentrosDeCustosDeDestino
        {
            get { return idsCentrosDeCustosDeDestino; }

            set
            {
                // Same reference check; ids added to or removed from the current list are not
                // reported.
                if (Equals(idsCentrosDeCustosDeDestino, value)) return;
                idsCentrosDeCustosDeDestino = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IdsCentrosDeCustosDeDestino);
            }
        }

        public Dictionary<int, decimal> Percentagens
        {
            get { return percentagens; }

            set
            {
                // Reference check; percentages edited inside the current dictionary are not
                // reported, only a newly assigned dictionary is.
                if (Equals(percentagens, value)) return;
                percentagens = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Percentagens);
            }
        }
        #endregion

        #region subclasses de campo

        /// <summary>
        /// One source row with company, cost center and account ids and its amount. Its
        /// auto-properties raise no change events, so edits to a row already in Origens reach no
        /// listener.
        /// </summary>
        public class Origem
        {
            public int IdEmpresa { get; set; }

            public int IdCentroDeCusto { get; set; }

            public int IdConta { get; set; }

            public decimal ValorARatear { get; set; }
        }


        #endregion
    }
}
