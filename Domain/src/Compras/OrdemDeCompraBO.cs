using Constants.Enumeration;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Evento;
using Domain.Financeiro;
using Infra.Email;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Mail;
namespace Domain.Compras
{
    #region OrdemDeCompraBO
    /// <summary>
    /// Class OrdemDeCompraBO.
    /// Implements the <see cref="BasicBO" />
    /// </summary>
    /// <seealso cref="BasicBO" />
    public class OrdemDeCompraBO : BasicBO
    {
        /// <summary> Situation codes that other documents give a new order; an order generated from a quotation map waits for approval. </summary>
        public static class Situacoes { public const int Gerada = (int)SituacaoDeOrdemDeCompra.AguardandoAprovacao; }

        #region ItemBO
        /// <summary>
        /// Class ItemBO.
        /// Implements the <see cref="BasicBO" />
        /// </summary>
        /// <seealso cref="BasicBO" />
        public class ItemBO : BasicBO
        {
            #region MetodosPublicos
            /// <summary>
            /// Adicionas the origem.
            /// </summary>
            /// <param name="origem">The origem.</param>
            public void AdicionaOrigem(OrigemDeItem origem)
            {
                Origens.Add(origem);
                origem.IdItemDeOrdem = Id;
                origem.Repositorio = repositorio;
                PropertyChanged += origem.ItemChanged;
            }
            /// <summary>
            /// Adicionas the origens.
            /// </summary>
            /// <param name="origens">The origens.</param>
            public void AdicionaOrigens(IEnumerable<OrigemDeItem> origens)
            {
                foreach (var origem in origens) AdicionaOrigem(origem);
            }
            /// <summary>
            /// Ordems the changed.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The e.</param>
            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdOrdem = (sender as OrdemDeCompraBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as OrdemDeCompraBO).Repositorio;
                        break;
                }
            }
            /// <summary>
            /// Removes the origem.
            /// </summary>
            /// <param name="origem">The origem.</param>
            public void RemoveOrigem(OrigemDeItem origem)
            {
                Origens.Remove(origem);
                try { PropertyChanged -= origem.ItemChanged; } catch { }
            }
            /// <summary>
            /// Removes the origens.
            /// </summary>
            /// <param name="origens">The origens.</param>
            public void RemoveOrigens(IEnumerable<OrigemDeItem> origens)
            {
                var origensParaRemocao = origens.ToList();
                foreach (var origem in origensParaRemocao) RemoveOrigem(origem);
            }
            /// <summary>
            /// Valida a quantidade entregue.
            /// </summary>
            /// <exception cref="Exception">Quantidade(s) acima da ordem de compra!</exception>
            public void ValidaQuantidadeEntregue()
            {
                var totaisPorItemDeOrdem = repositorio.EntregasDeCompras.ListaTotaisEntreguesPorItemDeOrdem(new List<int> { Id });
                var quantidadeEMaiorQueAPedida = totaisPorItemDeOrdem.Any(e => e.QuantidadeEntregue > e.QuantidadePedida);
                if (quantidadeEMaiorQueAPedida) throw new Exception("Quantidade(s) acima da ordem de compra!");
            }
            #endregion
            /// <summary>
            /// Gets the origens.
            /// </summary>
            /// <value>The origens.</value>
            public List<OrigemDeItem> Origens { get; } = new List<OrigemDeItem>();
            #region ExtendedPropertiesDependentes
            /// <summary>
            /// Gets the unidade de medida.
            /// </summary>
            /// <value>The unidade de medida.</value>
            public UnidadeDeMedidaBO UnidadeDeMedida
            {
                get
                {
                    if (unidadeDeMedida != null) return unidadeDeMedida;
                    unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(idUnidadeDeMedida);
                    if (unidadeDeMedida == null) throw new Exception("Unidade de medida não encontrada!");
                    unidadeDeMedida.Repositorio = unidadeDeMedida.Repositorio ?? repositorio;
                    return unidadeDeMedida;
                }
            }
            #endregion
            #region Properties
            // Campos primitivos privados
            private int idUnidadeDeMedida;
            private decimal quantidade;
            private int idOrdem;
            private int? idItemDeEstoque;
            private string nomeDoItem;
            private string especificacao;
            private string referencia;
            private string observacoes;
            private decimal precoUnitario;
            private decimal valorDaCompra;
            private string prioridade;
            private string aplicacao;
            private int? idItemDeImobilizado;
            private string referenciaAlternativa;
            private decimal desconto;
            private decimal valorBruto;
            private decimal valorRateioDesconto;
            private decimal valorUnitarioMedio;
            private string destino;
            private decimal valorNaoReembolsavel;
            private int? idOperacaoAgricola;
            private int? idCultura;
            // Referencias privadas
            private UnidadeDeMedidaBO unidadeDeMedida;
            /// <summary>
            /// Gets or sets the quantidade.
            /// </summary>
            /// <value>The quantidade.</value>
            public decimal Quantidade { get => quantidade; set { if (decimal.Equals(quantidade, value)) return; quantidade = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Quantidade))); } }

            /// <summary>
            /// Gets or sets the identifier ordem.
            /// </summary>
            /// <value>The identifier ordem.</value>
            public int IdOrdem { get => idOrdem; set { if (idOrdem == value) return; idOrdem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdOrdem))); } }

            /// <summary>
            /// Gets or sets the identifier item de estoque.
            /// </summary>
            /// <value>The identifier item de estoque.</value>
            public int? IdItemDeEstoque { get => idItemDeEstoque; set { if (idItemDeEstoque == value) return; idItemDeEstoque = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeEstoque))); } }

            /// <summary> A standalone (avulso) line names its item only by text, with no stock item behind it. </summary>
            public bool EhItemAvulso => !IdItemDeEstoque.HasValue;

            /// <summary>
            /// Gets or sets the name of the nome do item.
            /// </summary>
            /// <value>The name of the nome do item.</value>
            public string NomeDoItem { get => nomeDoItem; set { if (string.Equals(nomeDoItem, value, StringComparison.Ordinal)) return; nomeDoItem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoItem))); } }

            /// <summary>
            /// Gets or sets the especificacao.
            /// </summary>
            /// <value>The especificacao.</value>
            public string Especificacao { get => especificacao; set { if (string.Equals(especificacao, value, StringComparison.Ordinal)) return; especificacao = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Especificacao))); } }

            /// <summary>
            /// Gets or sets the referencia.
            /// </summary>
            /// <value>The referencia.</value>
            public string Referencia { get => referencia; set { if (string.Equals(referencia, value, StringComparison.Ordinal)) return; referencia = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Referencia))); } }

            /// <summary>
            /// Gets or sets the observacoes.
            /// </summary>
            /// <value>The observacoes.</value>
            public string Observacoes { get => observacoes; set { if (string.Equals(observacoes, value, StringComparison.Ordinal)) return; observacoes = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Observacoes))); } }

            /// <summary>
            /// Gets or sets the preco unitario.
            /// </summary>
            /// <value>The preco unitario.</value>
            public decimal PrecoUnitario { get => precoUnitario; set { if (decimal.Equals(precoUnitario, value)) return; precoUnitario = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(PrecoUnitario))); } }

            /// <summary>
            /// Gets or sets the valor da compra.
            /// </summary>
            /// <value>The valor da compra.</value>
            public decimal ValorDaCompra { get => valorDaCompra; set { if (decimal.Equals(valorDaCompra, value)) return; valorDaCompra = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorDaCompra))); } }

            /// <summary>
            /// Gets or sets the identifier unidade de medida.
            /// </summary>
            /// <value>The identifier unidade de medida.</value>
            public int IdUnidadeDeMedida
            {
                get { return idUnidadeDeMedida; }
                set
                {
                    if (idUnidadeDeMedida == value) return;
                    idUnidadeDeMedida = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(UnidadeDeMedida)));
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdUnidadeDeMedida)));
                    unidadeDeMedida = null;
                }
            }

            /// <summary>
            /// Gets or sets the prioridade.
            /// </summary>
            /// <value>The prioridade.</value>
            public string Prioridade { get => prioridade; set { if (string.Equals(prioridade, value, StringComparison.Ordinal)) return; prioridade = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Prioridade))); } }

            /// <summary>
            /// Gets or sets the aplicacao.
            /// </summary>
            /// <value>The aplicacao.</value>
            public string Aplicacao { get => aplicacao; set { if (string.Equals(aplicacao, value, StringComparison.Ordinal)) return; aplicacao = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Aplicacao))); } }

            /// <summary>
            /// Gets or sets the identifier item de imobilizado.
            /// </summary>
            /// <value>The identifier item de imobilizado.</value>
            public int? IdItemDeImobilizado { get => idItemDeImobilizado; set { if (idItemDeImobilizado == value) return; idItemDeImobilizado = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeImobilizado))); } }

            /// <summary>
            /// Gets or sets the referencia alternativa.
            /// </summary>
            /// <value>The referencia alternativa.</value>
            public string ReferenciaAlternativa { get => referenciaAlternativa; set { if (string.Equals(referenciaAlternativa, value, StringComparison.Ordinal)) return; referenciaAlternativa = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ReferenciaAlternativa))); } }

            /// <summary>
            /// Gets or sets the desconto.
            /// </summary>
            /// <value>The desconto.</value>
            public decimal Desconto { get => desconto; set { if (decimal.Equals(desconto, value)) return; desconto = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Desconto))); } }

            /// <summary>
            /// Gets or sets the valor bruto.
            /// </summary>
            /// <value>The valor bruto.</value>
            public decimal ValorBruto { get => valorBruto; set { if (decimal.Equals(valorBruto, value)) return; valorBruto = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorBruto))); } }

            /// <summary>
            /// Gets or sets the valor rateio desconto.
            /// </summary>
            /// <value>The valor rateio desconto.</value>
            public decimal ValorRateioDesconto { get => valorRateioDesconto; set { if (decimal.Equals(valorRateioDesconto, value)) return; valorRateioDesconto = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorRateioDesconto))); } }

            /// <summary>
            /// Gets or sets the valor unitario medio.
            /// </summary>
            /// <value>The valor unitario medio.</value>
            public decimal ValorUnitarioMedio { get => valorUnitarioMedio; set { if (decimal.Equals(valorUnitarioMedio, value)) return; valorUnitarioMedio = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorUnitarioMedio))); } }

            /// <summary>
            /// Gets or sets the destino.
            /// </summary>
            /// <value>The destino.</value>
            public string Destino { get => destino; set { if (string.Equals(destino, value, StringComparison.Ordinal)) return; destino = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Destino))); } }

            /// <summary>
            /// Gets or sets the valor nao reembolsavel.
            /// </summary>
            /// <value>The valor nao reembolsavel.</value>
            public decimal ValorNaoReembolsavel { get => valorNaoReembolsavel; set { if (decimal.Equals(valorNaoReembolsavel, value)) return; valorNaoReembolsavel = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorNaoReembolsavel))); } }

            /// <summary>
            /// Gets or sets the identifier operacao agricola.
            /// </summary>
            /// <value>The identifier operacao agricola.</value>
            public int? IdOperacaoAgricola { get => idOperacaoAgricola; set { if (idOperacaoAgricola == value) return; idOperacaoAgricola = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdOperacaoAgricola))); } }

            /// <summary>
            /// Gets or sets the identifier cultura.
            /// </summary>
            /// <value>The identifier cultura.</value>
            public int? IdCultura { get => idCultura; set { if (idCultura == value) return; idCultura = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCultura))); } }

            #endregion
        }
        #endregion
        #region Parcela
        /// <summary>
        /// Class Parcela.
        /// Implements the <see cref="BasicBO" />
        /// </summary>
        /// <seealso cref="BasicBO" />
        public class Parcela : BasicBO
        {
            #region MetodosPublicos
            /// <summary>
            /// Ordems the changed.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The e.</param>
            public void OrdemChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdOrdem = (sender as OrdemDeCompraBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as OrdemDeCompraBO).Repositorio;
                        break;
                }
            }
            #endregion
            private DateTime dataVencimento;
            private DateTime? mesDeReferencia;
            #region Properties
            // Campos primitivos privados
            private int idOrdem;
            private int numero;
            private decimal valor;

            /// <summary>
            /// Gets or sets the identifier ordem.
            /// </summary>
            /// <value>The identifier ordem.</value>
            public int IdOrdem { get => idOrdem; set { if (idOrdem == value) return; idOrdem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdOrdem))); } }

            /// <summary>
            /// Gets or sets the numero.
            /// </summary>
            /// <value>The numero.</value>
            public int Numero { get => numero; set { if (numero == value) return; numero = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Numero))); } }

            /// <summary>
            /// Gets or sets the data vencimento.
            /// </summary>
            /// <value>The data vencimento.</value>
            public DateTime DataVencimento
            {
                get { return dataVencimento; }
                set
                {
                    if (DateTime.Equals(dataVencimento, value)) return;
                    dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataVencimento)));
                }
            }

            /// <summary>
            /// Gets or sets the mes de referencia.
            /// </summary>
            /// <value>The mes de referencia.</value>
            public DateTime? MesDeReferencia
            {
                get { return mesDeReferencia; }
                set
                {
                    if (DateTime.Equals(mesDeReferencia, value)) return;
                    mesDeReferencia = value == null ? value : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(MesDeReferencia)));
                }
            }

            /// <summary>
            /// Gets or sets the valor.
            /// </summary>
            /// <value>The valor.</value>
            public decimal Valor { get => valor; set { if (decimal.Equals(valor, value)) return; valor = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Valor))); } }
            #endregion
        }
        #endregion
        #region OrigemDeItem
        /// <summary>
        /// Class OrigemDeItem.
        /// Implements the <see cref="BasicBO" />
        /// </summary>
        /// <seealso cref="BasicBO" />
        public class OrigemDeItem : BasicBO
        {
            #region MetodosPublicos
            /// <summary>
            /// Itens the changed.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The e.</param>
            public void ItemChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdItemDeOrdem = (sender as OrdemDeCompraBO.ItemBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as OrdemDeCompraBO.ItemBO).Repositorio;
                        break;
                }
            }
            #endregion
            #region Properties
            private int idItemDeOrdem;
            private int idItemDeRequisicao;
            private decimal quantidade;

            /// <summary>
            /// Gets or sets the identifier item de ordem.
            /// </summary>
            /// <value>The identifier item de ordem.</value>
            public int IdItemDeOrdem { get => idItemDeOrdem; set { if (idItemDeOrdem == value) return; idItemDeOrdem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeOrdem))); } }

            /// <summary>
            /// Gets or sets the identifier item de requisicao.
            /// </summary>
            /// <value>The identifier item de requisicao.</value>
            public int IdItemDeRequisicao { get => idItemDeRequisicao; set { if (idItemDeRequisicao == value) return; idItemDeRequisicao = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdItemDeRequisicao))); } }

            /// <summary>
            /// Gets or sets the quantidade.
            /// </summary>
            /// <value>The quantidade.</value>
            public decimal Quantidade { get => quantidade; set { if (decimal.Equals(quantidade, value)) return; quantidade = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Quantidade))); } }
            #endregion
        }
        #endregion
        #region TipoDeOrdem
        /// <summary>
        /// Gets or sets the type of the ordem.
        /// </summary>
        /// <value>The type of the ordem.</value>
        public string TipoDeOrdem { get => tipoDeOrdem; set { if (string.Equals(tipoDeOrdem, value, StringComparison.Ordinal)) return; tipoDeOrdem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoDeOrdem))); } }
        #endregion
        #region DataDeElaboracao
        /// <summary>
        /// Gets or sets the data de elaboracao.
        /// </summary>
        /// <value>The data de elaboracao.</value>
        public DateTime DataDeElaboracao { get => dataDeElaboracao; set { if (DateTime.Equals(dataDeElaboracao, value)) return; dataDeElaboracao = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataDeElaboracao))); } }
        #endregion
        #region IdEmpresa
        private int idEmpresa;
        /// <summary>
        /// Gets or sets the identifier empresa.
        /// </summary>
        /// <value>The identifier empresa.</value>
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Empresa)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdEmpresa)));
                empresa = null;
            }
        }
        #endregion
        #region IdFornecedor
        private int idFornecedor;
        /// <summary>
        /// Gets or sets the identifier fornecedor.
        /// </summary>
        /// <value>The identifier fornecedor.</value>
        public int IdFornecedor
        {
            get { return idFornecedor; }
            set
            {
                if (idFornecedor == value) return;
                idFornecedor = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Fornecedor)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdFornecedor)));
                fornecedor = null;
            }
        }
        #endregion
        #region IdMapa
        /// <summary>
        /// Gets or sets the identifier mapa.
        /// </summary>
        /// <value>The identifier mapa.</value>
        public int? IdMapa { get => idMapa; set { if (idMapa == value) return; idMapa = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdMapa))); } }
        #endregion
        #region EnderecoDeEntrega

        /// <summary>
        /// Gets or sets the endereco de entrega.
        /// </summary>
        /// <value>The endereco de entrega.</value>
        public string EnderecoDeEntrega { get => enderecoDeEntrega; set { if (string.Equals(enderecoDeEntrega, value, StringComparison.Ordinal)) return; enderecoDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(EnderecoDeEntrega))); } }
        #endregion
        #region ComplementoDeEntrega
        /// <summary>
        /// Gets or sets the complemento de entrega.
        /// </summary>
        /// <value>The complemento de entrega.</value>
        public string ComplementoDeEntrega { get => complementoDeEntrega; set { if (string.Equals(complementoDeEntrega, value, StringComparison.Ordinal)) return; complementoDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ComplementoDeEntrega))); } }
        #endregion
        #region NumeroDeEntrega
        /// <summary>
        /// Gets or sets the numero de entrega.
        /// </summary>
        /// <value>The numero de entrega.</value>
        public string NumeroDeEntrega { get => numeroDeEntrega; set { if (string.Equals(numeroDeEntrega, value, StringComparison.Ordinal)) return; numeroDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroDeEntrega))); } }
        #endregion
        #region BairroDeEntrega

        /// <summary>
        /// Gets or sets the bairro de entrega.
        /// </summary>
        /// <value>The bairro de entrega.</value>
        public string BairroDeEntrega { get => bairroDeEntrega; set { if (string.Equals(bairroDeEntrega, value, StringComparison.Ordinal)) return; bairroDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(BairroDeEntrega))); } }
        #endregion
        #region RoteiroDeEntrega
        /// <summary>
        /// Gets or sets the roteiro de entrega.
        /// </summary>
        /// <value>The roteiro de entrega.</value>
        public string RoteiroDeEntrega { get => roteiroDeEntrega; set { if (string.Equals(roteiroDeEntrega, value, StringComparison.Ordinal)) return; roteiroDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(RoteiroDeEntrega))); } }
        #endregion
        #region CidadeDeEntrega
        /// <summary>
        /// Gets or sets the cidade de entrega.
        /// </summary>
        /// <value>The cidade de entrega.</value>
        public string CidadeDeEntrega { get => cidadeDeEntrega; set { if (string.Equals(cidadeDeEntrega, value, StringComparison.Ordinal)) return; cidadeDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(CidadeDeEntrega))); } }
        #endregion
        #region EstadoDeEntrega

        /// <summary>
        /// Gets or sets the estado de entrega.
        /// </summary>
        /// <value>The estado de entrega.</value>
        public string EstadoDeEntrega { get => estadoDeEntrega; set { if (string.Equals(estadoDeEntrega, value, StringComparison.Ordinal)) return; estadoDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(EstadoDeEntrega))); } }
        #endregion
        #region CepDeEntrega
        /// <summary>
        /// Gets or sets the cep de entrega.
        /// </summary>
        /// <value>The cep de entrega.</value>
        public string CepDeEntrega { get => cepDeEntrega; set { if (string.Equals(cepDeEntrega, value, StringComparison.Ordinal)) return; cepDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(CepDeEntrega))); } }
        #endregion
        #region EnderecoDeFaturamento

        /// <summary>
        /// Gets or sets the endereco de faturamento.
        /// </summary>
        /// <value>The endereco de faturamento.</value>
        public string EnderecoDeFaturamento { get => enderecoDeFaturamento; set { if (string.Equals(enderecoDeFaturamento, value, StringComparison.Ordinal)) return; enderecoDeFaturamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(EnderecoDeFaturamento))); } }
        #endregion
        #region ComplementoDeFaturamento
        /// <summary>
        /// Gets or sets the complemento de faturamento.
        /// </summary>
        /// <value>The complemento de faturamento.</value>
        public string ComplementoDeFaturamento { get => complementoDeFaturamento; set { if (string.Equals(complementoDeFaturamento, value, StringComparison.Ordinal)) return; complementoDeFaturamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ComplementoDeFaturamento))); } }
        #endregion
        #region NumeroDeFaturamento
        /// <summary>
        /// Gets or sets the numero de faturamento.
        /// </summary>
        /// <value>The numero de faturamento.</value>
        public string NumeroDeFaturamento { get => numeroDeFaturamento; set { if (string.Equals(numeroDeFaturamento, value, StringComparison.Ordinal)) return; numeroDeFaturamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroDeFaturamento))); } }
        #endregion
        #region BairroDeFaturamento
        /// <summary>
        /// Gets or sets the bairro de faturamento.
        /// </summary>
        /// <value>The bairro de faturamento.</value>
        public string BairroDeFaturamento { get => bairroDeFaturamento; set { if (string.Equals(bairroDeFaturamento, value, StringComparison.Ordinal)) return; bairroDeFaturamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(BairroDeFaturamento))); } }
        #endregion
        #region CidadeDeFaturamento
        /// <summary>
        /// Gets or sets the cidade de faturamento.
        /// </summary>
        /// <value>The cidade de faturamento.</value>
        public string CidadeDeFaturamento { get => cidadeDeFaturamento; set { if (string.Equals(cidadeDeFaturamento, value, StringComparison.Ordinal)) return; cidadeDeFaturamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(CidadeDeFaturamento))); } }
        #endregion
        #region EstadoDeFaturamento
        /// <summary>
        /// Gets or sets the estado de faturamento.
        /// </summary>
        /// <value>The estado de faturamento.</value>
        public string EstadoDeFaturamento { get => estadoDeFaturamento; set { if (string.Equals(estadoDeFaturamento, value, StringComparison.Ordinal)) return; estadoDeFaturamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(EstadoDeFaturamento))); } }
        #endregion
        #region CepDeFaturamento
        /// <summary>
        /// Gets or sets the cep de faturamento.
        /// </summary>
        /// <value>The cep de faturamento.</value>
        public string CepDeFaturamento { get => cepDeFaturamento; set { if (string.Equals(cepDeFaturamento, value, StringComparison.Ordinal)) return; cepDeFaturamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(CepDeFaturamento))); } }
        #endregion
        #region EnderecoDeCobranca
        /// <summary>
        /// Gets or sets the endereco de cobranca.
        /// </summary>
        /// <value>The endereco de cobranca.</value>
        public string EnderecoDeCobranca { get => enderecoDeCobranca; set { if (string.Equals(enderecoDeCobranca, value, StringComparison.Ordinal)) return; enderecoDeCobranca = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(EnderecoDeCobranca))); } }
        #endregion
        #region NumeroDeCobranca
        /// <summary>
        /// Gets or sets the numero de cobranca.
        /// </summary>
        /// <value>The numero de cobranca.</value>
        public string NumeroDeCobranca { get => numeroDeCobranca; set { if (string.Equals(numeroDeCobranca, value, StringComparison.Ordinal)) return; numeroDeCobranca = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroDeCobranca))); } }
        #endregion
        #region ComplementoDeCobranca
        /// <summary>
        /// Gets or sets the complemento de cobranca.
        /// </summary>
        /// <value>The complemento de cobranca.</value>
        public string ComplementoDeCobranca { get => complementoDeCobranca; set { if (string.Equals(complementoDeCobranca, value, StringComparison.Ordinal)) return; complementoDeCobranca = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ComplementoDeCobranca))); } }
        #endregion
        #region BairroDeCobranca
        /// <summary>
        /// Gets or sets the bairro de cobranca.
        /// </summary>
        /// <value>The bairro de cobranca.</value>
        public string BairroDeCobranca { get => bairroDeCobranca; set { if (string.Equals(bairroDeCobranca, value, StringComparison.Ordinal)) return; bairroDeCobranca = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(BairroDeCobranca))); } }
        #endregion
        #region CidadeDeCobranca
        /// <summary>
        /// Gets or sets the cidade de cobranca.
        /// </summary>
        /// <value>The cidade de cobranca.</value>
        public string CidadeDeCobranca { get => cidadeDeCobranca; set { if (string.Equals(cidadeDeCobranca, value, StringComparison.Ordinal)) return; cidadeDeCobranca = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(CidadeDeCobranca))); } }
        #endregion
        #region EstadoDeCobranca
        /// <summary>
        /// Gets or sets the estado de cobranca.
        /// </summary>
        /// <value>The estado de cobranca.</value>
        public string EstadoDeCobranca { get => estadoDeCobranca; set { if (string.Equals(estadoDeCobranca, value, StringComparison.Ordinal)) return; estadoDeCobranca = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(EstadoDeCobranca))); } }
        #endregion
        #region CepDeCobranca
        /// <summary>
        /// Gets or sets the cep de cobranca.
        /// </summary>
        /// <value>The cep de cobranca.</value>
        public string CepDeCobranca { get => cepDeCobranca; set { if (string.Equals(cepDeCobranca, value, StringComparison.Ordinal)) return; cepDeCobranca = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(CepDeCobranca))); } }
        #endregion
        #region Campos auxiliares

        /// <summary>
        /// Gets or sets the inscricao estadual.
        /// </summary>
        /// <value>The inscricao estadual.</value>
        public string InscricaoEstadual { get => inscricaoEstadual; set { if (string.Equals(inscricaoEstadual, value, StringComparison.Ordinal)) return; inscricaoEstadual = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(InscricaoEstadual))); } }

        #endregion
        #region Situacao
        /// <summary>
        /// Gets or sets the situacao.
        /// </summary>
        /// <value>The situacao.</value>
        public int Situacao
        {
            get => situacao;
            set
            {
                if (situacao == value) return;
                situacao = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsAguardandoAprovacao)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsAprovada)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsCancelada)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DescricaoDaSituacao)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Situacao)));
            }
        }
        #endregion
        #region QuantidadeDeItens
        /// <summary>
        /// Gets or sets the quantidade de itens.
        /// </summary>
        /// <value>The quantidade de itens.</value>
        public int QuantidadeDeItens { get => quantidadeDeItens; set { if (quantidadeDeItens == value) return; quantidadeDeItens = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(QuantidadeDeItens))); } }
        #endregion
        #region PrazoDeEntrega

        /// <summary>
        /// Gets or sets the prazo de entrega.
        /// </summary>
        /// <value>The prazo de entrega.</value>
        public string PrazoDeEntrega { get => prazoDeEntrega; set { if (string.Equals(prazoDeEntrega, value, StringComparison.Ordinal)) return; prazoDeEntrega = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(PrazoDeEntrega))); } }
        #endregion
        #region Observacoes
        /// <summary>
        /// Gets or sets the observacoes.
        /// </summary>
        /// <value>The observacoes.</value>
        public string Observacoes { get => observacoes; set { if (string.Equals(observacoes, value, StringComparison.Ordinal)) return; observacoes = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Observacoes))); } }
        #endregion
        #region CondicaoDePagamento

        /// <summary>
        /// Gets or sets the condicao de pagamento.
        /// </summary>
        /// <value>The condicao de pagamento.</value>
        public string CondicaoDePagamento { get => condicaoDePagamento; set { if (string.Equals(condicaoDePagamento, value, StringComparison.Ordinal)) return; condicaoDePagamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(CondicaoDePagamento))); } }
        #endregion
        #region NumeroDoPedido

        /// <summary>
        /// Gets or sets the numero do pedido.
        /// </summary>
        /// <value>The numero do pedido.</value>
        public string NumeroDoPedido { get => numeroDoPedido; set { if (string.Equals(numeroDoPedido, value, StringComparison.Ordinal)) return; numeroDoPedido = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroDoPedido))); } }
        #endregion
        #region IdCultura

        /// <summary>
        /// Gets or sets the identifier cultura.
        /// </summary>
        /// <value>The identifier cultura.</value>
        public int? IdCultura { get => idCultura; set { if (idCultura == value) return; idCultura = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCultura))); } }
        #endregion
        #region Total
        /// <summary>
        /// Gets or sets the total.
        /// </summary>
        /// <value>The total.</value>
        public decimal Total { get => total; set { if (decimal.Equals(total, value)) return; total = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Total))); } }
        #endregion
        #region IdUnidadeDeNegocio
        /// <summary>
        /// Gets or sets the identifier unidade de negocio.
        /// </summary>
        /// <value>The identifier unidade de negocio.</value>
        public int? IdUnidadeDeNegocio { get => idUnidadeDeNegocio; set { if (idUnidadeDeNegocio == value) return; idUnidadeDeNegocio = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdUnidadeDeNegocio))); } }
        #endregion
        #region DadosBancarios

        /// <summary>
        /// Gets or sets the dados bancarios.
        /// </summary>
        /// <value>The dados bancarios.</value>
        public string DadosBancarios { get => dadosBancarios; set { if (string.Equals(dadosBancarios, value, StringComparison.Ordinal)) return; dadosBancarios = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(DadosBancarios))); } }
        #endregion
        #region FormaDePagamento

        /// <summary>
        /// Gets or sets the forma de pagamento.
        /// </summary>
        /// <value>The forma de pagamento.</value>
        public string FormaDePagamento { get => formaDePagamento; set { if (string.Equals(formaDePagamento, value, StringComparison.Ordinal)) return; formaDePagamento = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormaDePagamento))); } }
        #endregion
        #region Titulo

        /// <summary>
        /// Gets or sets the titulo.
        /// </summary>
        /// <value>The titulo.</value>
        public string Titulo { get => titulo; set { if (string.Equals(titulo, value, StringComparison.Ordinal)) return; titulo = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Titulo))); } }
        #endregion
        #region Paga
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="OrdemDeCompraBO"/> is paga.
        /// </summary>
        /// <value><c>true</c> if paga; otherwise, <c>false</c>.</value>
        public bool Paga { get => paga; set { if (paga == value) return; paga = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Paga))); } }
        #endregion
        #region Desconto

        /// <summary>
        /// Gets or sets the desconto.
        /// </summary>
        /// <value>The desconto.</value>
        public decimal Desconto { get => desconto; set { if (decimal.Equals(desconto, value)) return; desconto = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Desconto))); } }
        #endregion
        #region ValorBruto

        /// <summary>
        /// Gets or sets the valor bruto.
        /// </summary>
        /// <value>The valor bruto.</value>
        public decimal ValorBruto { get => valorBruto; set { if (decimal.Equals(valorBruto, value)) return; valorBruto = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorBruto))); } }
        #endregion
        #region IdMoeda
        private int idMoeda;
        /// <summary>
        /// Gets or sets the identifier moeda.
        /// </summary>
        /// <value>The identifier moeda.</value>

        public int IdMoeda
        {
            get { return idMoeda; }
            set
            {
                if (idMoeda == value) return;
                idMoeda = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DocumentoEmMoedaEstrangeira)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdMoeda)));
                if (!IdMoedaOriginal.HasValue) IdMoedaOriginal = value;
            }
        }
        #endregion
        #region IdMoedaOriginal

        /// <summary>
        /// Gets the identifier moeda original.
        /// </summary>
        /// <value>The identifier moeda original.</value>
        public int? IdMoedaOriginal { get => idMoedaOriginal; private set { if (idMoedaOriginal == value) return; idMoedaOriginal = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdMoedaOriginal))); } }
        #endregion
        #region ValorLiquidoEmMoedaCorrente

        /// <summary>
        /// Gets or sets the valor liquido em moeda corrente.
        /// </summary>
        /// <value>The valor liquido em moeda corrente.</value>
        public decimal ValorLiquidoEmMoedaCorrente { get => valorLiquidoEmMoedaCorrente; set { if (decimal.Equals(valorLiquidoEmMoedaCorrente, value)) return; valorLiquidoEmMoedaCorrente = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorLiquidoEmMoedaCorrente))); } }
        #endregion
        #region ValorDaVariacaoCambial

        /// <summary>
        /// Gets or sets the valor da variacao cambial.
        /// </summary>
        /// <value>The valor da variacao cambial.</value>
        public decimal ValorDaVariacaoCambial { get => valorDaVariacaoCambial; set { if (decimal.Equals(valorDaVariacaoCambial, value)) return; valorDaVariacaoCambial = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorDaVariacaoCambial))); } }
        #endregion
        #region ValorAtualEmMoedaCorrente

        /// <summary>
        /// Gets or sets the valor atual em moeda corrente.
        /// </summary>
        /// <value>The valor atual em moeda corrente.</value>
        public decimal ValorAtualEmMoedaCorrente { get => valorAtualEmMoedaCorrente; set { if (decimal.Equals(valorAtualEmMoedaCorrente, value)) return; valorAtualEmMoedaCorrente = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorAtualEmMoedaCorrente))); } }
        #endregion
        #region IdCiente

        /// <summary>
        /// Gets or sets the identifier ciente.
        /// </summary>
        /// <value>The identifier ciente.</value>
        public int? IdCiente { get => idCiente; set { if (idCiente == value) return; idCiente = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCiente))); } }
        #endregion
        #region Origem

        /// <summary>
        /// Gets or sets the origem.
        /// </summary>
        /// <value>The origem.</value>
        public string Origem { get => origem; set { if (string.Equals(origem, value, StringComparison.Ordinal)) return; origem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Origem))); } }
        #endregion
        #region IdOrigem
        /// <summary>
        /// Gets or sets the identifier origem.
        /// </summary>
        /// <value>The identifier origem.</value>
        public int? IdOrigem { get => idOrigem; set { if (idOrigem == value) return; idOrigem = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdOrigem))); } }
        #endregion
        #region IdEmpenho
        private int? idEmpenho;
        /// <summary>
        /// Gets or sets the identifier empenho.
        /// </summary>
        /// <value>The identifier empenho.</value>
        public int? IdEmpenho
        {
            get { return idEmpenho; }
            set
            {
                if (idEmpenho == value) return;
                idEmpenho = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Empenho)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdEmpenho)));
                empenho = null;
            }
        }
        #endregion
        #region IdAnoAgricola
        /// <summary>
        /// Gets or sets the identifier ano agricola.
        /// </summary>
        /// <value>The identifier ano agricola.</value>
        public int? IdAnoAgricola { get => idAnoAgricola; set { if (idAnoAgricola == value) return; idAnoAgricola = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdAnoAgricola))); } }
        #endregion
        #region Tag1
        /// <summary>
        /// Gets or sets the tag1.
        /// </summary>
        /// <value>The tag1.</value>
        public string Tag1 { get => tag1; set { if (string.Equals(tag1, value, StringComparison.Ordinal)) return; tag1 = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Tag1))); } }
        #endregion
        #region VariacaoPercentualPermitida
        /// <summary>
        /// Gets or sets the variacao percentual permitida.
        /// </summary>
        /// <value>The variacao percentual permitida.</value>
        public decimal VariacaoPercentualPermitida { get => variacaoPercentualPermitida; set { if (decimal.Equals(variacaoPercentualPermitida, value)) return; variacaoPercentualPermitida = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(VariacaoPercentualPermitida))); } }
        #endregion
        #region IsContratoDeServicosInterno
        /// <summary>
        /// Determines whether [is contrato de servicos interno].
        /// </summary>
        /// <value><c>true</c> if [is contrato de servicos interno]; otherwise, <c>false</c>.</value>
        public bool IsContratoDeServicosInterno { get => isContratoDeServicosInterno; set { if (isContratoDeServicosInterno == value) return; isContratoDeServicosInterno = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsContratoDeServicosInterno))); } }
        #endregion
        #region MetodosPublicos

        /// <summary>
        /// Adicionas the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AdicionaItem(ItemBO item)
        {
            Itens.Add(item);
            item.IdOrdem = Id;
            item.Repositorio = repositorio;
            PropertyChanged += item.OrdemChanged;
        }
        /// <summary>
        /// Adicionas the parcela.
        /// </summary>
        /// <param name="parcela">The parcela.</param>
        public void AdicionaParcela(Parcela parcela)
        {
            Parcelas.Add(parcela);
            parcela.IdOrdem = Id;
            parcela.Repositorio = repositorio;
            PropertyChanged += parcela.OrdemChanged;
        }
        /// <summary>
        /// Adicionas the itens.
        /// </summary>
        /// <param name="itens">The itens.</param>
        public void AdicionaItens(IEnumerable<ItemBO> itens)
        {
            foreach (var item in itens)
            {
                AdicionaItem(item);
            }
        }
        /// <summary>
        /// Adicionas the parcelas.
        /// </summary>
        /// <param name="parcelas">The parcelas.</param>
        public void AdicionaParcelas(IEnumerable<Parcela> parcelas)
        {
            foreach (var parcela in parcelas)
            {
                AdicionaParcela(parcela);
            }
        }
        /// <summary>
        /// Adicionas as origens.
        /// </summary>
        /// <param name="origens">As origens.</param>
        public void AdicionaOrigens(IEnumerable<OrigemDeItem> origens)
        {
            var origensPorIdDeItem = origens.ToLookup(o => o.IdItemDeOrdem);
            foreach (var item in Itens)
            {
                var origensDoItem = origensPorIdDeItem[item.Id];
                if (origensDoItem.Any()) item.AdicionaOrigens(origensDoItem);
            }
        }
        /// <summary>
        /// Atualizas the specified ordem.
        /// </summary>
        /// <param name="ordemDTO">The ordem.</param>
        public void Atualiza(OrdemDeCompraDTO ordemDTO)
        {
            #region Parte nao acessivel ao usuario
            BairroDeEntrega = ordemDTO.EnderecoDeEntrega.Bairro;
            CepDeEntrega = ordemDTO.EnderecoDeEntrega.Cep;
            CidadeDeEntrega = ordemDTO.EnderecoDeEntrega.Cidade;
            ComplementoDeEntrega = ordemDTO.EnderecoDeEntrega.Complemento;
            EnderecoDeEntrega = ordemDTO.EnderecoDeEntrega.Logradouro;
            EstadoDeEntrega = ordemDTO.EnderecoDeEntrega.Estado;
            NumeroDeEntrega = ordemDTO.EnderecoDeEntrega.Numero;
            BairroDeFaturamento = ordemDTO.EnderecoDeFaturamento.Bairro;
            CepDeFaturamento = ordemDTO.EnderecoDeFaturamento.Cep;
            CidadeDeFaturamento = ordemDTO.EnderecoDeFaturamento.Cidade;
            ComplementoDeFaturamento = ordemDTO.EnderecoDeFaturamento.Complemento;
            EnderecoDeFaturamento = ordemDTO.EnderecoDeFaturamento.Logradouro;
            EstadoDeFaturamento = ordemDTO.EnderecoDeFaturamento.Estado;
            NumeroDeFaturamento = ordemDTO.EnderecoDeFaturamento.Numero;
            BairroDeCobranca = ordemDTO.EnderecoDeCobranca.Bairro;
            CepDeCobranca = string.IsNullOrEmpty(ordemDTO.EnderecoDeCobranca.Cep) ? string.Empty : ordemDTO.EnderecoDeCobranca.Cep.Replace("-", "");
            CidadeDeCobranca = ordemDTO.EnderecoDeCobranca.Cidade;
            ComplementoDeCobranca = ordemDTO.EnderecoDeCobranca.Complemento;
            EnderecoDeCobranca = ordemDTO.EnderecoDeCobranca.Logradouro;
            EstadoDeCobranca = ordemDTO.EnderecoDeCobranca.Estado;
            NumeroDeCobranca = ordemDTO.EnderecoDeCobranca.Numero;
            #endregion
            CondicaoDePagamento = ordemDTO.CondicaoDePagamento;
            DadosBancarios = ordemDTO.DadosBancarios;
            DataDeElaboracao = ordemDTO.Data;
            Desconto = ordemDTO.Desconto;
            FormaDePagamento = ordemDTO.FormaDePagamento;
            IdAnoAgricola = ordemDTO.IdAnoAgricola;
            IdCiente = ordemDTO.IdCliente;
            IdCultura = ordemDTO.IdCultura;
            IdEmpenho = ordemDTO.IdEmpenho;
            IdEmpresa = ordemDTO.Empresa.Id;
            IdFornecedor = ordemDTO.Fornecedor.Id;
            IdMapa = ordemDTO.IdMapa;
            IdMoeda = ordemDTO.IdMoeda;
            IdUnidadeDeNegocio = ordemDTO.IdUnidadeDeNegocio;
            InscricaoEstadual = ordemDTO.InscricaoEstadual;
            IsContratoDeServicosInterno = ordemDTO.IsContratoDeServicosInterno;
            NumeroDoPedido = ordemDTO.NumeroDoPedido;
            Observacoes = ordemDTO.Observacoes;
            PrazoDeEntrega = ordemDTO.PrazoDeEntrega;
            QuantidadeDeItens = ordemDTO.Itens.Count;
            RoteiroDeEntrega = ordemDTO.Roteiro;
            Situacao = (ordemDTO.Aprovar) ? (int)SituacaoDeOrdemDeCompra.Aprovada : ordemDTO.IdOrdem == 0 ? (int)SituacaoDeOrdemDeCompra.AguardandoAprovacao : Situacao;
            Tag1 = ordemDTO.Tag1;
            TipoDeOrdem = ordemDTO.TipoDeOrdem;
            Titulo = ordemDTO.Titulo;
            Total = ordemDTO.Total;
            ValorAtualEmMoedaCorrente = ordemDTO.ValorAtualEmMoedaCorrente;
            ValorDaVariacaoCambial = ordemDTO.ValorDaVariacaoCambial;
            ValorLiquidoEmMoedaCorrente = ordemDTO.ValorLiquidoEmMoedaCorrente;
            ValorBruto = ordemDTO.Itens.Sum(i => i.ValorBruto);
            VariacaoPercentualPermitida = ordemDTO.VariacaoPercentualPermitida;
            var dicionarioDeItens = Itens.ToDictionary(i => i.Id);
            Itens.Clear();
            foreach (var item in ordemDTO.Itens)
            {
                var itemBO = dicionarioDeItens.ContainsKey(item.Id) ? dicionarioDeItens[item.Id] : new ItemBO();
                itemBO.Aplicacao = item.Aplicacao;
                itemBO.IdCultura = item.IdCultura;
                itemBO.Desconto = item.Desconto;
                itemBO.Destino = item.Destino;
                itemBO.Especificacao = item.Especificacao;
                itemBO.IdItemDeEstoque = item.IdItemDeEstoque;
                itemBO.IdItemDeImobilizado = item.IdItemDeImobilizado;
                itemBO.IdOperacaoAgricola = item.IdOperacaoAgricola;
                itemBO.IdOrdem = item.IdOrdem;
                itemBO.IdUnidadeDeMedida = item.IdUnidadeDeMedida;
                itemBO.NomeDoItem = item.NomeDoItem;
                itemBO.Observacoes = item.Observacoes;
                itemBO.PrecoUnitario = item.PrecoUnitario.GetValueOrDefault();
                itemBO.Prioridade = item.Prioridade;
                itemBO.Quantidade = item.Quantidade;
                itemBO.Referencia = item.Referencia;
                itemBO.ReferenciaAlternativa = item.ReferenciaAlternativa;
                itemBO.ValorBruto = item.ValorBruto;
                itemBO.ValorDaCompra = item.ValorDaCompra;
                itemBO.ValorNaoReembolsavel = item.ValorNaoReembolsavel;
                itemBO.ValorRateioDesconto = item.ValorRateioDesconto;
                itemBO.ValorUnitarioMedio = item.ValorUnitarioMedio;

                itemBO.RemoveOrigens(itemBO.Origens);
                foreach (var origem in item.Origens)
                {
                    var origemBO = new OrigemDeItem { Id = origem.Id, IdItemDeOrdem = origem.IdItemDeOrdem, IdItemDeRequisicao = origem.IdItemDeRequisicao, Quantidade = origem.Quantidade };
                    itemBO.AdicionaOrigem(origemBO);
                }
                AdicionaItem(itemBO);
            }
            var dicionarioDeParcelas = Parcelas.ToDictionary(p => p.Id);
            Parcelas.Clear();
            foreach (var parcela in ordemDTO.Parcelas)
            {
                var parcelaBO = dicionarioDeParcelas.ContainsKey(parcela.IdParcela) ? dicionarioDeParcelas[parcela.IdParcela] : new Parcela();
                parcelaBO.DataVencimento = parcela.DataVencimento;
                parcelaBO.MesDeReferencia = parcela.MesDeReferencia;
                parcelaBO.IdOrdem = parcela.IdOrdemDeCompra;
                parcelaBO.Numero = parcela.NumeroParcela;
                parcelaBO.Valor = parcela.Valor;
                AdicionaParcela(parcelaBO);
            }
            if (ordemDTO.DocumentoEmMoedaEstrangeira != null)
            {
                documentoEmMoedaEstrangeira = DocumentoEmMoedaEstrangeira ?? new DocumentoEmMoedaEstrangeiraBO();
                documentoEmMoedaEstrangeira.Atualiza(ordemDTO.DocumentoEmMoedaEstrangeira);
            }
        }
        /// <summary>
        /// Atualizas as percentagens de desconto dornevo.
        /// </summary>
        /// <param name="percentagemDeDescontoPecas">The percentagem de desconto pecas.</param>
        /// <param name="percentagemDeDescontoServicos">The percentagem de desconto servicos.</param>
        public void AtualizaPercentagensDeDescontoDORNEVO(decimal percentagemDeDescontoPecas, decimal percentagemDeDescontoServicos)
        {
            var idItemDePecas = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");
            var idItemDeServicos = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS");
            foreach (var item in Itens)
            {
                if (item.IdItemDeEstoque != idItemDePecas && item.IdItemDeEstoque != idItemDeServicos) continue;
                item.Desconto = (item.IdItemDeEstoque == idItemDePecas) ? decimal.Round(item.ValorBruto * percentagemDeDescontoPecas / 100, 2) : decimal.Round(item.ValorBruto * percentagemDeDescontoServicos / 100, 2);
                item.ValorDaCompra = item.ValorBruto - item.Desconto;
                item.ValorUnitarioMedio = (item.Quantidade == 0) ? 0 : decimal.Round(item.ValorDaCompra / item.Quantidade, 2);
            }
            ValorBruto = Itens.Sum(i => i.ValorBruto);
            Total = Itens.Sum(i => i.ValorDaCompra);
            ValorAtualEmMoedaCorrente = Total;
            ValorLiquidoEmMoedaCorrente = Total;
            var somaDasParcelas = Parcelas.Sum(p => p.Valor);
            var diferenca = Total - somaDasParcelas;
            if (Parcelas.Any()) Parcelas.First().Valor += diferenca;
        }
        /// <summary>
        /// Generates the solicitacoes de aprovacao.
        /// </summary>
        /// <param name="idsUsuarios">The ids usuarios.</param>
        /// <returns>List&lt;ParametrosParaEMail&gt;.</returns>
        public List<ParametrosParaEMail> GeraSolicitacoesDeAprovacao(IEnumerable<int> idsUsuarios)
        {
            var verificaParcelasVencidas = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA");
            if (verificaParcelasVencidas)
            {
                var parcelasVencidas = Parcelas.Where(p => p.DataVencimento < DateTime.Today).ToList();
                if (parcelasVencidas.Any()) throw new Exception(string.Format("A ordem possui {0} parcela(s) vencida(s)!", parcelasVencidas.Count));
            }

            var modelo = repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", IdEmpresa);
            if (modelo == null) throw new Exception("Modelo de e-mail de solicitação não encontrado!");
            modelo.Repositorio = repositorio;
            var urlBase = repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE");
            if (string.IsNullOrEmpty(urlBase)) throw new Exception("Url base não parametrizada!");
            var usuarios = repositorio.Usuarios.ListaUsuarios(idsUsuarios);
            if (usuarios.Count != idsUsuarios.Count()) throw new Exception("Usuário(s) de destino não encontrado(s)!");
            var lista = new List<ParametrosParaEMail>();
            foreach (var usuario in usuarios)
            {
                var parametros = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = modelo.Assunto.Replace("[Número da OC]", Id.ToString()).Replace("[Número do Pedido]", NumeroDoPedido),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modelo.Texto,
                };
                parametros.Texto = parametros.Texto.Replace("\n", "<br/>");
                parametros.Texto = parametros.Texto.Replace("[Número da OC]", Id.ToString());
                parametros.Texto = parametros.Texto.Replace("[Número do Pedido]", this.NumeroDoPedido);
                parametros.Texto = parametros.Texto.Replace("[Link]", string.Format("<a href={0}/Documentos/OrdensDeCompras/FormularioDeAprovacao/{1}/{2}/{3}>Ver detalhes da ordem</a>", urlBase, repositorio.DatabaseName, Uid, usuario.Id));
                parametros.Texto += "</body>";
                lista.Add(parametros);
            }
            return lista;
        }
        /// <summary>
        /// Aprovas the specified usuario.
        /// </summary>
        /// <param name="usuario">The usuario.</param>
        /// <returns>EventoBO.</returns>
        public EventoBO Aprova(UsuarioBO usuario)
        {
            if (IsCancelada) throw new Exception(string.Format("A ordem {0:#} está cancelada!", Id));
            if (Id > 0 && IsAprovada) throw new Exception(string.Format("A ordem {0:#} já foi aprovada!", Id));
            var verificaParcelasVencidas = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA");
            if (verificaParcelasVencidas)
            {
                var parcelasVencidas = Parcelas.Where(p => p.DataVencimento < DateTime.Today).ToList();
                if (parcelasVencidas.Any()) throw new Exception(string.Format("A ordem {0:#} possui {1} parcela(s) vencida(s)!", Id, parcelasVencidas.Count));
            }
            if (IsAprovacaoPorAlcada && usuario.ValorAlcadaCompras < ValorLiquidoEmMoedaCorrente) throw new Exception("Alçada insuficiente!");
            if (IsRequerDuplaAlcada && IsJaPossuiPrimeiraAprovacao && Aprovacoes.First().NomeDoUsuario == usuario.Nome) throw new Exception("Não é permitida dupla aprovação pelo mesmo usuário!");
            if (!IsAprovacaoPorAlcada || !IsRequerDuplaAlcada || IsJaPossuiPrimeiraAprovacao) Situacao = (int)SituacaoDeOrdemDeCompra.Aprovada;
            var eventoDTO = new OrdemDeCompraAprovada { IdOrdem = Id, IdAprovador = usuario.Id, NomeDoAprovador = usuario.Nome };
            return new EventoBO
            {
                Classe = "OrdemDeCompraAprovada",
                Dados = JsonConvert.SerializeObject(eventoDTO),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuario.Id,
                Origem = "OrdemDeCompraBO",
                Repositorio = Repositorio
            };
        }
        /// <summary>
        /// Executado depois da aprovacao
        /// </summary>
        /// <param name="nomeDoAprovador">The nome do aprovador.</param>
        public void ReportaAprovacao(string nomeDoAprovador)
        {
            try
            {
                var transacoes = repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", Id);
                var transacao = transacoes.Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO").OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacao == null) return;
                var destinatario = repositorio.Usuarios.Consulta(transacao.NomeDoUsuario);
                if (destinatario == null || string.IsNullOrWhiteSpace(destinatario.Email)) return;
                var modelo = repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", IdEmpresa);
                if (modelo == null) return;
                modelo.Repositorio = repositorio;
                var parametros = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { destinatario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = string.Format("Ordem de compra {0} aprovada", Id),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>",
                };
                parametros.Texto += string.Format("Ordem: {0}<br/>", Id);
                parametros.Texto += "Pedido: " + NumeroDoPedido + "<br/>";
                parametros.Texto += "Fornecedor: " + Fornecedor.Nome + "<br/>";
                parametros.Texto += "Aprovador: " + nomeDoAprovador + "<br/>";
                parametros.Texto += "</body>";
                new EmailSender().Send(parametros);
            }
            catch { }
        }
        /// <summary>
        /// Cancelas this instance.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Ordem já cancelada!
        /// or
        /// Sem permissão para cancelar ordens já aprovadas!
        /// </exception>
        public void Cancela()
        {
            if (IsCancelada) throw new Exception("Ordem já cancelada!");
            if (IsAprovada)
            {
                var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                var permissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 145);// 145 = Ordens de compras
                if (permissao == null) throw new Exception("Sem permissão para cancelar ordens já aprovadas!");
            }
            //Desassociando a ordem da requisicao
            foreach (var item in Itens)
            {
                item.RemoveOrigens(item.Origens);
            }
            Situacao = (int)SituacaoDeOrdemDeCompra.Cancelada;
        }
        /// <summary>
        /// Validas the empenho.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Número da nota de empenho não informado!
        /// or
        /// Ordem fora do período de vigência do empenho!
        /// or
        /// Saldo do empenho insuficiente para compras de peças!
        /// or
        /// Saldo do empenho insuficiente para compras de serviços!
        /// </exception>
        public void ValidaEmpenho()
        {
            if (!IdEmpenho.HasValue) throw new Exception("Número da nota de empenho não informado!");
            if (DataDeElaboracao < Empenho.DataInicioVigencia || DataDeElaboracao > Empenho.DataTerminoVigencia) throw new Exception("Ordem fora do período de vigência do empenho!");
            if (Empenho.SaldoPecas <= 0) throw new Exception("Saldo do empenho insuficiente para compras de peças!");
            if (Empenho.SaldoServicos <= 0) throw new Exception("Saldo do empenho insuficiente para compras de serviços!");
        }
        /// <summary>
        /// Contems the item.
        /// </summary>
        /// <param name="idItemDeOrdem">The identifier item de ordem.</param>
        /// <returns><c>true</c> if [contains the item] [the specified identifier item de ordem]; otherwise, <c>false</c>.</returns>
        public bool ContemItem(int idItemDeOrdem)
        {
            var idsDosItens = Itens.Select(i => i.Id);
            return idsDosItens.Contains(idItemDeOrdem);
        }
        #endregion
        #region ExtendedPropertiesDependentes
        private Domain.Financeiro.ClienteFornecedorBO fornecedor;
        private EmpresaBO empresa;
        private EmpenhoBO empenho;
        private DocumentoEmMoedaEstrangeiraBO documentoEmMoedaEstrangeira;
        private List<RequisicaoDeCompraBO> requisicoes;
        private List<MedicaoDeServicoBO> medicoes;
        private List<EntregaDeCompraBO> entregas;

        /// <summary>
        /// Fornecedor por id
        /// </summary>
        /// <value>The fornecedor.</value>
        /// <exception cref="Exception">Fornecedor não encontrado!</exception>
        public Domain.Financeiro.ClienteFornecedorBO Fornecedor
        {
            get
            {
                if (fornecedor != null) return fornecedor;
                fornecedor = repositorio.ClientesFornecedores.Consulta(idFornecedor);
                if (fornecedor == null) throw new Exception("Fornecedor não encontrado!");
                fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
                return fornecedor;
            }
        }
        /// <summary>
        /// Gets the empresa.
        /// </summary>
        /// <value>The empresa.</value>
        /// <exception cref="Exception">
        /// Repositório não disponível!
        /// or
        /// Empresa não encontrada!
        /// </exception>
        public EmpresaBO Empresa
        {
            get
            {
                if (empresa != null) return empresa;
                if (repositorio == null) throw new Exception("Repositório não disponível!");
                empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }
        /// <summary>
        /// Gets the empenho.
        /// </summary>
        /// <value>The empenho.</value>
        public EmpenhoBO Empenho
        {
            get
            {
                if (empenho != null) return empenho;
                if (idEmpenho == null) return null;
                empenho = repositorio.Empenhos.ConsultaEmpenho(idEmpenho.Value);
                empenho.Repositorio = repositorio;
                return empenho;
            }
        }
        /// <summary>
        /// Gets the documento em moeda estrangeira.
        /// </summary>
        /// <value>The documento em moeda estrangeira.</value>
        public DocumentoEmMoedaEstrangeiraBO DocumentoEmMoedaEstrangeira
        {
            get
            {
                if (documentoEmMoedaEstrangeira != null) return documentoEmMoedaEstrangeira;
                if (IdMoeda == 1) return null;
                if (Id == 0) return null;
                documentoEmMoedaEstrangeira = repositorio.DocumentosEmMoedaEstrangeira.Consulta("Ordem de Compra", Id);
                if (documentoEmMoedaEstrangeira != null) documentoEmMoedaEstrangeira.Repositorio = repositorio;
                return documentoEmMoedaEstrangeira;
            }
        }
        #endregion
        #region ListasDependentes

        /// <summary>
        /// Gets the requisicoes.
        /// </summary>
        /// <value>The requisicoes.</value>
        public List<RequisicaoDeCompraBO> Requisicoes
        {
            get
            {
                if (requisicoes != null) return requisicoes;
                var idsDeItensDeRequisicao = new List<int>();
                foreach (var item in Itens)
                {
                    if (item.Origens == null) continue;
                    if (!item.Origens.Any()) continue;
                    idsDeItensDeRequisicao.AddRange(item.Origens.Select(o => o.IdItemDeRequisicao));
                }
                if (!idsDeItensDeRequisicao.Any()) return requisicoes = new List<RequisicaoDeCompraBO>();
                requisicoes = repositorio.RequisicoesDeCompras.ListaRequisicoesContendo(idsDeItensDeRequisicao);
                repositorio.Associa(requisicoes);
                return requisicoes;
            }
        }
        /// <summary>
        /// Gets the medicoes.
        /// </summary>
        /// <value>The medicoes.</value>
        public List<MedicaoDeServicoBO> Medicoes
        {
            get
            {
                if (medicoes != null) return medicoes;
                medicoes = repositorio.MedicoesDeServicos.ListaMedicoesDeOrdemDeCompra(Id);
                repositorio.Associa(medicoes);
                return medicoes;
            }
        }
        /// <summary>
        /// Gets the entregas.
        /// </summary>
        /// <value>The entregas.</value>
        public List<EntregaDeCompraBO> Entregas
        {
            get
            {
                if (entregas != null) return entregas;
                entregas = repositorio.EntregasDeCompras.ListaEntregasDeOrdemDeCompra(Id);
                repositorio.Associa(entregas);
                return entregas;
            }
        }

        /// <summary>
        /// Gets the aprovacoes.
        /// </summary>
        /// <value>The aprovacoes.</value>
        public List<TransacaoRealizadaBO> Aprovacoes
        {
            get
            {
                var transacoes = repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", Id);
                return transacoes.Where(t => t.Transacao == "APROVAÇÃO").ToList();
            }
        }


        #endregion

        #region Calculados
        /// <summary>
        /// Gets the itens.
        /// </summary>
        /// <value>The itens.</value>
        public List<ItemBO> Itens { get; } = new List<ItemBO>();
        /// <summary>
        /// Gets the parcelas.
        /// </summary>
        /// <value>The parcelas.</value>
        public List<Parcela> Parcelas { get; } = new List<Parcela>();
        /// <summary>
        /// Gets a value indicating whether this instance is aguardando aprovacao.
        /// </summary>
        /// <value><c>true</c> if this instance is aguardando aprovacao; otherwise, <c>false</c>.</value>
        public bool IsAguardandoAprovacao { get { return Situacao == (int)SituacaoDeOrdemDeCompra.AguardandoAprovacao; } }
        /// <summary>
        /// Gets a value indicating whether this instance is aprovada.
        /// </summary>
        /// <value><c>true</c> if this instance is aprovada; otherwise, <c>false</c>.</value>
        public bool IsAprovada { get { return Situacao == (int)SituacaoDeOrdemDeCompra.Aprovada; } }
        /// <summary>
        /// Gets a value indicating whether this instance is cancelada.
        /// </summary>
        /// <value><c>true</c> if this instance is cancelada; otherwise, <c>false</c>.</value>
        public bool IsCancelada { get { return Situacao == (int)SituacaoDeOrdemDeCompra.Cancelada; } }
        /// <summary>
        /// Gets the descricao da situacao.
        /// </summary>
        /// <value>The descricao da situacao.</value>
        public string DescricaoDaSituacao { get { return DescriptionEnum.GetDescription((SituacaoDeOrdemDeCompra)Situacao); } }
        /// <summary>
        /// Gets the ids itens.
        /// </summary>
        /// <value>The ids itens.</value>
        public List<int> IdsItens { get { return Itens == null ? new List<int>() : Itens.Where(i => i.Id > 0).Select(i => i.Id).ToList(); } }

        private int ? tipoDeAprovacaoRequerida;
        /// <summary>
        /// Recupera a configuração da empresa de a aprovação não deverá ser feita por alçadas (0), ou deverá ser feita por alçadas com uma aprovação (1), ou deverá ser feita por alçadas com duas aprovações (2).
        /// </summary>
        /// <value>The tipo de aprovacao requerida.</value>
        public int TipoDeAprovacaoRequerida
        {
            get
            {
                if (tipoDeAprovacaoRequerida != null) return tipoDeAprovacaoRequerida.Value;
                tipoDeAprovacaoRequerida = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ALCADA_APROVACAO_COMPRAS");
                if (tipoDeAprovacaoRequerida < 0) tipoDeAprovacaoRequerida = 0; if (tipoDeAprovacaoRequerida > 2) tipoDeAprovacaoRequerida = 2; // tratanto valores inválidos
                return tipoDeAprovacaoRequerida.Value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether [is aprovacao por alcada].
        /// </summary>
        /// <value><c>true</c> if [is aprovacao por alcada]; otherwise, <c>false</c>.</value>
        public bool IsAprovacaoPorAlcada { get { return TipoDeAprovacaoRequerida > 0; } }
        /// <summary>
        /// Gets a value indicating whether [is requer dupla alcada].
        /// </summary>
        /// <value><c>true</c> if [is requer dupla alcada]; otherwise, <c>false</c>.</value>
        public bool IsRequerDuplaAlcada { get { return TipoDeAprovacaoRequerida == 2; } }
        /// <summary>
        /// Gets a value indicating whether [is ja possui primeira aprovacao].
        /// </summary>
        /// <value><c>true</c> if [is ja possui primeira aprovacao]; otherwise, <c>false</c>.</value>
        public bool IsJaPossuiPrimeiraAprovacao { get { return Aprovacoes.Any(); } }
        #endregion
        #region Campos privados

        // Campos primitivos privados

        private string tipoDeOrdem;

        private DateTime dataDeElaboracao;

        private int? idMapa;

        private string enderecoDeEntrega;

        private string complementoDeEntrega;

        private string numeroDeEntrega;

        private string bairroDeEntrega;

        private string roteiroDeEntrega;

        private string cidadeDeEntrega;

        private string estadoDeEntrega;

        private string cepDeEntrega;

        private string enderecoDeFaturamento;

        private string complementoDeFaturamento;

        private string numeroDeFaturamento;

        private string bairroDeFaturamento;

        private string cidadeDeFaturamento;

        private string estadoDeFaturamento;

        private string cepDeFaturamento;

        private string enderecoDeCobranca;

        private string numeroDeCobranca;

        private string complementoDeCobranca;

        private string bairroDeCobranca;

        private string cidadeDeCobranca;

        private string estadoDeCobranca;

        private string cepDeCobranca;

        private string inscricaoEstadual;

        private int situacao;

        private int quantidadeDeItens;

        private string prazoDeEntrega;

        private string observacoes;

        private string condicaoDePagamento;

        private string numeroDoPedido;

        private int? idCultura;

        private decimal total;

        private int? idUnidadeDeNegocio;

        private string dadosBancarios;

        private string formaDePagamento;

        private string titulo;

        private bool paga;

        private decimal desconto;

        private decimal valorBruto;

        private int? idMoedaOriginal;

        private decimal valorLiquidoEmMoedaCorrente;

        private decimal valorDaVariacaoCambial;

        private decimal valorAtualEmMoedaCorrente;

        private int? idCiente;

        private string origem;

        private int? idOrigem;

        private int? idAnoAgricola;

        private string tag1;

        private decimal variacaoPercentualPermitida;

        private bool isContratoDeServicosInterno;
        #endregion
    }
    #endregion
}
