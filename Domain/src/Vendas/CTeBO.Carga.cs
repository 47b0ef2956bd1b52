/*
 * Holds the cargo summary of a CT-e as change-notifying properties. Each setter compares the new
 * value with its field, returns early when they are equal, and otherwise stores the value and
 * calls OnPropertyChanged with the property's name. Quantidades is a get-only list created with
 * the object, so it is never null. CTeBO.AdicionaQuantidade adds items to that list and subscribes
 * them to the CTe's changes, and CTeBO.Atualiza writes the four values and rebuilds the list.
 */
namespace Domain.Vendas
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Linq;
    using System.Collections.Generic;
    using System.Diagnostics;

    public partial class CTeBO
    {
        /// <summary>
        /// Informações sobre a Carga.
        /// </summary>
        public class CargaBO : BasicBO
        {
            #region Campos

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorTotal;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string produtoPredominante;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string outrasCaracteristicas;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorTotalAverbacao;

            #endregion

            #region Propriedades

            /// <summary>
            /// Valor Total da Carga.
            /// </summary>
            public decimal ValorTotal
            {
                get { return valorTotal; }
                set
                {
                    // decimal.Equals ignores scale, so going from 10.0 to 10.00 counts as equal
                    // and raises no notification.
                    if (decimal.Equals(valorTotal, value))
                        return;
                    valorTotal = value;
                    OnPropertyChanged("ValorTotal");
                }
            }

            /// <summary>
            /// Produto Predominante.
            /// </summary>
            public string ProdutoPredominante
            {
                get { return produtoPredominante; }
                set
                {
                    // The comparison is ordinal, so a change of case such as "Soja" to "SOJA"
                    // notifies. Replacing null with null does not notify, and null and an empty
                    // string count as different values.
                    if (string.Equals(produtoPredominante, value, StringComparison.Ordinal))
                        return;
                    produtoPredominante = value;
                    OnPropertyChanged("ProdutoPredominante");
                }
            }

            /// <summary>
            /// Outras Características da Carga.
            /// </summary>
            public string OutrasCaracteristicas
            {
                get { return outrasCaracteristicas; }
                set
                {
                    if (string.Equals(outrasCaracteristicas, value, StringComparison.Ordinal))
                        return;
                    outrasCaracteristicas = value;
                    OnPropertyChanged("OutrasCaracteristicas");
                }
            }

            /// <summary>
            /// Valor total da averbação.
            /// </summary>
            public decimal ValorTotalAverbacao
            {
                get { return valorTotalAverbacao; }
                set
                {
                    // Stored apart from ValorTotal and from each item's ValorAverbado; nothing in
                    // this class sums or checks them against each other.
                    if (decimal.Equals(valorTotalAverbacao, value))
                        return;
                    valorTotalAverbacao = value;
                    OnPropertyChanged("ValorTotalAverbacao");
                }
            }

            #endregion

            #region Propriedades de Quantidades

            /// <summary>
            /// Informações das Quantidades.
            /// </summary>
            public List<QuantidadeDeCargaBO> Quantidades { get; } = new List<QuantidadeDeCargaBO>();

            #endregion
        }
    }
}
