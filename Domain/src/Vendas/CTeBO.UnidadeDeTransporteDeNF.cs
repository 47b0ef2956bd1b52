/*
 * Describes one transport unit listed under a paper nota fiscal: type code, identification and
 * seal numbers, plus the owning NF's Id. Setters return early on equal values and otherwise store
 * the value and notify. NFBO.AdicionaUnidadeDeTransporte sets IdNFDeCTe to the NF's Id, hands over
 * the NF's repositório and subscribes NFDeCTeChanged. After that, later Id or Repositorio changes
 * of that NF flow into this unit.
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
        /// Informações das Unidades de Transporte da Nota Fiscal.
        /// </summary>
        public class UnidadeDeTransporteDeNFBO : BasicBO
        {
            #region Campos

            /// <summary>
            /// Id of the owning NFBO; NFBO.AdicionaUnidadeDeTransporte overwrites it with the NF's
            /// Id when the unit is added.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idNFDeCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int tipo;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string identificacao;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string numerosDosLacres;

            #endregion

            #region Propriedades

            /// <summary>
            /// Código da Nota Fiscal.
            /// </summary>
            public int IdNFDeCTe
            {
                get { return idNFDeCTe; }
                set
                {
                    if (idNFDeCTe == value)
                        return;
                    idNFDeCTe = value;
                    OnPropertyChanged("IdNFDeCTe");
                }
            }

            /// <summary>
            /// Tipo da unidade de transporte.
            /// </summary>
            public int Tipo
            {
                get { return tipo; }
                set
                {
                    // Tipo is a raw int code with no range check.
                    if (tipo == value)
                        return;
                    tipo = value;
                    OnPropertyChanged("Tipo");
                }
            }

            /// <summary>
            /// Identificação da unidade de transporte.
            /// </summary>
            public string Identificacao
            {
                get { return identificacao; }
                set
                {
                    if (string.Equals(identificacao, value, StringComparison.Ordinal))
                        return;
                    identificacao = value;
                    OnPropertyChanged("Identificacao");
                }
            }

            /// <summary>
            /// Número dos lacres.
            /// </summary>
            public string NumerosDosLacres
            {
                get { return numerosDosLacres; }
                set
                {
                    // Kept as a single string; nothing here splits or checks the seal numbers.
                    if (string.Equals(numerosDosLacres, value, StringComparison.Ordinal))
                        return;
                    numerosDosLacres = value;
                    OnPropertyChanged("NumerosDosLacres");
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Atualiza o IdNFDeCTe do objeto.
            /// </summary>
            /// <param name="sender">Objeto NFBO.</param>
            /// <param name="e">Argumentos de Mudança.</param>
            public void NFDeCTeChanged(object sender, PropertyChangedEventArgs e)
            {
                // Sender is cast with as NFBO. NFBO.AdicionaUnidadeDeTransporte subscribes this
                // handler, so sender is the owning NF. Other property names, including IdCTe, are
                // ignored.
                switch (e.PropertyName)
                {
                    case "Id":
                        // Goes through the setter, so an unchanged Id raises nothing.
                        this.IdNFDeCTe = (sender as NFBO).Id;
                        break;
                    case "Repositorio":
                        // Copies the NF's current repositório into the inherited field.
                        this.repositorio = (sender as NFBO).Repositorio;
                        break;
                }
            }

            #endregion
        }
    }
}
