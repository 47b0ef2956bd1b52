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
        /// Informações de Substituição.
        /// </summary>
        public class InfoSubstituicaoBO : INotifyPropertyChanged
        {
            #region Campos

            /// <summary>
            /// Chave De Acesso do CTe Substituido.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string chaveDeAcessoDoCTeSubstituido;
            
            /// <summary>
            /// Identifica se o CTe é de alteração de tomador.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private bool isAlteracaoDeTomador;
            
            #endregion

            #region Eventos

            /// <summary>
            /// Notifica a mudança de uma propriedade.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            #region Propriedades

            /// <summary>
            /// Chave De Acesso do CTe Substituido.
            /// </summary>
            public string ChaveDeAcessoDoCTeSubstituido
            {
                get { return chaveDeAcessoDoCTeSubstituido; }
                set
                {
                    // The replaced CT-e's key is compared ordinally, so a change of case alone
                    // counts as a change.
                    if (string.Equals(chaveDeAcessoDoCTeSubstituido, value, StringComparison.Ordinal))
                        return;
                    chaveDeAcessoDoCTeSubstituido = value;
                    this.OnPropertyChanged("ChaveDeAcessoDoCTeSubstituido");
                }
            }
            
            /// <summary>
            /// Identifica se o CTe é de alteração de tomador.
            /// </summary>
            public bool IsAlteracaoDeTomador
            {
                get { return isAlteracaoDeTomador; }
                set
                {
                    if (isAlteracaoDeTomador == value)
                        return;
                    isAlteracaoDeTomador = value;
                    this.OnPropertyChanged("IsAlteracaoDeTomador");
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
                // The notice is raised only when something is subscribed. Atualiza builds a new
                // instance on each load, so a subscription to the old one sees no later values.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }
    }
}
