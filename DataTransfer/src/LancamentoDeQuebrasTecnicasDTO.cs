/*
 * Holds a date, stock item, percentage, accounting account and year id for one entry, plus a list
 * of Item rows, each tying a storage location, a LoteDTO lot and a cost centre to stock and loss
 * quantities. Every setter in all three classes first compares the new value with the stored one
 * and raises PropertyChanged only when they differ. Each class has its own event, so a change
 * inside an Item or a lot is not announced by its parent. No property computes another:
 * QuantidadeQuebra and PercentagemQuebra are stored exactly as set. LoteDTO adds Copia and Clona,
 * and runs its expiry date through the ToUtc extension when it is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Assigning a new list to Itens raises PropertyChanged, but adding, removing or editing
    /// entries of the current List raises nothing, because List&lt;T&gt; sends no change
    /// notifications.
    /// </summary>
    public class LancamentoDeQuebrasTecnicasDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields are hidden from the debugger, so it shows the properties instead of each
        /// value twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime data;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idItemDeEstoque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        decimal percentagem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idContaContabil;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string descricaoDaContaContabil;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Item> itens;

        /// <summary>
        /// The attribute targets the event's delegate field, so formatters that honour
        /// NonSerialized skip the subscribed handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime Data
        {
            get => data;
            set
            {
                // DateTime equality compares ticks only, so a value with the same ticks but a
                // different Kind counts as unchanged: no event, and the stored Kind stays as it
                // was.
                if (data == value) return;

                data = value;
                OnPropertyChanged();
            }
        }

        public int IdItemDeEstoque
        {
            get => idItemDeEstoque;
            set
            {
                if (idItemDeEstoque == value) return;

                idItemDeEstoque = value;
                OnPropertyChanged();
            }
        }

        public decimal Percentagem
        {
            get => percentagem;
            set
            {
                // No range check is made, so zero, negative or above-100 values are stored as
                // given.
                if (percentagem == value) return;

                percentagem = value;
                OnPropertyChanged();
            }
        }

        public int IdContaContabil
        {
            get => idContaContabil;
            set
            {
                if (idContaContabil == value) return;

                idContaContabil = value;
                OnPropertyChanged();
            }
        }

        public string DescricaoDaContaContabil
        {
            get => descricaoDaContaContabil;
            set
            {
                // String equality compares contents, so assigning an equal string from another
                // instance raises nothing, while null and "" count as different.
                if (descricaoDaContaContabil == value) return;

                descricaoDaContaContabil = value;
                OnPropertyChanged();
            }
        }

        public int IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                if (idAnoAgricola == value) return;

                idAnoAgricola = value;
                OnPropertyChanged();
            }
        }

        public List<Item> Itens
        {
            get => itens;
            set
            {
                // This is a reference comparison: a new list with identical contents still raises
                // the event, and the same list raises nothing.
                if (itens == value) return;

                itens = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, e.g. "Data" from the Data setter.
        /// With no subscribers, the null-conditional call does nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// An Item's own PropertyChanged is separate from the outer class's event, so listeners on
        /// the parent are not told when an item field changes.
        /// </summary>
        public class Item : INotifyPropertyChanged
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int id;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idLocalDeArmazenagem;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoLocalDeArmazenagem;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            LoteDTO lote;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idCentroDeCusto;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int? idUnidadeDeNegocio;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoCentroDeCusto;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal quantidadeEmEstoque;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal percentagemQuebra;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            decimal quantidadeQuebra;

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id
            {
                get => id;
                set
                {
                    if (id == value) return;

                    id = value;
                    OnPropertyChanged();
                }
            }

            public int IdLocalDeArmazenagem
            {
                get => idLocalDeArmazenagem;
                set
                {
                    if (idLocalDeArmazenagem == value) return;

                    idLocalDeArmazenagem = value;
                    OnPropertyChanged();
                }
            }

            public string NomeDoLocalDeArmazenagem
            {
                get => nomeDoLocalDeArmazenagem;
                set
                {
                    if (nomeDoLocalDeArmazenagem == value) return;

                    nomeDoLocalDeArmazenagem = value;
                    OnPropertyChanged();
                }
            }

            public LoteDTO Lote
            {
                get => lote;
                set
                {
                    // LoteDTO has no equality override, so this compares references: a different
                    // lot with the same values raises the event, and changes made inside the
                    // current lot raise only the lot's own event.
                    if (lote == value) return;

                    lote = value;
                    OnPropertyChanged();
                }
            }

            public int IdCentroDeCusto
            {
                get => idCentroDeCusto;
                set
                {
                    if (idCentroDeCusto == value) return;

                    idCentroDeCusto = value;
                    OnPropertyChanged();
                }
            }

            public int? IdUnidadeDeNegocio
            {
                get => idUnidadeDeNegocio;
                set
                {
                    // Lifted int? equality treats null == null as equal and null versus 5 as
                    // different, so moving between null and a value raises the event.
                    if (idUnidadeDeNegocio == value) return;

                    idUnidadeDeNegocio = value;
                    OnPropertyChanged();
                }
            }

            public string NomeDoCentroDeCusto
            {
                get => nomeDoCentroDeCusto;
                set
                {
                    if (nomeDoCentroDeCusto == value) return;
                    nomeDoCentroDeCusto = value;
                    OnPropertyChanged();
                }
            }

            public decimal QuantidadeEmEstoque
            {
                get => quantidadeEmEstoque;
                set
                {
                    if (quantidadeEmEstoque == value) return;
                    quantidadeEmEstoque = value;
                    OnPropertyChanged();
                }
            }

            public decimal PercentagemQuebra
            {
                get => percentagemQuebra;
                set
                {
                    // Setting the percentage leaves QuantidadeQuebra untouched. With 1000 in stock
                    // and 2 percent, the quantity stays whatever was last assigned until it is set
                    // separately.
                    if (percentagemQuebra == value) return;
                    percentagemQuebra = value;
                    OnPropertyChanged();
                }
            }

            public decimal QuantidadeQuebra
            {
                get => quantidadeQuebra;
                set
                {
                    if (quantidadeQuebra == value) return;

                    quantidadeQuebra = value;
                    OnPropertyChanged();
                }
            }

            protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public class LoteDTO : INotifyPropertyChanged
        {
            /// <summary>
            /// Unlike the other fields, this one stays visible in the debugger.
            /// </summary>
            DateTime? dataDeValidade;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int id;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            byte[] timeStamp;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string numero;

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            public int Id
            {
                get => id;
                set
                {
                    if (id == value) return;

                    id = value;
                    OnPropertyChanged();
                }
            }

            public byte[] TimeStamp
            {
                get => timeStamp;
                set
                {
                    // Arrays compare by reference, so a new array with the same bytes raises the
                    // event. The getter returns the stored array itself, so editing its bytes
                    // changes this lot without any event.
                    if (timeStamp == value) return;

                    timeStamp = value;
                    OnPropertyChanged();
                }
            }

            public string Numero
            {
                get => numero;
                set
                {
                    if (numero == value) return;

                    numero = value;
                    OnPropertyChanged();
                }
            }

            public DateTime? DataDeValidade
            {
                get { return dataDeValidade; }
                set
                {
                    // The check uses the incoming value before ToUtc runs, while the converted
                    // result is what gets stored and later returned by the getter.
                    if (dataDeValidade == value) return;

                    dataDeValidade = value.ToUtc();
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Values go through the destination's setters, in order expiry date, Id, Numero,
            /// TimeStamp, so its subscribers get one event per property that differs. The expiry
            /// date passes through ToUtc again. A null origem or destino throws
            /// NullReferenceException at the first access.
            /// </summary>
            public static void Copia(LoteDTO origem, LoteDTO destino)
            {
                destino.DataDeValidade = origem.DataDeValidade;
                destino.Id = origem.Id;
                destino.Numero = origem.Numero;
                // ToArray gives the destination its own copy of the row-version bytes, so the two
                // lots never share one array. A null origem.TimeStamp is copied as null, since
                // there are no bytes to copy.
                destino.TimeStamp = origem.TimeStamp?.ToArray();
            }

            /// <summary>
            /// Returns a new lot with the same values and its own TimeStamp array, or a null
            /// TimeStamp when this lot has none, as in Copia.
            /// </summary>
            public LoteDTO Clona()
            {
                // The fresh lot has no subscribers yet, so the events raised while Copia fills it
                // reach no one.
                var clone = new LoteDTO();
                Copia(this, clone);
                return clone;
            }

            protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // Same pattern as the other two classes: the caller's property name, and nothing
                // happens with no handlers.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
