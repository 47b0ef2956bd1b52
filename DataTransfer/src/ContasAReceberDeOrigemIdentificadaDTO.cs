/*
 * Holds receivable rows, each with a due date, a type, the principal and the outstanding
 * principal, and exposes ValorPrincipal as the total principal across the rows. Each setter
 * notifies only on a real change. The total is computed on every read rather than stored, and its
 * notification is raised only when the whole list is replaced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace DataTransfer.DTO
{
    public class ContasAReceberDeOrigemIdentificadaDTO : DTOBase
    {
        public class Item : DTOBase
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContaAReceber;
            public int IdContaAReceber
            {
                get => idContaAReceber;
                set
                {
                    if (idContaAReceber != value)
                    {
                        idContaAReceber = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.IdContaAReceber);
                    }
                }
            }

            private DateTime dataDeVencimento;
            public DateTime DataDeVencimento
            {
                get => dataDeVencimento;
                set
                {
                    if (!DateTime.Equals(dataDeVencimento, value))
                    {
                        // Stores the date tagged as UTC without converting its clock value. A
                        // value with equal ticks but a different kind is treated as unchanged.
                        dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                        OnPropertyChanged(PropertyChangedEventArgsCache.DataDeVencimento);
                    }
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string tipo;
            public string Tipo
            {
                get => tipo;
                set
                {
                    if (!string.Equals(tipo, value, StringComparison.Ordinal))
                    {
                        tipo = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.Tipo);
                    }
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorPrincipal;
            public decimal ValorPrincipal
            {
                get => valorPrincipal;
                set
                {
                    if (!decimal.Equals(valorPrincipal, value))
                    {
                        valorPrincipal = value;
                        // This notification is raised by the row itself; the parent total with the
                        // same name is not notified by it.
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorPrincipal);
                    }
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal saldoPrincipalAReceber;
            /// <summary>
            /// Not included in the parent total, which sums only ValorPrincipal.
            /// </summary>
            public decimal SaldoPrincipalAReceber
            {
                get => saldoPrincipalAReceber;
                set
                {
                    if (!decimal.Equals(saldoPrincipalAReceber, value))
                    {
                        saldoPrincipalAReceber = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.SaldoPrincipalAReceber);
                    }
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;
        public List<Item> Itens
        {
            get => itens;
            set
            {
                if (!object.Equals(itens, value))
                {
                    itens = value;
                    // ValorPrincipal is derived from Itens, so it is announced here as well.
                    // Because itens is assigned first, a listener that rereads the total at this
                    // point already sees the sum over the new list.
                    OnPropertyChanged(PropertyChangedEventArgsCache.ValorPrincipal);
                    OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
                }
            }
        }
        /// <summary>
        /// Sums the ValorPrincipal of every row on each read. Rows of 100.00 and 50.50 give 150.50,
        /// an empty list gives 0, and a null list gives decimal.Zero without calling Sum. Adding a
        /// row to the same list or changing a row's principal raises no notification here.
        /// </summary>
        public decimal ValorPrincipal => Itens == null ? decimal.Zero : Itens.Sum(i => i.ValorPrincipal);
    }
}
