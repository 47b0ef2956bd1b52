namespace Domain.Vendas
{
	using System;
    using System.CodeDom.Compiler;
    using System.Data.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;

    public partial class CTeBO
    {
        /// <summary>
        /// Informações das Notas Fiscais Eletrônicas.
        /// </summary>
        public class NFeBO : BasicBO
        {
            #region Campos

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string chaveDeAcesso;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string pinSuframa;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private DateTime? dataPrevistaDeEntrega;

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
            /// Chave de Acesso da NF-e.
            /// </summary>
            public string ChaveDeAcesso
            {
                get { return chaveDeAcesso; }
                set
                {
                    if (string.Equals(chaveDeAcesso, value, StringComparison.Ordinal))
                        return;
                    chaveDeAcesso = value;
                    OnPropertyChanged("ChaveDeAcesso");
                }
            }

            /// <summary>
            /// PIN da SUFRAMA.
            /// </summary>
            public string PinSuframa
            {
                get { return pinSuframa; }
                set
                {
                    if (string.Equals(pinSuframa, value, StringComparison.Ordinal))
                        return;
                    pinSuframa = value;
                    OnPropertyChanged("PinSuframa");
                }
            }

            /// <summary>
            /// Data Prevista de Entrega.
            /// </summary>
            public DateTime? DataPrevistaDeEntrega
            {
                get { return dataPrevistaDeEntrega; }
                set
                {
                    if (Nullable.Equals(dataPrevistaDeEntrega, value))
                        return;
                    dataPrevistaDeEntrega = value;
                    OnPropertyChanged("DataPrevistaDeEntrega");
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Atualiza o IdCTe do objeto.
            /// </summary>
            /// <param name="sender">Objeto CTeBO.</param>
            /// <param name="e">Argumentos de Mudança.</param>
            public void CTeChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // The sender must be a CTeBO.
                        this.IdCTe = (sender as CTeBO).Id;
                        break;
                    case "Repositorio":
                        this.repositorio = (sender as CTeBO).Repositorio;
                        break;
                }
            }

            /// <summary>
            /// Lista de unidades de transporte.
            /// </summary>
            public List<UnidadeDeTransporteDeNFeBO> UnidadesDeTransporte { get; } = new List<UnidadeDeTransporteDeNFeBO>();

            /// <summary>
            /// Adiciona um UnidadeDeTransporteDeNFeBO por vez e alimenta Repositorio, IdNFeDeCTe e PropertyChanged do objeto.
            /// </summary>
            /// <param name="unidade">UnidadeDeTransporteDeNFeBO a ser adicionado.</param>
            public void AdicionaUnidadeDeTransporte(UnidadeDeTransporteDeNFeBO unidade)
            {
                this.UnidadesDeTransporte.Add(unidade);
                // The unit copies this NF-e's current Id. Later changes reach it through
                // NFeDeCTeChanged.
                unidade.IdNFeDeCTe = this.Id;
                unidade.Repositorio = this.repositorio;
                this.PropertyChanged += unidade.NFeDeCTeChanged;
            }

            /// <summary>
            /// Adiciona uma lista de UnidadeDeTransporteDeNFeBO e alimenta Repositorio, IdNFeDeCTe e PropertyChanged dos objetos.
            /// </summary>
            /// <param name="unidades">List&lt;UnidadeDeTransporteDeNFeBO&gt; a ser adicionado.</param>
            public void AdicionaUnidadesDeTransporte(IEnumerable<UnidadeDeTransporteDeNFeBO> unidades)
            {
                foreach (var unidade in unidades)
                    AdicionaUnidadeDeTransporte(unidade);
            }

            /// <summary>
            /// Remove um UnidadeDeTransporteDeNFeBO por vez da lista.
            /// </summary>
            /// <param name="unidade">UnidadeDeTransporteDeNFeBO a ser removido.</param>
            public void RemoveUnidadeDeTransporte(UnidadeDeTransporteDeNFeBO unidade)
            {
                // Unsubscribing first stops the removed unit from following this NF-e.
                this.PropertyChanged -= unidade.NFeDeCTeChanged;
                this.UnidadesDeTransporte.Remove(unidade);
            }

            /// <summary>
            /// Remove todos os itens da Lista de UnidadeDeTransporteDeNFeBO.
            /// </summary>
            public void RemoveUnidadeDeTransporte()
            {
                // A snapshot is taken because the list changes during removal.
                var removee = this.UnidadesDeTransporte.ToList();
                foreach (var unidade in removee)
                    RemoveUnidadeDeTransporte(unidade);
            }

            #endregion
        }
    }
}
