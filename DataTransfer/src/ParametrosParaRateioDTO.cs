/*
 * Holds the inputs of one distribution run as bindable state: a source account and cost center,
 * the balance to spread, capacity, production and unit totals, a method string, the destination
 * cost center ids and a per-id percentage map. Every setter works the same way. It compares the
 * new value with the field and returns on a match, otherwise it stores the value and raises
 * PropertyChanged through OnPropertyChanged with a cached event-args instance. Nothing here
 * computes or validates the numbers; the class only stores them and tells listeners which one
 * changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ParametrosParaRateioDTO : INotifyPropertyChanged
    {
        #region campos

        /// <summary>
        /// Hiding the backing fields in the debugger leaves only the properties shown, so each
        /// value appears once when inspecting an instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string formaDeOrganizacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ContaContabilDTO contaDeOrigem;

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
        private List<int> idsCentrosDeCustosDeDestino;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, decimal> percentagens;
        #endregion

        #region getters e setters

        public string FormaDeOrganizacao
        {
            get { return formaDeOrganizacao; }
            set
            {
                // Ordinal comparison is case-sensitive, so "fazenda" counts as a change from
                // "FAZENDA" and raises the event; null equals null and raises nothing.
                if (String.Equals(formaDeOrganizacao, value, StringComparison.Ordinal)) return;
                formaDeOrganizacao = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.FormaDeOrganizacao);
            }
        }

        public ContaContabilDTO ContaDeOrigem
        {
            get { return contaDeOrigem; }
            set
            {
                // Static Equals is true for the same reference or when ContaContabilDTO's own
                // Equals says so, so notification follows that type's equality.
                if (Equals(contaDeOrigem, value)) return;
                contaDeOrigem = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.ContaDeOrigem);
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
                // Decimal equality ignores scale: with 1.0 stored, assigning 1.00 returns here,
                // keeps 1.0 and raises no event.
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

        public List<int> IdsCentrosDeCustosDeDestino
        {
            get { return idsCentrosDeCustosDeDestino; }

            set
            {
                // List does not override Equals, so this is a reference check. A new list with the
                // same ids still raises the event, while adding or removing ids in the current
                // list raises nothing.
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
                // The same reference check applies; entries edited in place in the current
                // dictionary are not reported.
                if (Equals(percentagens, value)) return;
                percentagens = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Percentagens);
            }
        }

        #endregion

        /// <summary>
        /// Named values for FormaDeOrganizacao; its setter does not check against them and accepts
        /// any string.
        /// </summary>
        public const string OrganizacaoPorFazenda = "FAZENDA";

        public const string OrganizacaoPorCultura = "CULTURA";

        /// <summary>
        /// Marks the compiler-generated delegate field NonSerialized, so serializers that honour it
        /// skip the subscribers and write only the data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the null check and the call cannot make the call hit null.
            var handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }
    }
}
