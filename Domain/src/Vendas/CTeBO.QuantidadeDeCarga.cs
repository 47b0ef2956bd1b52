/*
 * Describes one measured quantity of a CT-e's cargo: unit code, measure type, amount and insured
 * value. Setters return early on equal values and otherwise store the value and notify through
 * OnPropertyChanged. CTeBO.AdicionaQuantidade puts the object in Carga.Quantidades, gives it the
 * CTe's repositório and subscribes CTeChanged. From then on, CTeChanged copies the CTe's Id and
 * repositório into this object whenever those change. CTeBO.Atualiza reuses an existing object
 * whose Id matches the DTO item instead of creating a new one.
 */
namespace Domain.Vendas
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Linq;
    using System.ComponentModel;
    using System.Diagnostics;

    public partial class CTeBO
    {
        /// <summary>
        /// Informação de Quantidade de Carga.
        /// </summary>
        public class QuantidadeDeCargaBO : BasicBO
        {
            #region Campos

            /// <summary>
            /// Owning CTe's Id, copied from the DTO by CTeBO.Atualiza and refreshed by CTeChanged.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int codigoDaUnidadeDeMedida;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string tipoDaMedida;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal quantidade;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorAverbado;

            #endregion

            #region Propriedades

            /// <summary>
            /// Código do CT-e.
            /// </summary>
            public int IdCTe
            {
                get { return idCTe; }
                set
                {
                    if (idCTe == value)
                        return;
                    idCTe = value;
                    OnPropertyChanged("IdCTe");
                }
            }

            /// <summary>
            /// Código da unidade de medida.
            /// </summary>
            public int CodigoDaUnidadeDeMedida
            {
                get { return codigoDaUnidadeDeMedida; }
                set
                {
                    if (codigoDaUnidadeDeMedida == value)
                        return;
                    codigoDaUnidadeDeMedida = value;
                    OnPropertyChanged("CodigoDaUnidadeDeMedida");
                }
            }

            /// <summary>
            /// Tipo da medida da Carga Transportada.
            /// </summary>
            public string TipoDaMedida
            {
                get { return tipoDaMedida; }
                set
                {
                    // The comparison is ordinal, so "KG" and "kg" differ and notify.
                    if (string.Equals(tipoDaMedida, value, StringComparison.Ordinal))
                        return;
                    tipoDaMedida = value;
                    OnPropertyChanged("TipoDaMedida");
                }
            }

            /// <summary>
            /// Quantidade da Carga a depender do Tipo de Medida.
            /// </summary>
            public decimal Quantidade
            {
                get { return quantidade; }
                set
                {
                    // decimal.Equals ignores scale, so 2.5 and 2.50 are equal and raise no
                    // notification.
                    if (decimal.Equals(quantidade, value))
                        return;
                    quantidade = value;
                    OnPropertyChanged("Quantidade");
                }
            }

            /// <summary>
            /// Valor Averbado.
            /// </summary>
            public decimal ValorAverbado
            {
                get { return valorAverbado; }
                set
                {
                    // Stored per item; CargaBO.ValorTotalAverbacao is not summed from it here.
                    if (decimal.Equals(valorAverbado, value))
                        return;
                    valorAverbado = value;
                    OnPropertyChanged("ValorAverbado");
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Atualiza os campos chave do objeto.
            /// </summary>
            /// <param name="sender">CTeBO.</param>
            /// <param name="e">Argumentos de Mudança.</param>
            public void CTeChanged(object sender, PropertyChangedEventArgs e)
            {
                // Sender is cast with as CTeBO. CTeBO.AdicionaQuantidade subscribes this handler,
                // so sender is the owning CTe. Names other than Id and Repositorio are ignored.
                switch (e.PropertyName)
                {
                    case "Id":
                        // Goes through the setter, so an unchanged Id raises nothing and a new one
                        // notifies IdCTe.
                        this.IdCTe = (sender as CTeBO).Id;
                        break;
                    case "Repositorio":
                        // Assigns the CTe's current repositório reference directly to the
                        // inherited field.
                        this.repositorio = (sender as CTeBO).Repositorio;
                        break;
                }
            }

            #endregion
        }
    }
}
