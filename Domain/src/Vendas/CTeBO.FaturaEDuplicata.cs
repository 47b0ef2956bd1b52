/*
 * Defines two CT-e billing types. FaturaBO carries the invoice's original, discount and net values
 * and raises its own PropertyChanged, because it implements INotifyPropertyChanged directly rather
 * than deriving from BasicBO. DuplicataBO derives from BasicBO and describes one instalment.
 * CTeBO.AdicionaDuplicata gives each duplicata the CTe's repositório and subscribes its CTeChanged
 * to the CTe's PropertyChanged, so later changes to the CTe's Id or Repositorio are pushed into
 * it. In both types, each setter returns early on an equal value and otherwise stores it and
 * notifies under the property's name.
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
        /// Informações sobre a Fatura.
        /// </summary>
        public class FaturaBO : System.ComponentModel.INotifyPropertyChanged
        {
            #region Campos

            /// <summary>
            /// Valor original.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorOriginal;
            
            /// <summary>
            /// Valor do desconto.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorDoDesconto;
            
            /// <summary>
            /// Valor líquido.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorLiquido;
            
            #endregion

            #region Eventos

            /// <summary>
            /// Notifica a mudança de uma propriedade.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region Propriedades

            /// <summary>
            /// Valor original da fatura.
            /// </summary>
            public decimal ValorOriginal
            {
                get { return valorOriginal; }
                set
                {
                    // Equal decimals with different scale, such as 100.0 and 100.00, count as
                    // unchanged and raise nothing.
                    if (decimal.Equals(valorOriginal, value))
                        return;
                    valorOriginal = value;
                    this.OnPropertyChanged("ValorOriginal");
                }
            }
            
            /// <summary>
            /// Valor do desconto da fatura.
            /// </summary>
            public decimal ValorDoDesconto
            {
                get { return valorDoDesconto; }
                set
                {
                    if (decimal.Equals(valorDoDesconto, value))
                        return;
                    valorDoDesconto = value;
                    this.OnPropertyChanged("ValorDoDesconto");
                }
            }
            
            /// <summary>
            /// Valor líquido da fatura.
            /// </summary>
            public decimal ValorLiquido
            {
                get { return valorLiquido; }
                set
                {
                    // ValorLiquido is stored as given and is not derived from ValorOriginal minus
                    // ValorDoDesconto, so the three values can disagree when they are set
                    // separately.
                    if (decimal.Equals(valorLiquido, value))
                        return;
                    valorLiquido = value;
                    this.OnPropertyChanged("ValorLiquido");
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Dispara o evento PropertyChanged.
            /// </summary>
            /// <param name="propertyName">Nome da propriedade alterada.</param>
            protected void OnPropertyChanged(string propertyName)
            {
                // The null-conditional invoke does nothing when no handler is subscribed.
                // Otherwise the handlers run synchronously on the calling thread, in the order
                // they were subscribed.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }
    }

    public partial class CTeBO
    {
        /// <summary>
        /// Informações sobre a Duplicata da Cobrança do Transporte.
        /// </summary>
        public class DuplicataBO : BasicBO
        {
            #region Propriedades

            /// <summary>
            /// Código do CT-e.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idCTe;

            /// <summary>
            /// Código do CT-e.
            /// </summary>
            public int IdCTe
            {
                get { return this.idCTe; }
                set
                {
                    // CTeBO.AdicionaDuplicata does not set IdCTe. It is filled by direct
                    // assignment or by CTeChanged when the owning CTe raises a change named Id.
                    if (this.idCTe == value)
                        return;
                    this.idCTe = value;
                    OnPropertyChanged("IdCTe");
                }
            }

            /// <summary>
            /// Código da conta a receber.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idContaAReceber;

            /// <summary>
            /// Código da conta a receber.
            /// </summary>
            public int IdContaAReceber
            {
                get { return this.idContaAReceber; }
                set
                {
                    // IdContaAReceber is copied from the DTO in CTeBO.Atualiza; CTeChanged never
                    // touches it.
                    if (this.idContaAReceber == value)
                        return;
                    this.idContaAReceber = value;
                    OnPropertyChanged("IdContaAReceber");
                }
            }

            /// <summary>
            /// Número da parcela.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string numeroDaParcela;

            /// <summary>
            /// Número da parcela.
            /// </summary>
            public string NumeroDaParcela
            {
                get { return this.numeroDaParcela; }
                set
                {
                    // The comparison is ordinal, so "01" and "1" differ, and null replacing null
                    // raises nothing.
                    if (string.Equals(this.numeroDaParcela, value, System.StringComparison.Ordinal))
                        return;
                    this.numeroDaParcela = value;
                    OnPropertyChanged("NumeroDaParcela");
                }
            }

            /// <summary>
            /// Data de vencimento da parcela.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private DateTime dataDeVencimento;

            /// <summary>
            /// Data de vencimento da parcela.
            /// </summary>
            public DateTime DataDeVencimento
            {
                get { return this.dataDeVencimento; }
                set
                {
                    // DateTime.Equals compares ticks only, so two dates with the same ticks but
                    // different Kind count as equal and raise no notification.
                    if (DateTime.Equals(this.dataDeVencimento, value))
                        return;
                    this.dataDeVencimento = value;
                    OnPropertyChanged("DataDeVencimento");
                }
            }

            /// <summary>
            /// Número do Documento.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string numeroDoDocumento;

            /// <summary>
            /// Número do Documento.
            /// </summary>
            public string NumeroDoDocumento
            {
                get { return this.numeroDoDocumento; }
                set
                {
                    // CTeChanged also writes this value, deriving it from the CTe's Id, so a value
                    // set here is overwritten on the owning CTe's next Id change.
                    if (string.Equals(this.numeroDoDocumento, value, System.StringComparison.Ordinal))
                        return;
                    this.numeroDoDocumento = value;
                    OnPropertyChanged("NumeroDoDocumento");
                }
            }

            /// <summary>
            /// Valor.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valor;

            /// <summary>
            /// Valor.
            /// </summary>
            public decimal Valor
            {
                get { return this.valor; }
                set
                {
                    if (decimal.Equals(this.valor, value))
                        return;
                    this.valor = value;
                    OnPropertyChanged("Valor");
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Atualiza o IdCTe e o número do documento.
            /// </summary>
            /// <param name="sender">Objeto CTeBO.</param>
            /// <param name="e">Argumentos de Mudança.</param>
            public void CTeChanged(object sender, PropertyChangedEventArgs e)
            {
                // Sender is cast with as CTeBO. CTeBO.AdicionaDuplicata subscribes this handler,
                // so sender is the owning CTe. Property names other than Id and Repositorio are
                // ignored.
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdCTe = (sender as CTeBO).Id;
                        // Builds the document number from the CTe's Id: an Id of 42 gives "CTe
                        // 42". IdCTe is set first, and each assignment raises its own notification
                        // only when the value differs.
                        this.NumeroDoDocumento = string.Format("CTe {0}", (sender as CTeBO).Id);
                        break;
                    case "Repositorio":
                        // Assigns the inherited repositorio field directly, copying the reference
                        // the CTe holds.
                        this.repositorio = (sender as CTeBO).Repositorio;
                        break;
                }
            }

            #endregion
        }
    }
}
