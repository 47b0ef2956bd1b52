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
        /// Informações dos Componentes do Valor da Prestação do Serviço.
        /// </summary>
        public class ComponenteDeValorBO : BasicBO
        {
            #region Campos

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string nome;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valor;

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
            /// Nome do Componente do Valor da Prestação de Serviço.
            /// </summary>
            public string Nome
            {
                get { return nome; }
                set
                {
                    if (string.Equals(nome, value, StringComparison.Ordinal))
                        return;
                    nome = value;
                    OnPropertyChanged("Nome");
                }
            }

            /// <summary>
            /// Valor do Componente do Valor da Prestação de Serviço.
            /// </summary>
            public decimal Valor
            {
                get { return valor; }
                set
                {
                    if (decimal.Equals(valor, value))
                        return;
                    valor = value;
                    OnPropertyChanged("Valor");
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
                // Handles notices from the owning CTe. A change of "Id" re-keys this component,
                // and "Repositorio" follows the parent's repository.
                switch (e.PropertyName)
                {
                    case "Id":
                        // IdCTe is filled once the parent receives its Id, for example after a
                        // first save. The sender must be a CTeBO.
                        this.IdCTe = (sender as CTeBO).Id;
                        break;
                    case "Repositorio":
                        this.repositorio = (sender as CTeBO).Repositorio;
                        break;
                }
            }
            #endregion
        }
    }
}
