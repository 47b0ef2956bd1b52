/*
 * Carries a fixed-asset item and its list of hour-meter or odometer readings. The outer class and
 * each reading derive from DTOBase and share one setter pattern: compare with the stored value,
 * return if equal, otherwise store it and call OnPropertyChanged with a cached arguments object.
 * The item class has plain auto-properties and sends no notifications.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Dados de histórico de horímetro / odômetro
    /// </summary>
    public class HistoricoDeHorimetroOdometroDTO : DTOBase
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ItemDeImobilizado item;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Leitura> leituras;

        /// <summary>
        /// Dados do item de imobilizado
        /// </summary>
        public ItemDeImobilizado Item
        {
            get => item;
            set
            {
                // ItemDeImobilizado does not override Equals, so this is a reference check, and
                // changing CodigoDeFrota or Descricao on the held item raises nothing here.
                if (Object.Equals(item, value))
                    return;
                item = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Item);
            }
        }

        /// <summary>
        /// Leituras de horímetro / odômetro do item
        /// </summary>
        public List<Leitura> Leituras
        {
            get => leituras;
            set
            {
                // This is a reference check on the list, so only a different list instance
                // notifies.
                if (Object.Equals(leituras, value))
                    return;
                leituras = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Leituras);
            }
        }

        /// <summary>
        /// Classe que representa um item de imobilizado
        /// </summary>
        public class ItemDeImobilizado
        {

            /// <summary>
            /// A plain auto-property with no change notification, unlike the properties of Leitura.
            /// It stays 0 until set.
            /// </summary>
            public int Id
            {
                get;
                set;
            }

            /// <summary>
            /// Código da frota do item
            /// </summary>
            public string CodigoDeFrota
            {
                get;
                set;
            }

            /// <summary>
            /// Descrição do item
            /// </summary>
            public string Descricao
            {
                get;
                set;
            }

        }

        /// <summary>
        /// A single reading for one item, linked to it by IdItemDeImobilizado, with a source name
        /// and id, details text and a decimal reading value. Each setter notifies only when the
        /// value actually changes.
        /// </summary>
        public class Leitura : DTOBase
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idItemDeImobilizado;

            /// <summary>
            /// Starts as default(DateTime), with Kind Unspecified, until a different value is
            /// assigned.
            /// </summary>
            private System.DateTime dataDeReferencia;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string origem;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idOrigem;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string detalhes;

            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valor;

            public int IdItemDeImobilizado
            {
                get => idItemDeImobilizado;

                set
                {
                    // Fields start at 0, so assigning 0 to a new reading does not notify.
                    if (idItemDeImobilizado == value)
                        return;
                    idItemDeImobilizado = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeImobilizado);
                }
            }

            public DateTime DataDeReferencia
            {
                get
                {
                    return dataDeReferencia;
                }

                set
                {
                    // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                    // clock time with a different Kind returns early and leaves the stored Kind
                    // unchanged.
                    if (DateTime.Equals(dataDeReferencia, value))
                        return;
                    // SpecifyKind relabels without converting, so a local 10:00 is stored as 10:00
                    // UTC, not shifted by the local offset.
                    dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    OnPropertyChanged(PropertyChangedEventArgsCache.DataDeReferencia);
                }
            }

            public string Origem
            {
                get => origem;
                set
                {
                    // The comparison is ordinal and case-sensitive, and null against null counts
                    // as equal.
                    if (string.Equals(origem, value, StringComparison.Ordinal))
                        return;
                    origem = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Origem);
                }
            }

            public int IdOrigem
            {
                get => idOrigem;
                set
                {
                    if (idOrigem == value)
                        return;
                    idOrigem = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.IdOrigem);
                }
            }

            public string Detalhes
            {
                get => detalhes;
                set
                {
                    if (string.Equals(detalhes, value, StringComparison.Ordinal))
                        return;
                    detalhes = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Detalhes);
                }
            }

            public decimal Valor
            {
                get => valor;
                set
                {
                    // Decimal equality ignores scale, so setting 1.00 over a stored 1.0 returns
                    // early and the stored value keeps its one-decimal form.
                    if (decimal.Equals(valor, value))
                        return;
                    valor = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
                }
            }
         }
    }
}
