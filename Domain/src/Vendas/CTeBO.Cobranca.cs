namespace Domain.Vendas
{
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Data.Linq;
    using System.ComponentModel;
    using System.Diagnostics;

    public partial class CTeBO
    {
        /// <summary>
        /// Informações sobre a Cobrança do Transporte.
        /// </summary>
        public class CobrancaBO : INotifyPropertyChanged
        {
            #region Campos

            /// <summary>
            /// Informações sobre a Fatura.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private FaturaBO fatura;

            /// <summary>
            /// Informações sobre as Duplicatas.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private List<DuplicataBO> duplicatas;

            #endregion

            #region Eventos

            /// <summary>
            /// Notifica a mudança de uma propriedade.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region Propriedades

            /// <summary>
            /// Informações sobre a Fatura.
            /// </summary>
            public FaturaBO Fatura
            {
                get { return this.fatura; }
                set
                {
                    // Equals here compares references. Assigning a new FaturaBO always notifies,
                    // while changing values inside the current one raises only the fatura's own
                    // event.
                    if (Equals(this.fatura, value))
                        return;
                    this.fatura = value;
                    this.OnPropertyChanged("Fatura");
                }
            }

            /// <summary>
            /// Informações sobre as Duplicatas.
            /// </summary>
            public List<DuplicataBO> Duplicatas
            {
                get { return this.duplicatas; }
                set
                {
                    // The duplicata list is compared by reference. Adding to or removing from it
                    // raises no notice from CobrancaBO.
                    if (Equals(this.duplicatas, value))
                        return;
                    this.duplicatas = value;
                    this.OnPropertyChanged("Duplicatas");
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
                // Notifies only when there are subscribers; the event is null until one is
                // attached.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }
    }
}
