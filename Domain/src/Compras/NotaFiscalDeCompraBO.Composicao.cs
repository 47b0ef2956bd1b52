/*
 * Derives filtered item lists, totals and entry-type flags for a purchase invoice, and attaches or
 * detaches its child items, withholdings and referenced notes. Each add method stamps the child
 * with this invoice's repository and Id and subscribes the child's NotaChanged handler to this
 * object's PropertyChanged. Each remove method takes the child out of its list and unsubscribes
 * it. MergeRetencoes builds on that pair: it clears all withholdings, then re-adds them. Two
 * system-parameter flags are read once and cached in nullable fields, while the other parameter
 * flags query the repository on every access.
 */
using Infra;
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infra.TypeExtension;

namespace Domain.Compras {
    public partial class NotaFiscalDeCompraBO : BasicBO {
        /// <summary>
        /// Keeps items not bound for stock whose accounting classification has at least one entry.
        /// Each list property here builds a new list per call, so adding to the result leaves Itens
        /// unchanged.
        /// </summary>
        public List<Item> ItensClassificadosPeloUsuario { get => Itens == null ? new List<Item>() : Itens.Where(i => i.Destino != "Estoque" && i.ClassificacaoContabil != null && i.ClassificacaoContabil.Itens != null && i.ClassificacaoContabil.Itens.Any()).ToList(); }
        public List<Item> ItensAEstocar { get => Itens == null ? new List<Item>() : Itens.Where(i => i.Destino == "Estoque").ToList(); }
        /// <summary>
        /// ICMS and ICMS ST are summed before the test, so an item with ValorIcms 0 and ValorIcmsSt
        /// 5 qualifies if GeraCreditoIcms is set.
        /// </summary>
        public List<Item> ItensComICMSARecuperar { get => Itens == null ? new List<Item>() : Itens.Where(i => (i.ValorIcms + i.ValorIcmsSt) > 0 && i.GeraCreditoIcms).ToList(); }
        public List<Item> ItensComIPIARecuperar { get => Itens == null ? new List<Item>() : Itens.Where(i => i.ValorIpi > 0 && i.GeraCreditoIpi).ToList(); }
        public List<Item> ManutencoesDeAtivoFixo {
            get {
                // Requires Itens to be non-null, since this property and the three after it call
                // Where or Any on it without a guard. Both maintenance destinations also need a
                // fixed-asset item id.
                var itensDeManutencoesDeAtivoFixo = Itens.Where(i => (i.Destino == "Manutenção corretiva de ativo fixo" || i.Destino == "Manutenção preventiva de ativo fixo") && i.IdItemDeImobilizado.HasValue);
                return itensDeManutencoesDeAtivoFixo.ToList();
            }
        }
        public List<Item> ItensComIndicacaoDeLocalDeArmazenagemDeOrigem => Itens.Where(i => i.IdLocalDeArmazenagemDeOrigem.HasValue).ToList();
        /// <summary>
        /// When several items carry clients, only the first item that has one decides the result.
        /// Items with other clients are ignored.
        /// </summary>
        public int? IdClienteVinculado {
            get {
                if (Itens == null)
                    return null;
                if (!Itens.Any())
                    return null;
                if (Itens.All(i => !i.IdCliente.HasValue))
                    return null;
                return Itens.First(i => i.IdCliente.HasValue).IdCliente;
            }
        }
        /// <summary>
        /// Items with no purchase-order currency are not counted, and any currency id other than 1
        /// makes this true.
        /// </summary>
        public bool PossuiVinculoComOrdensDeCompraEmMoedaEstrangeira => Itens.Any(i => i.IdMoedaDaOrdemDeCompra.HasValue && !(i.IdMoedaDaOrdemDeCompra.Value == 1));
        public decimal ValorNaoReembolsavel => Itens.Sum(i => i.ValorNaoReembolsavel);
        /// <summary>
        /// Example with ValorLiquido 100, discounts 10 and non-reimbursable 30: the fleet
        /// reimbursable type gives 80, the plain reimbursable type gives 70, and every other type,
        /// or a null type, gives 0.
        /// </summary>
        public decimal ValorReembolsavel {
            get {
                if (TipoDeEntrada == null)
                    return 0;
                if (TipoDeEntrada == Constants.VO.TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas)
                    return ValorLiquido + ValorTotalDosDescontos - ValorNaoReembolsavel;
                if (TipoDeEntrada == Constants.VO.TipoDeEntradaVO.DespesasReembolsaveis)
                    return ValorLiquido - ValorNaoReembolsavel;

                return 0;
            }
        }
        public decimal ValorLiquidoDosItens => Itens == null ? 0 : Itens.Sum(i => i.ValorLiquido);
        public decimal ValorIntegrado => Integracoes.Sum(i => i.Valor);
        /// <summary>
        /// Example: ValorLiquido 100 with integrations of 60 leaves 40. The result goes negative if
        /// integrations exceed the net value.
        /// </summary>
        public decimal SaldoAIntegrar => ValorLiquido - ValorIntegrado;
        public decimal ValorTotalDosDescontos => Itens != null && Itens.Any() ? Itens.Sum(i => i.ValorDesconto) : 0;
        public bool PossuiVinculoComOrdemDeCompra => Itens == null ? false : Itens.Any(i => i.IdItemDeOrdemDeCompra.HasValue);
        public bool PossuiVinculoComClienteDORNEVO => Itens == null ? false : Itens.Any(i => i.IdCliente.HasValue);
        /// <summary>
        /// Each item's kilograms are cast to int before summing, so the fraction is dropped per
        /// item. Two items of 0.9 kg add 0, and 2.5 units at factor 0.4 add 1. Items without a unit
        /// or a factor are skipped.
        /// </summary>
        public int PesoLiquido {
            get {
                int pesoLiquido = 0;
                foreach (var i in Itens) {
                    if (i.UnidadeDeMedida == null || !i.UnidadeDeMedida.FatorDeConversaoParaKg.HasValue)
                        continue;

                    pesoLiquido += (int)(i.Quantidade * i.UnidadeDeMedida.FatorDeConversaoParaKg);
                }

                return pesoLiquido;
            }
        }
        /// <summary>
        /// The text is cut by Truncate(255) before cleaning. Replacing characters keeps the length,
        /// so trimming only shortens it. Line feeds, carriage returns and pipes become spaces. Null
        /// or empty input yields null.
        /// </summary>
        public string InformacoesComplementaresSemCaracteresDeControle => string.IsNullOrEmpty(InformacoesComplementares) 
            ? null
            : InformacoesComplementares.Truncate(255).Trim().Replace("\n", " ").Replace("\r", " ").Replace("|", " ").Trim();
        /// <summary>
        /// Read from system parameters on every access, unlike the cached ICMS and IPI flags below.
        /// </summary>
        public bool IsVerticalAgricola => repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL") == "Agrícola";
        public bool IsSpedAtivado => repositorio.ParametrosDeSistema.ValorDeParametroAsBool("SPED_FISCAL_ICMS_IPI_ATIVADO");
        public bool IsCompra => IdTipoDeEntrada == Constants.VO.TipoDeEntradaVO.Compra.Id;
        public bool IsFaturamentoAntecipado => IdTipoDeEntrada == Constants.VO.TipoDeEntradaVO.FaturamentoAntecipado.Id;
        public bool IsDespesasReembolsaveis => IdTipoDeEntrada == Constants.VO.TipoDeEntradaVO.DespesasReembolsaveis.Id;
        public bool IsAcobertamentoDeCF => IdTipoDeEntrada == Constants.VO.TipoDeEntradaVO.AcobertamentoDeCF.Id;
        public bool IsOutrasEntradas => IdTipoDeEntrada == Constants.VO.TipoDeEntradaVO.OutrasEntradas.Id;
        /// <summary>
        /// Compares the TipoDeEntrada objects themselves, while IsCompra and the other checks above
        /// compare IdTipoDeEntrada with the constant's Id.
        /// </summary>
        public bool IsEntradaDeGestaoDeFrotas => TipoDeEntrada == Constants.VO.TipoDeEntradaVO.CompraGestaoDeFrotas
            || TipoDeEntrada == Constants.VO.TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas
            || TipoDeEntrada == Constants.VO.TipoDeEntradaVO.DespesasNaoReembolsaveisGestaoDeFrotas;
        public bool IsCfopDeEntradaObrigatorio => IsSpedAtivado && CodigoDocumentoFiscalIcms != null;
        /// <summary>
        /// Caches the result in isConsiderarIcmsARecuperar on first access, so a later change to
        /// the parameter is not seen by this instance. A value above zero turns the flag on.
        /// </summary>
        public bool IsConsiderarIcmsARecuperar {
            get {
                if (isConsiderarIcmsARecuperar.HasValue)
                    return isConsiderarIcmsARecuperar.Value;

                isConsiderarIcmsARecuperar = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CONTA_CONTABIL_ICMS_A_RECUPERAR") > 0;
                return isConsiderarIcmsARecuperar.Value;
            }
        }
        public bool IsConsiderarIpiARecuperar {
            get {
                if (isConsiderarIpiARecuperar.HasValue)
                    return isConsiderarIpiARecuperar.Value;

                isConsiderarIpiARecuperar = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CONTA_CONTABIL_IPI_A_RECUPERAR") > 0;
                return isConsiderarIpiARecuperar.Value;
            }
        }
        public bool IsDeveGerarDispensaAutomaticaDeContasAPagar => TipoDeEntrada == Constants.VO.TipoDeEntradaVO.Bonificacao
                                                                || TipoDeEntrada == Constants.VO.TipoDeEntradaVO.DevolucaoDeVenda
                                                                || TipoDeEntrada == Constants.VO.TipoDeEntradaVO.RecebimentoDeCompraJaFaturada
                                                                || TipoDeEntrada == Constants.VO.TipoDeEntradaVO.RemessaOuTransferencia
                                                                || TipoDeEntrada == Constants.VO.TipoDeEntradaVO.CompraComCFePosteriorEmissaoDeNF;
        public bool IsDevolucaoDeVenda => TipoDeEntrada == Constants.VO.TipoDeEntradaVO.DevolucaoDeVenda;
        public bool IsRemessaOuTransferencia => TipoDeEntrada == Constants.VO.TipoDeEntradaVO.RemessaOuTransferencia;
        public bool IsServicoRecorrente => IdTipoDeEntrada == Constants.VO.TipoDeEntradaVO.ServicosRecorrentes.Id;

        /// <summary>
        /// The item receives the repository, this invoice's current Id and a back-reference, and
        /// then listens to this invoice's property changes. Adding the same item twice duplicates
        /// both the list entry and the subscription.
        /// </summary>
        public void AdicionaItem(Item item) {
            item.Repositorio = repositorio;
            item.IdNota = Id;
            item.NotaFiscal = this;

            PropertyChanged += item.NotaChanged;
            Itens.Add(item);
        }

        /// <summary>
        /// Unlike AdicionaItem, no back-reference to the invoice is set on the withholding.
        /// </summary>
        public void AdicionaRetencao(Retencao retencao) {
            retencao.Repositorio = repositorio;
            retencao.IdNota = Id;

            PropertyChanged += retencao.NotaChanged;
            Retencoes.Itens.Add(retencao);
        }

        public void AdicionaNotaReferenciada(NotaReferenciada notaReferenciada) {
            notaReferenciada.Repositorio = repositorio;
            notaReferenciada.IdNota = Id;

            PropertyChanged += notaReferenciada.NotaChanged;
            NotasReferenciadas.Add(notaReferenciada);
        }

        public void AdicionaItens(IEnumerable<Item> itens) {
            foreach (Item item in itens)
                AdicionaItem(item);
        }

        public void AdicionaRetencoes(IEnumerable<Retencao> retencoes) {
            foreach (Retencao retencao in retencoes)
                AdicionaRetencao(retencao);
        }

        public void AdicionaNotasReferenciadas(IEnumerable<NotaReferenciada> notasReferenciadas) {
            foreach (NotaReferenciada notaReferenciada in notasReferenciadas)
                AdicionaNotaReferenciada(notaReferenciada);
        }

        /// <summary>
        /// Any exception from removal or unsubscription is swallowed. Unsubscribing a handler that
        /// was never added has no effect, so removing an absent item does nothing.
        /// </summary>
        public void RemoveItem(Item item) {
            try {
                Itens.Remove(item);
                PropertyChanged -= item.NotaChanged;
            }
            catch { }
        }

        public void RemoveRetencao(Retencao retencao) {
            try {
                Retencoes.Itens.Remove(retencao);
                PropertyChanged -= retencao.NotaChanged;
            }
            catch { }
        }

        public void RemoveNotaReferenciada(NotaReferenciada notaReferenciada) {
            try {
                NotasReferenciadas.Remove(notaReferenciada);
                PropertyChanged -= notaReferenciada.NotaChanged;
            }
            catch { }
        }

        public void RemoveItens() {
            // Iterates over a copy because RemoveItem modifies Itens, and changing a list while
            // enumerating it directly would throw.
            var itensAExcluir = Itens.ToList();

            foreach (Item item in itensAExcluir)
                RemoveItem(item);
        }

        public void RemoveRetencoes() {
            var retencoesAExcluir = Retencoes.Itens.ToList();

            foreach (Retencao retencao in retencoesAExcluir)
                RemoveRetencao(retencao);
        }

        public void RemoveNotasReferenciadas() {
            var notasReferenciadasExcluidas = NotasReferenciadas.ToList();

            foreach (var notaReferenciada in notasReferenciadasExcluidas)
                RemoveNotaReferenciada(notaReferenciada);
        }

        /// <summary>
        /// Rebuilds the withholding list so it holds one entry per tax name: the existing
        /// withholding when the name already had one, otherwise a new entry. Every existing
        /// withholding is removed first and the matching ones are added back.
        /// Duplicate names produce duplicate new entries, and an empty list leaves no withholdings.
        /// </summary>
        public void MergeRetencoes(IEnumerable<string> nomesDosImpostos) {

            // The snapshot is taken before RemoveRetencoes empties the list, so existing
            // withholdings can be found and reused below.
            var retencoesExistentes = Retencoes.Itens.ToList();

            RemoveRetencoes();

            foreach (string nomeDoImposto in nomesDosImpostos) {

                var retencao = retencoesExistentes.FirstOrDefault(r => r.NomeDoImposto == nomeDoImposto);

                // A reused withholding keeps its earlier values and is only attached and
                // subscribed again.
                if (retencao != null) {
                    AdicionaRetencao(retencao);
                    continue;
                }

                retencao = new Retencao();

                AdicionaRetencao(retencao);

                retencao.NomeDoImposto = nomeDoImposto;
            }
        }

        //Método que calcula o valor líquido dos itens da nota fiscal em moeda estrangeira
        //Este procedimento é apenas para itens que possuem vinculo com uma OC
        public void CalculaValorEmMoedaEstrangeira() {
            // Items are updated in place, one by one.
            foreach (var item in Itens) {
                // Only items that have both their own unit and the purchase-order unit are
                // converted.
                if (!(item.IdUnidade.HasValue && item.IdUnidadeDeMedidaDaOrdemDeCompra.HasValue))
                    continue;

                // A missing currency id becomes 0 here, which is not 1. So items without a
                // currency still go on to the conversion.
                if (item.IdMoedaDaOrdemDeCompra.GetValueOrDefault() == 1)
                    continue;

                var unidadeDeMedidaDaOrdemDeCompra = repositorio.UnidadesDeMedida.ConsultaUnidade(item.IdUnidadeDeMedidaDaOrdemDeCompra.GetValueOrDefault());

                // Throwing stops the loop, and items processed before this one keep their new
                // values.
                if (unidadeDeMedidaDaOrdemDeCompra == null)
                    throw new Exception("Unidade de medida do item da ordem de compra não encontrada!");

                // Items whose purchase-order unit has a Multiplo of 0 keep their previous
                // foreign-currency value.
                if (unidadeDeMedidaDaOrdemDeCompra.Multiplo == 0)
                    continue;

                // The quantity is expressed in the purchase-order unit before the foreign-currency
                // value is computed from it.
                var quantidadeEquivalente = item.CalculaQuantidadeEquivalente(item.UnidadeDeMedida, unidadeDeMedidaDaOrdemDeCompra);

                item.ValorLiquidoEmMoedaEstrangeira = item.CalculaValorEmMoedaEstrangeira(quantidadeEquivalente);
            }
        }
    }
}
