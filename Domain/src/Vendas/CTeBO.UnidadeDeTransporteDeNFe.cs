/*
 * Describes one transport unit listed under an electronic nota fiscal: type code, identification
 * and seal numbers, plus the owning NFe's Id. Setters return early on equal values and otherwise
 * store the value and notify. NFeBO.AdicionaUnidadeDeTransporte sets IdNFeDeCTe to the NFe's Id,
 * hands over the NFe's repositório and subscribes NFeDeCTeChanged. After that, later Id or
 * Repositorio changes of that NFe flow into this unit.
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
        /// Informações das Unidades de Transporte da Nota Fiscal Eletrônica.
        /// </summary>
        public class UnidadeDeTransporteDeNFeBO : BasicBO
        {
            #region Campos

            /// <summary>
            /// Id of the owning NFeBO. CTeBO.Atualiza copies it from the DTO, and
            /// NFeBO.AdicionaUnidadeDeTransporte then replaces it with nfeBO.Id.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idNFeDeCTe;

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
            public int IdNFeDeCTe
            {
                get { return idNFeDeCTe; }
                set
                {
                    if (idNFeDeCTe == value)
                        return;
                    idNFeDeCTe = value;
                    OnPropertyChanged("IdNFeDeCTe");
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
            /// Atualiza o IdNFeDeCTe do objeto.
            /// </summary>
            /// <param name="sender">Objeto NFeBO.</param>
            /// <param name="e">Argumentos de Mudança.</param>
            public void NFeDeCTeChanged(object sender, PropertyChangedEventArgs e)
            {
                // Sender is cast with as NFeBO. NFeBO.AdicionaUnidadeDeTransporte subscribes this
                // handler, so sender is the owning NFe. Other property names, including IdCTe, are
                // ignored.
                switch (e.PropertyName)
                {
                    case "Id":
                        // Goes through the setter, so an unchanged Id raises nothing.
                        this.IdNFeDeCTe = (sender as NFeBO).Id;
                        break;
                    case "Repositorio":
                        // Copies the NFe's current repositório into the inherited field.
                        this.repositorio = (sender as NFeBO).Repositorio;
                        break;
                }
            }

            #endregion
        }
    }
}
