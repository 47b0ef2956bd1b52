/*
 * Models one paper nota fiscal carried by a CT-e, together with the transport units listed under
 * it. Each setter compares the new value with its field (ordinal for strings, value equality for
 * numbers and dates), returns early when they are equal, and otherwise stores the value and calls
 * OnPropertyChanged with the property's name. CTeChanged is subscribed by CTeBO.AdicionaNF and
 * copies the owning CTe's Id and repositório into this object. This object does the same one level
 * down: AdicionaUnidadeDeTransporte gives each unit this NF's Id and repositório and subscribes
 * the unit's NFDeCTeChanged to this object's PropertyChanged. The Remove methods undo that
 * subscription.
 */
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
        /// Informações das Notas Fiscais.
        /// </summary>
        public class NFBO : BasicBO
        {
            #region Campos

            /// <summary>
            /// Holds the owning CTe's Id; it stays 0 until set from the DTO or by CTeChanged.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int idCTe;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string numeroDoRomaneio;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string numeroDoPedido;

            /// <summary>
            /// Kept as a plain int with no range check here.
            /// </summary>
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private int modeloDaNF;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string serie;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string numero;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private DateTime dataDeEmissao;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorBcIcms;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorIcms;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorBcIcmsSt;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorIcmsSt;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorTotalDosProdutos;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal valorTotalDaNota;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string cfopPredominante;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private decimal pesoTotalEmKg;

            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            private string pinSuframa;

            /// <summary>
            /// Nullable, so null stands for no expected delivery date and is distinct from any
            /// DateTime value.
            /// </summary>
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
                    // The int comparison means setting the same Id again raises nothing, so
                    // repeated CTeChanged calls produce no extra notifications.
                    if (idCTe == value)
                        return;
                    idCTe = value;
                    OnPropertyChanged("IdCTe");
                }
            }

            /// <summary>
            /// Informações do Romaneio.
            /// </summary>
            public string NumeroDoRomaneio
            {
                get { return numeroDoRomaneio; }
                set
                {
                    // The comparison is ordinal, so "R1" and "r1" differ and notify. Null to null
                    // raises nothing, while null to an empty string does notify.
                    if (string.Equals(numeroDoRomaneio, value, StringComparison.Ordinal))
                        return;
                    numeroDoRomaneio = value;
                    OnPropertyChanged("NumeroDoRomaneio");
                }
            }

            /// <summary>
            /// Informações do Pedido.
            /// </summary>
            public string NumeroDoPedido
            {
                get { return numeroDoPedido; }
                set
                {
                    if (string.Equals(numeroDoPedido, value, StringComparison.Ordinal))
                        return;
                    numeroDoPedido = value;
                    OnPropertyChanged("NumeroDoPedido");
                }
            }

            /// <summary>
            /// Modelo da Nota Fiscal.
            /// </summary>
            public int ModeloDaNF
            {
                get { return modeloDaNF; }
                set
                {
                    if (modeloDaNF == value)
                        return;
                    modeloDaNF = value;
                    OnPropertyChanged("ModeloDaNF");
                }
            }

            /// <summary>
            /// Série da Nota Fiscal.
            /// </summary>
            public string Serie
            {
                get { return serie; }
                set
                {
                    if (string.Equals(serie, value, StringComparison.Ordinal))
                        return;
                    serie = value;
                    OnPropertyChanged("Serie");
                }
            }

            /// <summary>
            /// Número da Nota Fiscal.
            /// </summary>
            public string Numero
            {
                get { return numero; }
                set
                {
                    if (string.Equals(numero, value, StringComparison.Ordinal))
                        return;
                    numero = value;
                    OnPropertyChanged("Numero");
                }
            }

            /// <summary>
            /// Data Emissão da Nota Fiscal.
            /// </summary>
            public DateTime DataDeEmissao
            {
                get { return dataDeEmissao; }
                set
                {
                    // DateTime.Equals compares ticks only, so changing just the Kind of an equal
                    // instant is not treated as a change.
                    if (DateTime.Equals(dataDeEmissao, value))
                        return;
                    dataDeEmissao = value;
                    OnPropertyChanged("DataDeEmissao");
                }
            }

            /// <summary>
            /// Valor da base de cálculo do ICMS.
            /// </summary>
            public decimal ValorBcIcms
            {
                get { return valorBcIcms; }
                set
                {
                    // decimal.Equals ignores trailing zeros, so 150.0 and 150.00 are equal and
                    // raise nothing.
                    if (decimal.Equals(valorBcIcms, value))
                        return;
                    valorBcIcms = value;
                    OnPropertyChanged("ValorBcIcms");
                }
            }

            /// <summary>
            /// Valor do ICMS.
            /// </summary>
            public decimal ValorIcms
            {
                get { return valorIcms; }
                set
                {
                    if (decimal.Equals(valorIcms, value))
                        return;
                    valorIcms = value;
                    OnPropertyChanged("ValorIcms");
                }
            }

            /// <summary>
            /// Valor da base de cálculo do ICMS ST.
            /// </summary>
            public decimal ValorBcIcmsSt
            {
                get { return valorBcIcmsSt; }
                set
                {
                    if (decimal.Equals(valorBcIcmsSt, value))
                        return;
                    valorBcIcmsSt = value;
                    OnPropertyChanged("ValorBcIcmsSt");
                }
            }

            /// <summary>
            /// Valor do ICMS ST.
            /// </summary>
            public decimal ValorIcmsSt
            {
                get { return valorIcmsSt; }
                set
                {
                    if (decimal.Equals(valorIcmsSt, value))
                        return;
                    valorIcmsSt = value;
                    OnPropertyChanged("ValorIcmsSt");
                }
            }

            /// <summary>
            /// Valor total dos produtos.
            /// </summary>
            public decimal ValorTotalDosProdutos
            {
                get { return valorTotalDosProdutos; }
                set
                {
                    if (decimal.Equals(valorTotalDosProdutos, value))
                        return;
                    valorTotalDosProdutos = value;
                    OnPropertyChanged("ValorTotalDosProdutos");
                }
            }

            /// <summary>
            /// Valor total da nota.
            /// </summary>
            public decimal ValorTotalDaNota
            {
                get { return valorTotalDaNota; }
                set
                {
                    // Stored as given; this class does not compute ValorTotalDaNota from
                    // ValorTotalDosProdutos or from the tax fields.
                    if (decimal.Equals(valorTotalDaNota, value))
                        return;
                    valorTotalDaNota = value;
                    OnPropertyChanged("ValorTotalDaNota");
                }
            }

            /// <summary>
            /// CFOP predominante.
            /// </summary>
            public string CfopPredominante
            {
                get { return cfopPredominante; }
                set
                {
                    if (string.Equals(cfopPredominante, value, StringComparison.Ordinal))
                        return;
                    cfopPredominante = value;
                    OnPropertyChanged("CfopPredominante");
                }
            }

            /// <summary>
            /// O peso total em KG.
            /// </summary>
            public decimal PesoTotalEmKg
            {
                get { return pesoTotalEmKg; }
                set
                {
                    if (decimal.Equals(pesoTotalEmKg, value))
                        return;
                    pesoTotalEmKg = value;
                    OnPropertyChanged("PesoTotalEmKg");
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
                    // Compared ordinally like the other strings; nothing here checks its format.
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
                    // Nullable.Equals treats two nulls as equal and null versus any date as
                    // different, so clearing a date that was set raises a notification.
                    if (Nullable.Equals(dataPrevistaDeEntrega, value))
                        return;
                    dataPrevistaDeEntrega = value;
                    OnPropertyChanged("DataPrevistaDeEntrega");
                }
            }

            #endregion

            #region Métodos

            /// <summary>
            /// Atualiza os campos chave do objeto.
            /// </summary>
            /// <param name="sender">Objeto CTeBO.</param>
            /// <param name="e">Argumentos de Mudança.</param>
            public void CTeChanged(object sender, PropertyChangedEventArgs e)
            {
                // Sender is cast with as CTeBO. CTeBO.AdicionaNF subscribes this handler, so
                // sender is the owning CTe. Other property names fall through and change nothing.
                switch (e.PropertyName)
                {
                    case "Id":
                        // Setting the value through the IdCTe setter makes this NF raise its own
                        // IdCTe notification. Its units ignore that notification, because they
                        // react only to Id and Repositorio.
                        this.IdCTe = (sender as CTeBO).Id;
                        break;
                    case "Repositorio":
                        // Copies the CTe's repositório into the inherited field. Writing the field
                        // raises nothing, so units already added keep the reference they were
                        // given until this NF raises a change named Repositorio.
                        this.repositorio = (sender as CTeBO).Repositorio;
                        break;
                }
            }

            #endregion

            #region Propriedades de UnidadesDeTransporte

            /// <summary>
            /// Informações das Unidades de Tranporte.
            /// </summary>
            public List<UnidadeDeTransporteDeNFBO> UnidadesDeTransporte { get; } = new List<UnidadeDeTransporteDeNFBO>();

            /// <summary>
            /// Adiciona um UnidadeDeTransporteDeNFBO por vez e alimenta Repositorio, IdNFDeCTe e PropertyChanged do objeto.
            /// </summary>
            /// <param name="unidade">UnidadeDeTransporteDeNFBO a ser adicionado.</param>
            public void AdicionaUnidadeDeTransporte(UnidadeDeTransporteDeNFBO unidade)
            {
                // The unit is added first and then given this NF's Id, which overwrites any
                // IdNFDeCTe it already had. CTeBO.Atualiza copies the DTO's IdNFDeCTe, and this
                // call then replaces it with nfBO.Id.
                this.UnidadesDeTransporte.Add(unidade);
                unidade.IdNFDeCTe = this.Id;
                unidade.Repositorio = this.repositorio;
                // The subscription keeps the unit's IdNFDeCTe and repositório in step with later
                // Id or Repositorio changes of this NF. Adding the same unit twice lists it twice
                // and subscribes it twice.
                this.PropertyChanged += unidade.NFDeCTeChanged;
            }

            /// <summary>
            /// Adiciona uma lista de UnidadeDeTransporteDeNFBO e alimenta Repositorio, IdNFDeCTe e PropertyChanged dos objetos.
            /// </summary>
            /// <param name="unidades">List&lt;UnidadeDeTransporteDeNFBO&gt; a ser adicionado.</param>
            public void AdicionaUnidadesDeTransporte(IEnumerable<UnidadeDeTransporteDeNFBO> unidades)
            {
                // Each item goes through AdicionaUnidadeDeTransporte in enumeration order; an
                // empty sequence changes nothing.
                foreach (var unidade in unidades)
                    AdicionaUnidadeDeTransporte(unidade);
            }

            /// <summary>
            /// Remove um UnidadeDeTransporteDeNFBO por vez da lista.
            /// </summary>
            /// <param name="unidade">UnidadeDeTransporteDeNFBO a ser removido.</param>
            public void RemoveUnidadeDeTransporte(UnidadeDeTransporteDeNFBO unidade)
            {
                // The handler is unsubscribed before removal, so a removed unit no longer follows
                // this NF. For a unit that is not listed, both steps do nothing. For a unit added
                // twice, one handler and the first list entry are removed.
                this.PropertyChanged -= unidade.NFDeCTeChanged;
                this.UnidadesDeTransporte.Remove(unidade);
            }

            /// <summary>
            /// Remove todos os itens da Lista de UnidadeDeTransporteDeNFBO.
            /// </summary>
            public void RemoveUnidadeDeTransporte()
            {
                // Iterates over a copy, because removing from the List while enumerating it would
                // throw InvalidOperationException.
                var removee = this.UnidadesDeTransporte.ToList();
                foreach (var unidade in removee)
                    RemoveUnidadeDeTransporte(unidade);
            }

            #endregion
        }
    }
}
