/*
 * Builds the stock movements and accounting entries for a purchase invoice, and keeps the
 * withheld-tax payables in step with it. ContabilizaNota assembles one LancamentoContabilBO by
 * adding groups of postings chosen by TipoDeEntrada and the invoice's flags. It then checks the
 * debit total against the invoice amounts, recalculates, sets the forecast flag, validates and
 * updates the linked integration record. For sales returns, GeraMovimentosDeDevolucaoParaEstoque
 * prices the incoming stock at the average cost of the referenced outgoing invoices' movements,
 * and ContabilizaDevolucaoParaEstoque turns those movements into stock debits and CMV credits
 * split by business unit. GeraSaidasDeEstoque builds transfer outflows,
 * AtualizaContasAPagarDeImpostosRetidos creates, updates or deletes one payable per withheld tax,
 * and GeraEntregas yields deliveries for items tied to a purchase order, all through the shared
 * repositorio.
 */
using Constants;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Vendas;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Compras
{
    public partial class NotaFiscalDeCompraBO : BasicBO
    {
        // ContabilizaNota names each group of postings by its rule; the postings themselves are built
        // under other names in NotaFiscalDeCompraBO.VerificacoesEPartidas.cs and NotaFiscalDeCompraBO.PartidasContabeis.cs.
        private List<LancamentoContabilBO.Partida> ContabilizaItensClassificadosPeloUsuario() => PartidasDebitoParaItensClassificados();
        private List<LancamentoContabilBO.Partida> ContabilizaItensAEstocar() => PartidasDebitoParaItensAEstocar();
        private LancamentoContabilBO.Partida ContabilizaDespesasReembolsaveisRef() => GeraDebitoDeDespesa();
        private List<LancamentoContabilBO.Partida> ContabilizaDevolucaoDeVenda() => ApropriaCredito(IdEmpresa.Value);
        private LancamentoContabilBO.Partida ContabilizaCompraDeItensDeGestaoDeFrotas() => PartidaDebitoUmParaUm();
        private LancamentoContabilBO.Partida ContabilizaDespesasParaClienteRef() => PartidaCreditoFaturamentoAntecipado();
        private LancamentoContabilBO.Partida ContabilizaDespesasNaoReembolsaveisDeGestaoDeFrotas() => GeraDebitoDaDespesaNaoReembolsavel();
        private List<LancamentoContabilBO.Partida> ContabilizaFaturamentoAntecipado() => PartidasDebitoFaturamentoAntecipado();
        private LancamentoContabilBO.Partida ContabilizaAcobertamentoDeCF() => GeraCreditoFornecedorComCCF();
        private List<LancamentoContabilBO.Partida> ContabilizaICMSARecuperar() => GeraCreditosDeICMSARecuperarNaCompra();
        private List<LancamentoContabilBO.Partida> ContabilizaIPIARecuperar() => GeraCreditosDeIPIARecuperarNaCompra();
        /// <summary>
        /// The supplier posting flips on PossuiVinculoComClienteDORNEVO: when it is set, the
        /// posting comes from GeraCreditoFornecedor, and otherwise from GeraDebitoFornecedor.
        /// </summary>
        private LancamentoContabilBO.Partida ContabilizaContasAPagarRef() => PossuiVinculoComClienteDORNEVO ? GeraCreditoFornecedor() : GeraDebitoFornecedor();
        private LancamentoContabilBO.Partida ContabilizaAdiantamentoDeFornecedor() => ApropriaCreditoDeRecebimentoAntecipado();
        private LancamentoContabilBO.Partida ContabilizaCustoDasMercadoriasVendidas() => GeraCreditoDaDevolucaoDaVenda();
        private LancamentoContabilBO.Partida ContabilizaEntradaDeMercadoriaParaRevenda() => GeraDebitoFornecedor();
        private List<LancamentoContabilBO.Partida> ContabilizaBonificacao() => AppropriarCreditoDeBonificacaoOuDesconto();
        private LancamentoContabilBO.Partida ContabilizaCompraComCFePosteriorEmissaoDeNF() => GeraCreditoDoEstornoDaCompra();
        private List<LancamentoContabilBO.Partida> ContabilizaDesconto() => ApropriaCreditoDeDesconto();
        private LancamentoContabilBO.Partida ContabilizaRebates() => GeraCreditoRebates();
        private List<LancamentoContabilBO.Partida> ContabilizaRetencoes() => AjustaCreditoDeRetencao();
        /// <summary>
        /// AtualizaContasAPagarDeImpostosRetidos uses this when no payable exists yet for a tax,
        /// passing the parameter, origin label, IdAnoAgricola and billing form it has already
        /// resolved.
        /// </summary>
        private ContaAPagarBO CriaContaAPagarDeImpostoRetido(Retencao retencao, ParametrosDasRetencoesDeImpostosDTO.Parametro parametro, string origem, int idAnoAgricola, string formaDeCobranca) => GeraContaAPagarRetencao(retencao, parametro, origem, idAnoAgricola, formaDeCobranca);

        /// <summary>
        /// Builds one ENTRADA movement per stored item of a sales return, costed from the outgoing
        /// movements of the outgoing invoices this note references. Items without a storage
        /// location are skipped. A missing unit, or an item with no matching outgoing movement,
        /// throws, so one bad item aborts the whole list. The movements are returned to the caller
        /// without being saved here.
        /// </summary>
        public List<MovimentoDeEstoqueBO> GeraMovimentosDeDevolucaoParaEstoque(int idUsuario)
        {
            // Referenced notes without an outgoing invoice id are ignored, so a note with no such
            // references finds no movements and throws at the first stored item.
            var idsDasNotasFiscaisDeSaidaReferenciadas = NotasReferenciadas.Where(n => n.IdNotaDeSaidaReferenciada.HasValue).Select(n => n.IdNotaDeSaidaReferenciada.Value);
            var movimentosDeSaidaDasNotasFiscaisDeSaidaReferenciadas = repositorio.MovimentosDeEstoque.ListaMovimentos("Nota Fiscal de Saída", idsDasNotasFiscaisDeSaidaReferenciadas);
            var movimentosDeDevolucao = new List<MovimentoDeEstoqueBO>();

            foreach (var item in Itens)
            {
                if (item.IdLocalDeArmazenagem == null || item.IdLocalDeArmazenagem == 0)
                    continue;

                if (item.UnidadeDeMedida == null)
                    throw new Exception("Unidade de medida não encontrada!");

                // Matching is by IdItem only, so the outgoing movements of the same item are
                // pooled across every referenced invoice before the average is taken.
                var movimentosDeSaidaDoItem = movimentosDeSaidaDasNotasFiscaisDeSaidaReferenciadas.Where(m => m.IdItem == item.IdItem).ToList();
                if (!movimentosDeSaidaDoItem.Any())
                    throw new Exception("Movimentos de saída de " + item.ItemDeEstoque.Nome + " não encontrados!");

                var valorDaSaida = movimentosDeSaidaDoItem.Sum(m => m.Valor);
                var quantidadeNaUnidadePrincipalDeMedida = movimentosDeSaidaDoItem.Sum(m => m.Quantidade);
                // Falls back to 1 when the summed quantity is zero or negative, which keeps the
                // division defined; the cost then equals the total value, for example value 250
                // with quantity 0 gives a cost of 250.
                var quantidadeDaSaida = quantidadeNaUnidadePrincipalDeMedida > 0 ? quantidadeNaUnidadePrincipalDeMedida : 1;

                // Cost is in the item's main unit and rounded to 4 places, for example 1000 over
                // 40 units gives 25.0000.
                var custoMedioDoItem = decimal.Round(valorDaSaida / quantidadeDaSaida, 4);
                // The net quantity is used when it is positive, otherwise the gross Quantidade.
                var quantidadeDevolvida = item.QuantidadeLiquida > 0 ? item.QuantidadeLiquida : item.Quantidade;
                // Multiplo converts the invoice's volume unit to the stock item's main unit and is
                // 1 when they are the same. For example 3 boxes with multiplo 12 give Quantidade
                // 36, NumeroDeVolumes 3 and Valor 36 × 25 = 900.
                var multiplo = item.IdUnidade == item.ItemDeEstoque.IdUnidade ? 1 : item.UnidadeDeMedida.Multiplo;
                var quantidadeNaUnidadeDeMedida = quantidadeDevolvida * multiplo;

                // NumeroDocumento is cut to 20 characters by Truncate, while the history carries
                // the full item and supplier names in upper case.
                var movimento = new MovimentoDeEstoqueBO
                {
                    IdItem = item.IdItem.Value,
                    IdLocal = item.IdLocalDeArmazenagem.Value,
                    IdUsuario = idUsuario,
                    DataEHora = DateTime.Now,
                    Natureza = "ENTRADA",
                    NumeroDocumento = string.Format("NF {0}/{1}", NumeroNotaFiscal, SerieNotaFiscal).Truncate(20),
                    DataReferencia = DataDeEntrada,
                    Quantidade = quantidadeNaUnidadeDeMedida,
                    NumeroDeVolumes = quantidadeDevolvida,
                    IdLote = item.Lote?.Id,
                    Valor = decimal.Round(quantidadeNaUnidadeDeMedida * custoMedioDoItem, 4),
                    CustoMedio = custoMedioDoItem,
                    Historico = "DEVOLUÇÃO DE VENDA DE " + item.ItemDeEstoque.Nome + " A " + Fornecedor.Nome.ToUpper(),
                    Origem = "NotaFiscalDeFornecedor",
                    IdOrigem = Id,
                    IdUnidadeDeVolume = item.IdUnidade.Value,
                    IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
                    Multiplo = multiplo,
                    Repositorio = repositorio
                };

                movimentosDeDevolucao.Add(movimento);
            }

            return movimentosDeDevolucao;
        }

        /// <summary>
        /// Builds one SAIDA movement per item that names an origin storage location, recording a
        /// transfer out of stock. It throws on a missing item or unit, or on a unit that is neither
        /// the item's own unit nor one whose IdUnidadeBasica is the item's unit.
        /// </summary>
        public List<MovimentoDeEstoqueBO> GeraSaidasDeEstoque()
        {
            var movimentosDeSaida = new List<MovimentoDeEstoqueBO>();
            foreach (var item in ItensComIndicacaoDeLocalDeArmazenagemDeOrigem)
            {
                if (item.IdItem == null)
                    throw new Exception("Item de estoque não informado para " + item.Especificacoes + "!");
                if (item.IdUnidade == null)
                    throw new Exception("Unidade de medida não informada para " + item.Especificacoes + "!");
                if (item.UnidadeDeMedida.Id != item.ItemDeEstoque.IdUnidade && (item.UnidadeDeMedida.IdUnidadeBasica == null || item.UnidadeDeMedida.IdUnidadeBasica != item.ItemDeEstoque.IdUnidade))
                    throw new Exception("A unidade de medida " + item.UnidadeDeMedida.Abreviatura + " não é compatível com " + item.ItemDeEstoque.Unidade.Abreviatura + "!");

                // Same conversion as in the return movements: 1 for the item's own unit, otherwise
                // the unit's Multiplo.
                var multiplo = item.IdUnidade == item.ItemDeEstoque.IdUnidade ? 1 : item.UnidadeDeMedida.Multiplo;

                // CustoMedio is ValorLiquido over the quantity in the main unit rounded to 2
                // places, for example 120 over 2 volumes × 6 gives 10. Valor keeps the full
                // ValorLiquido, so value and cost stay consistent with the rounded Quantidade.
                var movimentoDeSaida = new MovimentoDeEstoqueBO
                {
                    CustoMedio = item.ValorLiquido / decimal.Round(item.Quantidade * multiplo, 2),
                    DataEHora = DateTime.Now,
                    DataReferencia = this.DataDeEntrada.Date,
                    IdItem = item.IdItem.Value,
                    IdLocal = item.IdLocalDeArmazenagemDeOrigem.Value,
                    IdOrigem = Id,
                    IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = item.IdUnidade.Value,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = multiplo,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = item.Quantidade,
                    NumeroDocumento = string.Format("NF {0}", NumeroNotaFiscal),
                    IdLote = item.Lote?.Id,
                    Origem = "NotaFiscalDeFornecedor",
                    Quantidade = decimal.Round(item.Quantidade * multiplo, 2),
                    Valor = item.ValorLiquido,
                    Repositorio = repositorio
                };
                movimentoDeSaida.Historico = string.Format("SAÍDA POR TRANSFERÊNCIA, NF {0}/{1}", NumeroNotaFiscal, SerieNotaFiscal.Trim());
                movimentosDeSaida.Add(movimentoDeSaida);
            }
            return movimentosDeSaida;
        }

        /// <summary>
        /// Returns the assembled entry, or null when the debits do not match the expected total and
        /// the user's profile lacks permission 223. A profile that has that permission gets an
        /// exception instead. The result is not saved here, apart from the integration record.
        /// </summary>
        public LancamentoContabilBO ContabilizaNota(int idUsuario)
        {
            // Keeps the id of an already linked entry, or 0 for a new one. The entry is a forecast
            // only when SituacaoDeCompraSemOrdem is set and differs from the approved code; a null
            // situation counts as final.
            var lancamento = new LancamentoContabilBO
            {
                Id = this.LancamentoContabil?.Id ?? 0,
                DataReferencia = DataDeEntrada,
                Historico = Fornecedor.Nome.Trim() + " NF " + NumeroNotaFiscal.ToString("#,##0"),
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa.Value,
                IdOrigem = Id,
                IsPrevisao = (SituacaoDeCompraSemOrdem != null && SituacaoDeCompraSemOrdem != SituacaoDeAprovacaoVO.Aprovada.Codigo),
                NumeroDocumento = this.NumeroNotaFiscal.ToString("#,##0"),
                Origem = "NotaFiscalDeFornecedor",
                Repositorio = repositorio,
            };

            // Each rule below is an independent if, so one invoice can add several groups, and the
            // order of the calls is the order of the postings. Stocked items are left out for
            // sales returns because the return groups further down cover them.
            if (ItensClassificadosPeloUsuario.Any() && !TipoDeEntrada.IsDebitoAutomatico)
                lancamento.AdicionaPartidas(ContabilizaItensClassificadosPeloUsuario());
            if (ItensAEstocar.Any() && TipoDeEntrada != TipoDeEntradaVO.DevolucaoDeVenda)
                lancamento.AdicionaPartidas(ContabilizaItensAEstocar());
            if (TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveis)
                lancamento.AdicionaPartida(ContabilizaDespesasReembolsaveisRef());
            // A sales return adds two groups: the credit appropriation here and the CMV posting
            // further down.
            if (TipoDeEntrada == TipoDeEntradaVO.DevolucaoDeVenda)
                lancamento.AdicionaPartidas(ContabilizaDevolucaoDeVenda());
            if (TipoDeEntrada == TipoDeEntradaVO.CompraGestaoDeFrotas)
                lancamento.AdicionaPartida(ContabilizaCompraDeItensDeGestaoDeFrotas());
            if (TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas)
                lancamento.AdicionaPartida(ContabilizaDespesasParaClienteRef());
            if (TipoDeEntrada == TipoDeEntradaVO.DespesasNaoReembolsaveisGestaoDeFrotas)
                lancamento.AdicionaPartida(ContabilizaDespesasNaoReembolsaveisDeGestaoDeFrotas());
            if (TipoDeEntrada == TipoDeEntradaVO.FaturamentoAntecipado)
                lancamento.AdicionaPartidas(ContabilizaFaturamentoAntecipado());
            if (TipoDeEntrada == TipoDeEntradaVO.AcobertamentoDeCF)
                lancamento.AdicionaPartida(ContabilizaAcobertamentoDeCF());
            if (ItensComICMSARecuperar.Any())
                lancamento.AdicionaPartidas(ContabilizaICMSARecuperar());
            if (ItensComIPIARecuperar.Any())
                lancamento.AdicionaPartidas(ContabilizaIPIARecuperar());
            // Only these entry kinds get the supplier payable posting; the fleet kinds get their
            // supplier posting through ContabilizaEntradaDeMercadoriaParaRevenda instead.
            if (IsCompra || IsFaturamentoAntecipado || IsDespesasReembolsaveis || IsAcobertamentoDeCF || IsServicoRecorrente || IsOutrasEntradas)
                lancamento.AdicionaPartida(ContabilizaContasAPagarRef());
            if (TipoDeEntrada == TipoDeEntradaVO.RecebimentoDeCompraJaFaturada)
                lancamento.AdicionaPartida(ContabilizaAdiantamentoDeFornecedor());
            if (TipoDeEntrada == TipoDeEntradaVO.DevolucaoDeVenda)
                lancamento.AdicionaPartida(ContabilizaCustoDasMercadoriasVendidas());
            if (TipoDeEntrada == TipoDeEntradaVO.CompraGestaoDeFrotas
             || TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas
             || TipoDeEntrada == TipoDeEntradaVO.DespesasNaoReembolsaveisGestaoDeFrotas)
                lancamento.AdicionaPartida(ContabilizaEntradaDeMercadoriaParaRevenda());
            if (TipoDeEntrada == TipoDeEntradaVO.Bonificacao)
                lancamento.AdicionaPartidas(ContabilizaBonificacao());
            if (TipoDeEntrada == TipoDeEntradaVO.CompraComCFePosteriorEmissaoDeNF)
                lancamento.AdicionaPartida(ContabilizaCompraComCFePosteriorEmissaoDeNF());
            if (ValorDoDesconto > 0)
                lancamento.AdicionaPartidas(ContabilizaDesconto());
            // Rebates need all four conditions, including a configured rebate credit account, so a
            // missing account quietly skips this posting.
            if (ValorTotalDosDescontos > 0 && PossuiVinculoComOrdemDeCompra && PossuiVinculoComClienteDORNEVO && RegraDeContabilizacaoDORNEVO.IdContaCreditoRebates.HasValue)
                lancamento.AdicionaPartida(ContabilizaRebates());
            // Withholdings on a fleet reimbursable expense instead adjust the credit inside a
            // debit already in the entry. They therefore have to run after every other group has
            // been added.
            if (Retencoes.Itens.Any() && TipoDeEntrada != TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas)
                lancamento.AdicionaPartidas(ContabilizaRetencoes());
            if (Retencoes.Itens.Any() && TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas)
                lancamento.AdicionaPartidas(AjustaCreditoNoDebitoOriginal(lancamento));

            // The entry value is the sum of its debit postings only.
            lancamento.Valor = lancamento.Debitos.Sum(l => l.ValorDebito.Value);

            // The expected total is ValorLiquido minus ValorNaoReembolsavel, plus the discounts
            // total for fleet entries, plus ValorDoDesconto, plus the total withheld. For example,
            // net 1000 with a discount of 50 and withholdings of 15 must reach debits of 1065.
            if (lancamento.Valor != ValorLiquido - ValorNaoReembolsavel + (IsEntradaDeGestaoDeFrotas ? ValorTotalDosDescontos : 0) + ValorDoDesconto + Retencoes.ValorTotal)
            {
                var usuario = repositorio.Usuarios.Consulta(idUsuario);
                var permissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 223);
                if (permissao == null)
                    return null;

                throw new Exception("Contabilização incompleta!");
            }

            // Recalculation happens only after the total check, and the forecast flag is set again
            // on the header and on every posting so that postings built by the helpers share it.
            lancamento.RecalculaDebitos();
            lancamento.RecalculaCreditos();
            lancamento.IsPrevisao = SituacaoDeCompraSemOrdem != null && SituacaoDeCompraSemOrdem != SituacaoDeAprovacaoVO.Aprovada.Codigo;
            foreach (var partida in lancamento.Partidas)
            {
                partida.IsPrevisao = SituacaoDeCompraSemOrdem != null && SituacaoDeCompraSemOrdem != SituacaoDeAprovacaoVO.Aprovada.Codigo;
            }
            lancamento.Valida();

            // Only the first integration flagged as an accounting entry receives the entry's id
            // and value and is saved.
            if (Integracoes.Any(i => i.IsLancamentoContabil))
            {
                var integracao = Integracoes.First(i => i.IsLancamentoContabil);
                integracao.IdObjeto = lancamento.Id;
                integracao.Valor = lancamento.Valor.Value;
                repositorio.IntegracoesDeNotasFiscaisDeFornecedores.SalvaIntegracao(integracao);
            }

            return lancamento;
        }

        /// <summary>
        /// Builds a separate entry for the returned stock: each movement debits its stock group's
        /// account and credits the parametrized CMV account, split across business units in
        /// proportion to the original sale. It requires that account to be configured and every
        /// referenced outgoing invoice to be found, and throws otherwise.
        /// </summary>
        public LancamentoContabilBO ContabilizaDevolucaoParaEstoque(IEnumerable<MovimentoDeEstoqueBO> movimentosDeDevolucao)
        {
            var contaContabilParaCreditoDoCMV = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CMV");
            if (contaContabilParaCreditoDoCMV == null)
                throw new Exception("Conta contábil para crédito do CMV não encontrada!");

            var idsDasNotasFiscaisDeSaidaReferenciadas = NotasReferenciadas.Where(n => n.IdNotaDeSaidaReferenciada.HasValue).Select(n => n.IdNotaDeSaidaReferenciada.Value);
            if (!idsDasNotasFiscaisDeSaidaReferenciadas.Any())
                throw new Exception("Notas fiscais de saída referenciadas não informadas!");
            var notasFiscaisDeSaida = repositorio.NotasFiscaisDeSaida.Lista(idsDasNotasFiscaisDeSaidaReferenciadas);
            // Comparing the counts catches referenced invoices that Lista did not return.
            if (notasFiscaisDeSaida.Count != idsDasNotasFiscaisDeSaidaReferenciadas.Count())
                throw new Exception("Notas fiscais de saída referenciadas não encontradas!");

            var itensDeNota = new List<NotaFiscalDeSaidaBO.Item>();

            foreach (var nota in notasFiscaisDeSaida)
            {
                // Only sale items whose credit coding carries a business unit take part in the
                // split, so Value on the group key below is always present.
                itensDeNota.AddRange(nota.Itens.Where(i => i.CodificacaoDoCredito.IdUnidadeDeNegocio.HasValue));
            }

            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = DataDeEntrada,
                Historico = "DEVOLUÇÃO DE VENDA A " + Fornecedor.Nome + " " + this.Observacao,
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa.Value,
                IdOrigem = Id,
                NumeroDocumento = this.NumeroNotaFiscal.ToString("#,##0"),
                Origem = "NotaFiscalDeFornecedorDevolucaoDeVenda",
                Repositorio = repositorio,
                Valor = movimentosDeDevolucao.Sum(m => m.Valor),
            };

            foreach (var movimento in movimentosDeDevolucao)
            {
                var partidaDebito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = movimento.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    Repositorio = repositorio,
                    ValorDebito = movimento.Valor,
                };
                lancamento.AdicionaPartida(partidaDebito);

                // For example, an item sold for 300 in unit A and 100 in unit B, with a movement
                // worth 200, yields CMV credits of 150 and 50. When no sale item matches the
                // movement's item, no credit is added for it.
                var totalPorUnidadeDeNegocio = itensDeNota
                    .Where(itemDeNota => itemDeNota.IdItem == movimento.IdItem)
                    .GroupBy(i => i.CodificacaoDoCredito.IdUnidadeDeNegocio)
                    .Select(grupo => new { IdUnidadeDeNegocio = grupo.Key.Value, Valor = grupo.Sum(i => i.ValorTotal) });
                var lista = totalPorUnidadeDeNegocio.ToList();

                var valorTotal = lista.Sum(i => i.Valor);

                foreach (var item in lista)
                {
                    var percentualDaUnidadeDeNegocio = item.Valor / valorTotal;
                    var partidaCredito = new LancamentoContabilBO.Partida
                    {
                        IdContaContabil = contaContabilParaCreditoDoCMV.Id,
                        IdUnidadeDeNegocios = item.IdUnidadeDeNegocio,
                        Repositorio = repositorio,
                        ValorCredito = movimento.Valor * percentualDaUnidadeDeNegocio,
                    };
                    lancamento.AdicionaPartida(partidaCredito);
                }

            }
            // Called with the header value after all credits are in, since the proportional
            // credits are unrounded products; the postings are consolidated only after that.
            lancamento.AjustaCreditos(lancamento.Valor.Value);
            lancamento.ConsolidaPartidas();

            return lancamento;
        }

        /// <summary>
        /// Makes the payables of this invoice's withheld taxes match Retencoes. Each tax's payable
        /// is found by its origin label, then created, refreshed or deleted. Deletion throws when
        /// the payable already has a payment.
        /// </summary>
        public void AtualizaContasAPagarDeImpostosRetidos()
        {
            List<string> origensDasContasAPagar = new List<string>() { "Retenção IR", "Retenção PIS", "Retenção COFINS", "Retenção CSLL", "Retenção ISS", "Retenção INSS" };

            var contasAPagar = repositorio.ContasAPagar.ListaContasAPagarPorOrigem(origensDasContasAPagar, this.Id);
            // ToDictionary throws on a duplicate Origem, so at most one payable per tax label is
            // expected for an invoice.
            var dicionarioDasContasAPagar = contasAPagar.ToDictionary(c => c.Origem);

            var parametros = repositorio.ParametrosDeSistema.ConsultaParametrosDasRetencoesDeImpostos();

            // The agricultural year comes from the linked entry, or else from the emission date. A
            // year that is new (Id 0) is saved and committed at once, and the cache is cleared, so
            // that its id exists before any payable is created with it.
            var anoAgricola = LancamentoContabil?.AnoAgricola;

            if (anoAgricola == null)
            {
                anoAgricola = repositorio.AnosAgricolas.ConsultaOuCriaAno(DataDeEmissao);
                if (anoAgricola.Id == 0)
                {
                    repositorio.AnosAgricolas.SalvaAno(anoAgricola);
                    repositorio.SubmitChanges();
                    repositorio.AnosAgricolas.LimpaCache();
                }
            }

            foreach (var retencao in Retencoes.Itens)
            {
                var parametro = parametros.ParametroDoImposto(retencao.NomeDoImposto);
                string origem = new Constants.Constants.OrigemDeContaAPagar().OrigemPorNomeDeImpostoRetido(retencao.NomeDoImposto);
                // The tax name maps to the same origin labels listed above; a tax without a
                // payable yet gives null.
                var contaAPagar = dicionarioDasContasAPagar.ContainsKey(origem) ? dicionarioDasContasAPagar[origem] : null;

                // A zero withholding, a fleet reimbursable expense, or a tax with no configured
                // supplier means no payable should exist, so any unpaid one is deleted and the
                // loop moves on.
                if (retencao.Valor == 0 || TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas || parametro.IdFornecedor == 0)
                {
                    if (contaAPagar != null)
                    {
                        if (contaAPagar.ValorPago > 0)
                            throw new Exception("Conta a pagar ref. " + contaAPagar.Origem + " já está paga!");
                        repositorio.ContasAPagar.ExcluiContaAPagar(contaAPagar, false);
                    }
                    continue;
                }

                if (parametro.IdFornecedor != 0)
                {
                    // New payables are created through CriaContaAPagarDeImpostoRetido. Existing
                    // ones get their date, amounts, company, supplier, business unit and notes
                    // overwritten from the current invoice.
                    if (contaAPagar == null)
                    {
                        contaAPagar = CriaContaAPagarDeImpostoRetido(retencao, parametro, origem, anoAgricola.Id, Fornecedor.FormaDeCobranca);
                        repositorio.ContasAPagar.SalvaNovaContaAPagar(contaAPagar, false);
                    }
                    else
                    {
                        contaAPagar.DataEmissao = DataDeEmissao;
                        contaAPagar.Valor = retencao.Valor;
                        contaAPagar.ValorPrincipal = retencao.Valor;

                        contaAPagar.IdEmpresa = this.IdEmpresa.Value;
                        contaAPagar.IdFornecedor = parametro.IdFornecedor;
                        contaAPagar.IdUnidadeDeNegocio = this.IdUnidadeDeNegocio;

                        contaAPagar.Observacoes = retencao.NomeDoImposto + " RETIDO NA FONTE " + Fornecedor.Nome + " - CNPJ " + Fornecedor.CpfCnpjFormatado;
                    }
                }
            }
        }
        /// <summary>
        /// Returns no deliveries for advance billing. Otherwise it loads the purchase order's units
        /// before each order-linked item builds its delivery, and skips the items that return none.
        /// </summary>
        public List<EntregaDeCompraBO> GeraEntregas()
        {
            if (TipoDeEntrada == TipoDeEntradaVO.FaturamentoAntecipado)
                return new List<EntregaDeCompraBO>();

            repositorio.NotasFiscaisDeCompra.CarregaUnidadesDeMedidaDaOrdemDeCompra(this);
            var entregas = new List<EntregaDeCompraBO>();
            foreach (var item in Itens.Where(i => i.IsVinculadoAOrdemDeCompra))
            {
                var entrega = item.GeraEntrega();
                if (entrega == null)
                    continue;
                entregas.Add(entrega);
            }
            return entregas;
        }
    }
}
