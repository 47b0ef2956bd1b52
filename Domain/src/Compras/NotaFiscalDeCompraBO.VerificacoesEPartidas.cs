/*
 * Validates a purchase invoice against its linked purchase orders and deliveries, builds the
 * integration record that exempts it from accounts payable, works out which fiscal coupons it
 * covers, and assembles the debit and credit partidas for its accounting entry. Each check loads
 * its data through the repository and throws an Exception when a rule is broken. A check returns
 * quietly when the invoice has no linked orders or no order items. Private helpers read the
 * session user's profile permissions and named system parameters on every call. The partida
 * builders share one way of writing the history text and of taking recoverable ICMS and IPI out of
 * the debited value.
 */
using Constants;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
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
        /// <summary>
        /// The collections are getter-only and created with the object, so they are never null and
        /// callers fill them in place.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();
        public RetencoesDeImpostos Retencoes { get; } = new RetencoesDeImpostos();
        public List<NotaReferenciada> NotasReferenciadas { get; } = new List<NotaReferenciada>();

        /// <summary>
        /// Applies to invoices whose orders are not recurring services, and checks that deliveries
        /// stay within the ordered quantities. It returns early when no order is linked or no
        /// invoice item points at an order item.
        /// </summary>
        public void VerificaQuantidadesDaOrdemDeCompra()
        {
            List<OrdemDeCompraBO> ordensDeCompra = repositorio.OrdensDeCompras.ListaOrdensRelacionadasANotaFiscalDeCompra(Id);
            if (!ordensDeCompra.Any()) return;
            repositorio.Associa(ordensDeCompra);

            // A single recurring-service order among the linked ones is enough to reject the whole
            // invoice, because those orders are checked by
            // VerificaOrdensDeComprasDeServicosRecorrentes.
            if (ordensDeCompra.Any(o => o.TipoDeOrdem == "Serviços recorrentes")) throw new Exception("Tipo de ordem incompatível com o tipo de entrada da nota!");

            // Distinct makes the repository query each order item only once, even when several
            // invoice items point at the same one.
            var idsItensDeOrdense = Itens.Where(i => i.IdItemDeOrdemDeCompra.HasValue).Select(i => i.IdItemDeOrdemDeCompra.Value).Distinct().ToList();
            if (!idsItensDeOrdense.Any()) return;
            var totaisEntregues = repositorio.EntregasDeCompras.ListaTotaisEntreguesPorItemDeOrdem(idsItensDeOrdense);

            // The rule is broken if any single order item's delivered total exceeds its ordered
            // quantity. A total equal to the ordered quantity passes.
            var excedente = totaisEntregues.Any(e => e.QuantidadeEntregue > e.QuantidadePedida);

            if (excedente) throw new Exception("Quantidade(s) acima da ordem de compra!");
        }

        /// <summary>
        /// Counterpart of VerificaQuantidadesDaOrdemDeCompra: every linked order must be a
        /// recurring service. Each item is then checked against the deliveries and the payment
        /// forecast for its reference month.
        /// </summary>
        public void VerificaOrdensDeComprasDeServicosRecorrentes()
        {
            List<OrdemDeCompraBO> ordensDeCompra = repositorio.OrdensDeCompras.ListaOrdensRelacionadasANotaFiscalDeCompra(Id);
            if (!ordensDeCompra.Any()) return;
            repositorio.Associa(ordensDeCompra);

            if (ordensDeCompra.Any(o => o.TipoDeOrdem != "Serviços recorrentes")) throw new Exception("Tipo de ordem incompatível com o tipo de entrada da nota!");

            var idsItensDeOrdense = Itens.Where(i => i.IdItemDeOrdemDeCompra.HasValue).Select(i => i.IdItemDeOrdemDeCompra.Value).Distinct().ToList();
            if (!idsItensDeOrdense.Any()) return;
            var entregasDeItensDeOrdem = repositorio.EntregasDeCompras.ListaEntregasDeItensDeOrdensDeCompras(idsItensDeOrdense);
            repositorio.Associa(entregasDeItensDeOrdem);
            // A lookup returns an empty sequence for a missing key, so an order item with no
            // deliveries simply finds nothing below.
            var entregasPorItemDaOrdem = entregasDeItensDeOrdem.ToLookup(e => e.IdItemDeOrdemDeCompra);

            foreach (var item in Itens)
            {
                // Items without an order item or a reference month are not checked.
                if (!item.IdItemDeOrdemDeCompra.HasValue || item.MesDeReferencia is null) continue;
                // The reference month becomes the first day of that month, because delivery and
                // installment months are compared by exact DateTime equality.
                var mesDeReferencia = new DateTime(item.MesDeReferencia.Ano, item.MesDeReferencia.Mes, 1);
                var entregaDoItemNoMes = entregasPorItemDaOrdem[item.IdItemDeOrdemDeCompra.Value].Where(e => e.MesDeReferencia == mesDeReferencia);
                // No delivery in the month means nothing to check. Exactly one delivery goes on to
                // the forecast check, and more than one is rejected as a repeated launch for that
                // month.
                if (!entregaDoItemNoMes.Any()) continue;
                if (entregaDoItemNoMes.Count() > 1) throw new Exception($"Serviço já lançado para o mês {item.MesDeReferencia.Mes}/{item.MesDeReferencia.Ano}!");

                // An item whose order item belongs to none of the loaded orders is skipped, not
                // rejected.
                var ordemDeCompra = ordensDeCompra.FirstOrDefault(o => o.ContemItem(item.IdItemDeOrdemDeCompra.Value));
                if (ordemDeCompra is null) continue;
                var previsaoFinanceira = ordemDeCompra.Parcelas.FirstOrDefault(p => p.MesDeReferencia == mesDeReferencia);
                // The order must hold an installment for that exact month, or the item cannot be
                // checked.
                if (previsaoFinanceira is null) throw new Exception($"A ordem de compra não possui previsão financeira para {mesDeReferencia.Month:00}/{mesDeReferencia.Year}!");

                // The tolerance is the installment value raised by the order's allowed percentage
                // variation. Only a value strictly above that limit fails.
                if (item.ValorFinalLiquido > previsaoFinanceira.Valor * (1 + ordemDeCompra.VariacaoPercentualPermitida / 100))
                    throw new Exception("Valor superior à previsão financeira do mês!");
            }
        }

        /// <summary>
        /// Matches on the invoice item's own Id, the same value the partida builders store in
        /// IdVinculo.
        /// </summary>
        public bool ContemItem(int idItem)
        {
            return Itens.Any(i => i.Id == idItem);
        }

        /// <summary>
        /// Returns the account of the first debit that the partida builders tagged with this item
        /// Id. It returns null when the invoice has no accounting entry or no debit is linked to
        /// the item.
        /// </summary>
        public ContaContabilBO ContaContabilSped(int idItem)
        {
            if (LancamentoContabil is null) return null;

            var creditar = LancamentoContabil.Debitos.FirstOrDefault(d => d.IdVinculo.HasValue && d.IdVinculo.Value == idItem);
            return creditar?.ContaContabil;
        }

        /// <summary>
        /// Builds, but does not save, the integration that marks the invoice as handled outside
        /// accounts payable. The guards reject an invoice already waived, already in payables, or
        /// not yet posted.
        /// </summary>
        public IntegracaoDeNotaFiscalDeFornecedorBO DispensaLancamentoEmContasAPagar()
        {
            IntegracaoDeNotaFiscalDeFornecedorBO integracao;

            if (Integracoes.Any(i => i.IsLancamentoContabil || i.IsRemessaOuTransferencia))
                throw new Exception($"Nota {NumeroNotaFiscal} já dispensada!");
            if (Integracoes.Any(i => i.IsContasAPagar))
                throw new Exception($"Nota {NumeroNotaFiscal} já lançada em contas a pagar!");
            // Remittance/transfer and sale-return invoices may be waived without an accounting
            // entry. Every other entry type needs one.
            if (TipoDeEntrada != TipoDeEntradaVO.RemessaOuTransferencia && TipoDeEntrada != TipoDeEntradaVO.DevolucaoDeVenda && LancamentoContabil is null)
                throw new Exception($"Nota {NumeroNotaFiscal} não contabilizada!");

            // A remittance records its own ValorLiquido and object 0. Any other type points at the
            // accounting entry, falling back to 0 for both when a sale return has no entry.
            integracao = new IntegracaoDeNotaFiscalDeFornecedorBO()
            {
                Data = DateTime.Today,
                IdNotaFiscal = Id,
                TipoDeIntegracao = TipoDeEntrada == TipoDeEntradaVO.RemessaOuTransferencia ? "REMESSA OU TRANSFERÊNCIA" : "LANCAMENTO CONTABIL",
                IdObjeto = TipoDeEntrada == TipoDeEntradaVO.RemessaOuTransferencia ? 0 : LancamentoContabil?.Id ?? 0,
                Valor = TipoDeEntrada == TipoDeEntradaVO.RemessaOuTransferencia ? ValorLiquido : LancamentoContabil?.Valor ?? 0M,
            };

            return integracao;
        }

        /// <summary>
        /// Compares the coupons sent in the DTO with those the invoice covers now, and returns only
        /// the coupons whose IdNotaMae changed. New ones are set to this Id and dropped ones to
        /// null. For example, sent {1,2} against associated {2,3} returns coupon 1 set to this Id
        /// and coupon 3 set to null, and leaves 2 untouched.
        /// </summary>
        public List<NotaFiscalDeCompraBO> AcobertaCuponsFiscais(NotaFiscalDeCompraDTO notaDTO)
        {
            // A null coupon list is treated as empty, which clears every current association.
            var idsCupsFiscaisInformados = notaDTO.CuponsFiscaisAcobertados == null ? new List<int>() : notaDTO.CuponsFiscaisAcobertados.Select(c => c.Id).ToList();
            var cuponsFiscaisInformados = idsCupsFiscaisInformados.Any()
                ? repositorio.NotasFiscaisDeCompra.ListaNotas(idsCupsFiscaisInformados)
                : new List<NotaFiscalDeCompraBO>();

            // A DTO with Id 0 has no saved associations yet, so the lookup is skipped.
            var cuponsFiscaisAssociados = notaDTO.Id == 0 ? new Dictionary<int, NotaFiscalDeCompraBO>() : repositorio.NotasFiscaisDeCompra.ListaCuponsFiscaisAcobertados(Id).ToDictionary(c => c.Id);

            var cuponsFiscaisParaCriarAssociacao = new List<NotaFiscalDeCompraBO>();
            foreach (var cupomInformado in cuponsFiscaisInformados)
            {
                // Remove returns true for a coupon that is already associated and takes it out of
                // the dictionary. Afterwards the dictionary holds only the coupons no longer sent.
                if (cuponsFiscaisAssociados.Remove(cupomInformado.Id)) continue;
                cupomInformado.IdNotaMae = Id;
                cuponsFiscaisParaCriarAssociacao.Add(cupomInformado);
            }
            foreach (var cuponsFiscaisParaDisassociar in cuponsFiscaisAssociados.Values)
            {
                cuponsFiscaisParaDisassociar.IdNotaMae = null;
                cuponsFiscaisParaCriarAssociacao.Add(cuponsFiscaisParaDisassociar);
            }

            return cuponsFiscaisParaCriarAssociacao;
        }

        /// <summary>
        /// With no session user the action is allowed. Otherwise the user's profile needs a
        /// permission record for the given functionality code, and the same pattern is used by
        /// ExigeRevisaoDoValorFinal and PodeRelacionarPedidosDeCompra.
        /// </summary>
        private bool UsuarioPodeAlterarNotasDeCompra()
        {
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            if (usuario is null) return true;
            var permissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 1122);
            return permissao != null;
        }

        private bool ExigeRevisaoDoValorFinal()
        {
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            if (usuario is null) return true;
            var permissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 1120);
            return permissao != null;
        }

        /// <summary>
        /// The parameter flags are read on every call, so a change to the parameter takes effect
        /// without reloading the invoice.
        /// </summary>
        private bool FornecedorSemCnpjCpfBloqueado()
        {
            return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("BLOQUEAR_FORNECEDORES_SEM_CNPJ_CPF");
        }

        private bool ClassificarTitulosPorUnidadeDeNegocio()
        {
            return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CLASSIFICAR_TITULOS_POR_UNIDADE_DE_NEGOCIO");
        }

        private bool VinculacaoPelaRaizDoCnpj()
        {
            return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("PERMITIR_VINCULACAO_DE_OC_PELA_RAIZ_DO_CNPJ");
        }

        private bool ExigeHorimetroMaiorQueZero()
        {
            return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("HORIMETRO_OBRIGATORIO_MANUTENCOES");
        }

        private bool PodeRelacionarPedidosDeCompra()
        {
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            if (usuario is null) return true;
            var permissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 122);
            return permissao != null;
        }

        /// <summary>
        /// The template comes from a parameter, or defaults to the invoice number alone.
        /// Placeholders are replaced and the result is cut to 150 characters. A null supplier name
        /// or observation just removes its placeholder. With comma grouping, invoice 12345 gives
        /// "NF 12,345".
        /// </summary>
        private string HistoricoFixo()
        {
            var modeloHistorico = repositorio.ParametrosDeSistema.ValorDeParametro("HISTORICO_NOTAS_FISCAIS_DE_ENTRADA") ?? "NF [NumeroNF]";
            var historico = modeloHistorico.Replace("[NumeroNF]", NumeroNotaFiscal.ToString("#,##0"));
            historico = historico.Replace("[NomeDoFornecedor]", Fornecedor.Nome);
            historico = historico.Replace("[Observacoes]", Observacao);
            historico = historico.Truncate(150);
            return historico;
        }

        /// <summary>
        /// Splits each user-classified item across its classification lines. Each line is debited
        /// its value minus its proportional share of recoverable ICMS and IPI, rounded to whole
        /// units. Any residue is then pushed onto the item's last debit.
        /// </summary>
        private List<LancamentoContabilBO.Partida> PartidasDebitoParaItensClassificados()
        {
            var debitos = new List<LancamentoContabilBO.Partida>();

            foreach (var item in ItensClassificadosPeloUsuario)
            {
                var unidade = !item.IdUnidade.HasValue ? null : repositorio.UnidadesDeMedida.ConsultaUnidade(item.IdUnidade.Value);
                // A zero quantity drops both the number and the unit, giving "DE
                // <specifications>", while 10 KG gives "10 KG DE <specifications>".
                var quantidade = item.Quantidade == 0M ? string.Empty : item.Quantidade.ToString("#,###.####");
                var abreviatura = item.Quantidade == 0M || unidade is null ? string.Empty : unidade.Abreviatura;
                var historico = $"{quantidade} {abreviatura} DE {item.Especificacoes}";
                // Trim runs first, so only inner line breaks become spaces.
                historico = historico.Trim().ToUpper().Replace("\n", " ");
                historico = historico.Truncate(100);

                // Tax is taken out only when it is non-zero, the invoice treats that tax as
                // recoverable and the item generates the credit.
                var valorIcmsADebitar = item.ValorIcms != decimal.Zero && IsConsiderarIcmsARecuperar && item.GeraCreditoIcms ? item.ValorIcms : decimal.Zero;
                var valorIpiADebitar = item.ValorIpi != decimal.Zero && IsConsiderarIpiARecuperar && item.GeraCreditoIpi ? item.ValorIpi : decimal.Zero;
                var debitosDoItem = new List<LancamentoContabilBO.Partida>();
                foreach (var rateio in item.ClassificacaoContabil.Itens)
                {
                    // Example: net value 100 split 50/50 with ICMS 15. Each share is Round(7.5) =
                    // 8 (banker's rounding), so each debit is 42. The total is 84 + 15 = 99, so
                    // the last debit becomes 43.
                    var proporcao = rateio.Valor / item.ValorLiquido;
                    var valorIcms = decimal.Round(proporcao * valorIcmsADebitar);
                    var valorIpi = decimal.Round(proporcao * valorIpiADebitar);
                    // Lines without an account are skipped after the shares are computed, so their
                    // value also ends up in the difference added to the last debit.
                    if (!rateio.IdContaContabil.HasValue) continue;

                    var dto = new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = rateio.IdContaContabil.Value,
                        IdCentroDeCustos = rateio.IdCentroDeCustos,
                        IdUnidadeDeNegocios = rateio.IdUnidadeDeNegocio,
                        IdClienteFornecedor = rateio.IdClienteFornecedor,
                        IdImovelRural = rateio.IdImovelRural,
                        ValorDebito = rateio.Valor - valorIcms - valorIpi,
                        TipoDeVinculo = "Item NF Fornecedor",
                        IdVinculo = item.Id,
                        Historico = historico,
                    };
                    debitosDoItem.Add(dto);
                    debitos.Add(dto);
                }

                // An item whose lines all lack an account produces no debit and no adjustment.
                if (debitosDoItem.Any())
                {
                    var valorTotalDebitado = debitosDoItem.Sum(d => d.ValorDebito.Value);
                    var valorTotalISentoDaRoundagem = valorIcmsADebitar + valorIpiADebitar;
                    var totalComIcmsDebitado = valorTotalDebitado + valorTotalISentoDaRoundagem;
                    var diferenca = item.ValorLiquido - totalComIcmsDebitado;
                    if (diferenca != 0M)
                    {
                        LancamentoContabilBO.Partida dto = debitosDoItem.Last();
                        dto.ValorDebito += diferenca;
                    }
                }
            }
            return debitos;
        }

        /// <summary>
        /// One debit per stock item, to its stock group's account, for the net value minus
        /// recoverable taxes, with no rounding step. Items without a stock item are rejected.
        /// </summary>
        private List<LancamentoContabilBO.Partida> PartidasDebitoParaItensAEstocar()
        {
            var debitos = new List<LancamentoContabilBO.Partida>();

            foreach (var item in ItensAEstocar)
            {
                if (!item.IdItem.HasValue) throw new Exception("Item de estoque não informado para " + item.Especificacoes);
                var unidade = !item.IdUnidade.HasValue ? null : repositorio.UnidadesDeMedida.ConsultaUnidade(item.IdUnidade.Value);
                var quantidade = item.Quantidade == 0M ? string.Empty : item.Quantidade.ToString("#,###.####");
                var abreviatura = item.Quantidade == 0M || unidade is null ? string.Empty : unidade.Abreviatura;
                var historico = $"{quantidade} {abreviatura} DE {item.Especificacoes}";
                historico = historico.Trim().ToUpper().Replace("\n", " ");

                var valorIcmsADebitar = item.ValorIcms != decimal.Zero && IsConsiderarIcmsARecuperar && item.GeraCreditoIcms ? item.ValorIcms : decimal.Zero;
                var valorIpiADebitar = item.ValorIpi != decimal.Zero && IsConsiderarIpiARecuperar && item.GeraCreditoIpi ? item.ValorIpi : decimal.Zero;
                // The rural property comes from the first classification line, or else from the
                // main property of the invoice's state registration.
                var idImovelRural = item.ClassificacaoContabil?.Itens?.FirstOrDefault()?.IdImovelRural ?? InscricaoEstadual?.ImovelPrincipal?.Id;
                var dto = new LancamentoContabilBO.Partida()
                {
                    Historico = historico.Truncate(100),
                    IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    IdImovelRural = idImovelRural ?? InscricaoEstadual?.ImovelPrincipal?.Id,
                    IdVinculo = item.Id,
                    TipoDeVinculo = "Item NF Fornecedor",
                    ValorDebito = item.ValorLiquido - valorIcmsADebitar - valorIpiADebitar,
                };
                debitos.Add(dto);
            }

            return debitos;
        }

        /// <summary>
        /// Goes over every invoice item, not one subset. Each item's full net value is debited to a
        /// goods-to-receive account for the supplier.
        /// </summary>
        private List<LancamentoContabilBO.Partida> PartidasDebitoFaturamentoAntecipado()
        {
            var debitos = new List<LancamentoContabilBO.Partida>();

            foreach (var item in Itens)
            {
                if (!item.IdItem.HasValue) throw new Exception("Item de estoque não informado para " + item.Especificacoes);
                // The stock group's account is preferred, and the parameterised account is the
                // fallback.
                var contaMercadoriasAReceber = item.ItemDeEstoque.GrupoDeEstoque.ContaDeMercadoriasAReceber ?? repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_FATURAMENTO_ANTECIPADO");
                if (contaMercadoriasAReceber is null) throw new Exception("Conta contábil de mercadorias a receber por faturamento antecipado não encontrada!");
                var unidade = !item.IdUnidade.HasValue ? null : item.UnidadeDeMedida;
                var quantidade = item.Quantidade == 0M ? string.Empty : item.Quantidade.ToString("#,###.####");
                var abreviatura = item.Quantidade == 0M || unidade is null ? string.Empty : unidade.Abreviatura;
                var historico = $"{quantidade} {abreviatura} DE {item.Especificacoes}";
                // Here truncation happens before trimming and line-break replacement, unlike in
                // the other builders.
                historico = historico.Truncate(100).Trim().ToUpper().Replace("\n", " ");

                var dto = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = contaMercadoriasAReceber.Id,
                    IdClienteFornecedor = IdFornecedor,
                    ValorDebito = item.ValorLiquido,
                    TipoDeVinculo = "Item NF Fornecedor",
                    IdVinculo = item.Id,
                    Historico = historico,
                };
                debitos.Add(dto);
            }

            return debitos;
        }

        /// <summary>
        /// Builds one partida on the parameterised reimbursable-expenses account. Its amount,
        /// carried in ValorDebito, is the sum of net values minus the non-reimbursable part of each
        /// item.
        /// </summary>
        private LancamentoContabilBO.Partida PartidaCreditoFaturamentoAntecipado()
        {
            var creditoDasDespesas = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REEMBOLSAR");
            if (creditoDasDespesas is null) throw new Exception("Conta de despesas a reembolsar não parametrizada!");
            var dto = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = creditoDasDespesas.Id,
                ValorDebito = Itens.Sum(item => item.ValorLiquido - item.ValorNaoReembolsavel),
                Historico = "DESPESA A REEMBOLSAR",
            };
            return dto;
        }

        /// <summary>
        /// Builds a single partida from RegraDeContabilizacaoDORNEVO for the sum of net value plus
        /// discount over all items. Cost center and business unit are filled only when the debit
        /// account requires them.
        /// </summary>
        private LancamentoContabilBO.Partida PartidaDebitoUmParaUm()
        {
            if (!RegraDeContabilizacaoDORNEVO.IdContaDebito.HasValue) throw new Exception("Conta de débito não parametrizada!");
            var contaDebito = repositorio.ContasContabeis.ConsultaConta(RegraDeContabilizacaoDORNEVO.IdContaDebito.Value);
            var debito = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = RegraDeContabilizacaoDORNEVO.IdContaDebito.Value,
                IdCentroDeCustos = contaDebito.ExigeCentroDeCustos ? RegraDeContabilizacaoDORNEVO.IdCentroDeCustos : null,
                IdUnidadeDeNegocios = contaDebito.ExigeUnidadeDeNegocios ? RegraDeContabilizacaoDORNEVO.IdUnidadeDeNegocio : null,
                ValorDebito = Itens.Sum(item => item.ValorLiquido + item.ValorDesconto),
            };
            return debito;
        }
    }
}
