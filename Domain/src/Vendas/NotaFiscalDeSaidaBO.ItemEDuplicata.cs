/*
 * Defines the item, installment (Duplicata) and volume types nested in the outbound invoice
 * business object, with the rules that check them before saving. Most setters return early when
 * the value is unchanged, assign it, and raise PropertyChanged with a JsonLabels key, so listeners
 * hear only real changes. Item and Duplicata subscribe their NotaChanged handlers to the invoice's
 * PropertyChanged, which copies the invoice Id and repository into them. Origin crops (lavouras)
 * subscribe in turn to their item's changes. Related records are loaded lazily through the shared
 * repositorio and cached. Each Valida gathers every message and throws them together as one
 * Exception.
 */
using Constants.Enums;
using Constants;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Vendas;
using Infra;
using MobileDataTransfer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Domain.Vendas
{
    public partial class NotaFiscalDeSaidaBO : BasicBO
    {
        public partial class Item : BasicBO
        {
            /// <summary>
            /// Backing fields are hidden from the debugger so that watch windows show the notifying
            /// properties instead.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string motivoDesoneracaoIcms;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal percDiferimentoIcms;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string codigoBeneficioFiscalUF;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? idImovelRural;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool isIsentoDeRetencoes;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal percReducaoBcIcms;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string cEnqIpi;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string cstIpi;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal aliquotaIpi;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private CodificacaoContabilBO codificacaoDoDebito;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private CodificacaoContabilBO codificacaoDoCredito;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private NotaFiscalDeSaidaBO nota;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)] private MovimentoDeEstoqueBO movimentoDeEstoque;
            /// <summary>
            /// Uses an ordinal comparison, so a change in letter case counts as a change and raises
            /// the notification, while null replaced by null raises nothing.
            /// </summary>
            public string MotivoDesoneracaoIcms
            {
                get { return motivoDesoneracaoIcms; }
                set
                {
                    if (string.Equals(motivoDesoneracaoIcms, value, StringComparison.Ordinal)) return;
                    motivoDesoneracaoIcms = value;
                    RaisePropertyChanged(JsonLabels.MotivoDesoneracaoIcms);
                }
            }

            /// <summary>
            /// decimal.Equals compares numeric value, so setting 1.0 over 1.00 raises no
            /// notification even though the scale differs.
            /// </summary>
            public decimal PercDiferimentoIcms
            {
                get { return percDiferimentoIcms; }
                set
                {
                    if (decimal.Equals(percDiferimentoIcms, value)) return;
                    percDiferimentoIcms = value;
                    RaisePropertyChanged(JsonLabels.PercDiferimentoIcms);
                }
            }

            public string CodigoBeneficioFiscalUF
            {
                get { return codigoBeneficioFiscalUF; }
                set
                {
                    if (string.Equals(codigoBeneficioFiscalUF, value, StringComparison.Ordinal)) return;
                    codigoBeneficioFiscalUF = value;
                    RaisePropertyChanged(JsonLabels.CodigoBeneficioFiscalUF);
                }
            }

            /// <summary>
            /// Nullable.Equals treats null and null as equal, but null to 0 counts as a change and
            /// notifies.
            /// </summary>
            public int? IdImovelRural
            {
                get { return idImovelRural; }
                set
                {
                    if (Nullable.Equals(idImovelRural, value)) return;
                    idImovelRural = value;
                    RaisePropertyChanged(JsonLabels.IdImovelRural);
                }
            }

            public bool IsIsentoDeRetencoes
            {
                get { return isIsentoDeRetencoes; }
                set
                {
                    if (isIsentoDeRetencoes == value) return;
                    isIsentoDeRetencoes = value;
                    RaisePropertyChanged(JsonLabels.IsIsentoDeRetencoes);
                }
            }

            public decimal PercReducaoBcIcms
            {
                get { return percReducaoBcIcms; }
                set
                {
                    if (decimal.Equals(percReducaoBcIcms, value)) return;
                    percReducaoBcIcms = value;
                    RaisePropertyChanged(JsonLabels.PercReducaoBcIcms);
                }
            }

            public string CEnqIpi
            {
                get { return cEnqIpi; }
                set
                {
                    if (string.Equals(cEnqIpi, value, StringComparison.Ordinal)) return;
                    cEnqIpi = value;
                    RaisePropertyChanged(JsonLabels.CEnqIpi);
                }
            }

            public string CstIpi
            {
                get { return cstIpi; }
                set
                {
                    if (string.Equals(cstIpi, value, StringComparison.Ordinal)) return;
                    cstIpi = value;
                    RaisePropertyChanged(JsonLabels.CstIpi);
                }
            }

            public decimal AliquotaIpi
            {
                get { return aliquotaIpi; }
                set
                {
                    if (decimal.Equals(aliquotaIpi, value)) return;
                    aliquotaIpi = value;
                    RaisePropertyChanged(JsonLabels.AliquotaIpi);
                }
            }

            /// <summary>
            /// object.Equals uses the type's own Equals, so assigning a different instance that
            /// compares equal is ignored and raises nothing.
            /// </summary>
            public CodificacaoContabilBO CodificacaoDoDebito
            {
                get { return codificacaoDoDebito; }
                set
                {
                    if (object.Equals(codificacaoDoDebito, value)) return;
                    codificacaoDoDebito = value;
                    RaisePropertyChanged(JsonLabels.CodificacaoDoDebito);
                }
            }

            public CodificacaoContabilBO CodificacaoDoCredito
            {
                get { return codificacaoDoCredito; }
                set
                {
                    if (object.Equals(codificacaoDoCredito, value)) return;
                    codificacaoDoCredito = value;
                    RaisePropertyChanged(JsonLabels.CodificacaoDoCredito);
                }
            }

            /// <summary>
            /// Converts the quantity to kilograms with the unit's factor and rounds to whole
            /// kilograms using decimal.Round's default banker's rounding. For example, 12.5 units
            /// with factor 60 gives 750, and 2.5 kg rounds to 2. It returns zero when the unit has
            /// no factor or the factor is 0. Reading it loads UnidadeDeMedida.
            /// </summary>
            public decimal PesoEmKg
            {
                get
                {
                    return UnidadeDeMedida.FatorDeConversaoParaKg != null && UnidadeDeMedida.FatorDeConversaoParaKg != 0 ? decimal.Round(Quantidade * UnidadeDeMedida.FatorDeConversaoParaKg.Value, 0) : decimal.Zero;
                }
            }

            public NotaFiscalDeSaidaBO Nota
            {
                get
                {
                    return nota;
                }
                // Also raises ItemDeConfirmacaoDeEntrega, because that value is looked up through
                // Nota.
                internal set
                {
                    if (object.Equals(nota, value)) return;
                    nota = value;
                    RaisePropertyChanged(JsonLabels.ItemDeConfirmacaoDeEntrega);
                    RaisePropertyChanged(JsonLabels.Nota);
                }
            }

            /// <summary>
            /// The list is getter-only, but it can still be changed directly. Go through
            /// AdicionaLavouraDeOrigem and RemoveLavouraDeOrigem so that subscriptions and
            /// percentages stay in step.
            /// </summary>
            public List<LavouraDeOrigem> LavourasDeOrigem { get; } = new List<LavouraDeOrigem>();

            /// <summary>
            /// Returns null when no item id is set and returns the cached instance once loaded.
            /// Otherwise it queries the repository and throws if the id has no record. The loaded
            /// object inherits this item's repository only if it has none of its own.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (_idItem == null) return null;
                    if (_itemDeEstoque != null) return _itemDeEstoque;
                    _itemDeEstoque = repositorio.ItensDeEstoque.Consulta(_idItem.Value);
                    if (_itemDeEstoque == null)
                        throw new Exception($"Item de estoque {_idItem.Value} não encontrado!");
                    _itemDeEstoque.Repositorio = _itemDeEstoque.Repositorio ?? repositorio;
                    return _itemDeEstoque;
                }
            }

            /// <summary>
            /// Uses the same lazy pattern as ItemDeEstoque. Valida reads this getter, so an id with
            /// no contract makes validation throw this message instead of collecting it.
            /// </summary>
            public ContratoDeVendaDeGraosBO ContratoDeVendaDeGraos
            {
                get
                {
                    if (_idContratoDeVendaDeGraos == null) return null;
                    if (_contratoDeVendaDeGraos != null) return _contratoDeVendaDeGraos;
                    _contratoDeVendaDeGraos = repositorio.ContratosDeVendaDeGraos.Consulta(_idContratoDeVendaDeGraos.Value);
                    if (_contratoDeVendaDeGraos == null)
                        throw new Exception($"Contrato de venda {_idContratoDeVendaDeGraos.Value} não encontrado!");
                    _contratoDeVendaDeGraos.Repositorio = _contratoDeVendaDeGraos.Repositorio ?? repositorio;
                    return _contratoDeVendaDeGraos;
                }
            }

            /// <summary>
            /// Uses the same lazy pattern, loading through ConsultaUnidade. PesoEmKg and the
            /// fixed-price check in Valida both depend on it.
            /// </summary>
            public UnidadeDeMedidaBO UnidadeDeMedida
            {
                get
                {
                    if (_idUnidadeDeMedida == null) return null;
                    if (_unidadeDeMedida != null) return _unidadeDeMedida;
                    _unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(_idUnidadeDeMedida.Value);
                    if (_unidadeDeMedida == null)
                        throw new Exception($"Unidade de medida {_idUnidadeDeMedida.Value} não encontrada!");
                    _unidadeDeMedida.Repositorio = _unidadeDeMedida.Repositorio ?? repositorio;
                    return _unidadeDeMedida;
                }
            }

            public MovimentoDeEstoqueBO MovimentoDeEstoque
            {
                get { return movimentoDeEstoque; }
                set
                {
                    if (object.Equals(movimentoDeEstoque, value)) return;
                    movimentoDeEstoque = value;
                    RaisePropertyChanged(JsonLabels.MovimentoDeEstoque);
                }
            }

            /// <summary>
            /// Checks the cache before the id. Unlike the getters above, a missing record returns
            /// null without throwing, and because null is not cached, every later read queries
            /// again.
            /// </summary>
            public LocalDeArmazenagemBO LocalDeArmazenagem
            {
                get
                {
                    if (_localDeArmazenagem != null) return _localDeArmazenagem;
                    if (_idLocalDeArmazenagem == null) return null;
                    _localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(_idLocalDeArmazenagem.Value);
                    if (_localDeArmazenagem != null)
                        _localDeArmazenagem.Repositorio = _localDeArmazenagem.Repositorio ?? repositorio;
                    return _localDeArmazenagem;
                }
            }

            /// <summary>
            /// Finds the delivery-confirmation line whose IdItemDeNota equals this item's Id. It
            /// needs Nota to be set and throws when the invoice has no confirmation. A null match
            /// is not cached, so the search repeats on each read.
            /// </summary>
            public ConfirmacaoDeEntregaBO.Item ItemDeConfirmacaoDeEntrega
            {
                get
                {
                    if (_itemDeConfirmacaoDeEntrega == null)
                    {
                        if (Nota.ConfirmacaoDeEntrega == null) throw new Exception("Confirmação de entrega não encontrada!");
                        _itemDeConfirmacaoDeEntrega = Nota.ConfirmacaoDeEntrega.Itens.FirstOrDefault(i => i.IdItemDeNota == Id);
                    }
                    return _itemDeConfirmacaoDeEntrega;
                }
            }

            /// <summary>
            /// Checks the cache before the id, then loads through ConsultaLote and shares the
            /// repository as the other getters do.
            /// </summary>
            public LoteDeEstoqueBO Lote
            {
                get
                {
                    if (_lote != null) return _lote;
                    if (_idLote == null) return null;
                    _lote = repositorio.LotesDeEstoque.ConsultaLote(_idLote.Value);
                    _lote.Repositorio = _lote.Repositorio ?? repositorio;
                    return _lote;
                }
            }

            /// <summary>
            /// Stamps the crop with this item's Id and repository and subscribes it to this item's
            /// PropertyChanged. It then spreads the percentages again across all crops. Adding the
            /// same crop twice lists it twice and subscribes it twice.
            /// </summary>
            public void AdicionaLavouraDeOrigem(LavouraDeOrigem lavoura)
            {
                LavourasDeOrigem.Add(lavoura);
                lavoura.IdItemDeNota = Id;
                lavoura.Repositorio = repositorio;
                PropertyChanged += lavoura.ItemDeNotaChanged;
                calculaPercentagemDasLavourasDeOrigem();
            }

            /// <summary>
            /// Adds crops one by one, so percentages are recalculated after each addition.
            /// </summary>
            public void AdicionaLavourasDeOrigem(IEnumerable<LavouraDeOrigem> lavouras)
            {
                foreach (LavouraDeOrigem l in lavouras)
                {
                    AdicionaLavouraDeOrigem(l);
                }
            }

            /// <summary>
            /// List.Remove drops only the first occurrence, and one handler is unsubscribed. When
            /// the list becomes empty, the recalculation returns early.
            /// </summary>
            public void RemoveLavouraDeOrigem(LavouraDeOrigem lavoura)
            {
                LavourasDeOrigem.Remove(lavoura);
                PropertyChanged -= lavoura.ItemDeNotaChanged;
                calculaPercentagemDasLavourasDeOrigem();
            }

            /// <summary>
            /// Removes crops one by one, with a recalculation after each.
            /// </summary>
            public void RemoveLavourasDeOrigem(IEnumerable<LavouraDeOrigem> lavouras)
            {
                foreach (LavouraDeOrigem l in lavouras)
                {
                    RemoveLavouraDeOrigem(l);
                }
            }

            /// <summary>
            /// Checks the item against the invoice passed in, not against the Nota property. Most
            /// problems are appended to a StringBuilder and thrown together at the end. The missing
            /// kilogram factor and lazy loads that fail throw at once and discard the messages
            /// gathered so far.
            /// </summary>
            public void Valida(string vertical, NotaFiscalDeSaidaBO nota)
            {
                StringBuilder sb = new StringBuilder();
                // A stock item is required when a storage location is set or the vertical is
                // exactly "Agrícola" (ordinal match). An id of 0 counts as missing.
                if (((IdLocalDeArmazenagem != null || vertical == "Agrícola") && (IdItem == null || IdItem.Value == 0))) sb.AppendLine("Item de estoque inválido!");
                if (Especificacoes == null || Especificacoes.Trim().Length == 0) sb.AppendLine("Especificação inválida!");
                if (IdUnidadeDeMedida == null || IdUnidadeDeMedida == 0) sb.AppendLine("Unidade de medida inválida!");
                // Account coding is checked only for natures of operation that post to accounting.
                // Outbound invoices need the credit coding, other invoices need the debit coding.
                if (nota.NaturezaDeOperacao.IsContabilizavel)
                {
                    if (nota.IsSaida)
                    {
                        // A return that moves stock, meaning one with a location, is exempt from
                        // needing a credit account.
                        bool devolucaoComEstoque = nota.IsDevolucao && IdLocalDeArmazenagem != null;
                        bool contaPreenchida = CodificacaoDoCredito != null && CodificacaoDoCredito.IdContaContabil > 0;
                        if (!devolucaoComEstoque && !contaPreenchida)
                            sb.AppendLine("Conta de crédito não informada!");
                        if (contaPreenchida)
                        {
                            // Cost center takes precedence: the business-unit check runs only when
                            // the account does not demand a cost center, so at most one of these
                            // two messages appears.
                            if (CodificacaoDoCredito.ContaContabil.ExigeCentroDeCustos && CodificacaoDoCredito.IdCentroDeCusto == null)
                                sb.AppendLine("Centro de custo não informado!");
                            if (contaPreenchida && !CodificacaoDoCredito.ContaContabil.ExigeCentroDeCustos && CodificacaoDoCredito.ContaContabil.ExigeUnidadeDeNegocios && CodificacaoDoCredito.IdUnidadeDeNegocio == null)
                                sb.AppendLine("Unidade de negócio não informada!");
                        }
                    }
                    else
                    {
                        bool contaPreenchida = CodificacaoDoDebito != null && CodificacaoDoDebito.IdContaContabil > 0;
                        if (!contaPreenchida)
                            sb.AppendLine("Conta de débito não informada!");
                        if (contaPreenchida)
                        {
                            // Mirrors the credit-side rules for the debit coding.
                            if (CodificacaoDoDebito.ContaContabil.ExigeCentroDeCustos && CodificacaoDoDebito.IdCentroDeCusto == null)
                                sb.AppendLine("Centro de custo não informado!");
                            if (contaPreenchida && !CodificacaoDoDebito.ContaContabil.ExigeCentroDeCustos && CodificacaoDoDebito.ContaContabil.ExigeUnidadeDeNegocios && CodificacaoDoDebito.IdUnidadeDeNegocio == null)
                                sb.AppendLine("Unidade de negócio não informada!");
                        }
                    }
                }

                // The nature of operation decides whether a grain sale contract must be linked.
                if (nota.NaturezaDeOperacao.IsContratoDeVendaObrigatorio && IdContratoDeVendaDeGraos == null)
                    sb.AppendLine("Contrato de venda não informado!");

                if (ContratoDeVendaDeGraos != null)
                {
                    // The session user is fetched once and used by both permission lookups below.
                    UsuarioBO usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

                    if (ContratoDeVendaDeGraos.Tipo == Constants.Constants.TipoDeContratoDeVendaDeGraos.PrecoFixo)
                    {
                        if (UnidadeDeMedida.FatorDeConversaoParaKg == null || UnidadeDeMedida.FatorDeConversaoParaKg == 0)
                            throw new Exception("A unidade " + UnidadeDeMedida.Abreviatura + " não possui fator de conversão para Kg!");

                        // The ?? applies to the quotient, so the 1 is used only if the quotient is
                        // null, which the check above rules out. For example, a price of 90 with a
                        // factor of 60 gives 1.5 per kg.
                        decimal valorPorKg = ValorUnitario / UnidadeDeMedida.FatorDeConversaoParaKg ?? 1;

                        // Both prices are compared at four decimal places. A mismatch is reported
                        // only when the user's profile lacks permission for functionality 880.
                        if (decimal.Round(valorPorKg, 4) != decimal.Round(ContratoDeVendaDeGraos.PrecoPorKg, 4))
                        {
                            PermissaoPorFuncionalidadeBO permissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 880);
                            if (permissao == null)
                                sb.AppendLine("O preço unitário informado difere do preço que consta no contrato!");
                        }
                    }

                    // Loads smaller than this system parameter are left out of every contract
                    // total below.
                    var quantidadeMinima = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("QTDE_MINIMA_ENTREGA_CONTRATOS");
                    // Finds the load this invoice already recorded in the contract, matching
                    // document type "NF Saída" and IdDocumento equal to IdNota. It uses dispatched
                    // loads when weight and grading happen at origin and confirmed loads
                    // otherwise, and gives 0 when no load matches.
                    decimal pesoDestaNotaNoContrato = ContratoDeVendaDeGraos.IsPesoEClassificacaoNaOrigem
                        ? ContratoDeVendaDeGraos.CargasExpedidas.FirstOrDefault(
                            c => c.TipoDeDocumento == "NF Saída" && c.IdDocumento == IdNota)?.Quantidade ?? 0
                        : ContratoDeVendaDeGraos.CargasConfirmadas.FirstOrDefault(
                            c => c.TipoDeDocumento == "NF Saída" && c.IdDocumento == IdNota)?.Quantidade ?? 0;

                    // Sums the qualifying loads from the same collection as above, so both figures
                    // use one basis.
                    decimal pesoExpedido = ContratoDeVendaDeGraos.IsPesoEClassificacaoNaOrigem ?
                        ContratoDeVendaDeGraos.CargasExpedidas.Where(c => c.Quantidade >= quantidadeMinima).Sum(c => c.Quantidade) :
                        ContratoDeVendaDeGraos.CargasConfirmadas.Where(c => c.Quantidade >= quantidadeMinima).Sum(c => c.Quantidade);

                    // Swaps this invoice's old load for its current weight, each counted only if
                    // it reaches the minimum. With a minimum of 1000, 50000 dispatched including
                    // this note's 20000, and a new weight of 25000, the result is 50000 - 20000 +
                    // 25000 = 55000. A new weight of 800 would add 0.
                    decimal pesoAExpedir =
                        pesoExpedido - (pesoDestaNotaNoContrato >= quantidadeMinima ? pesoDestaNotaNoContrato : decimal.Zero)
                        + (PesoEmKg >= quantidadeMinima ? PesoEmKg : decimal.Zero);

                    // Exceeding the negotiated volume is tolerated only for profiles holding
                    // permission for functionality 988.
                    if (pesoAExpedir > ContratoDeVendaDeGraos.VolumeNegociado)
                    {
                        bool temPermissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 988) != null;

                        if (!temPermissao)
                            sb.AppendLine("Quantidade superior ao saldo a entregar do contrato!");
                    }
                }

                // Messages are joined by line breaks in the order the checks ran.
                if (sb.Length > 0) throw new Exception(sb.ToString());
            }

            /// <summary>
            /// Gives each crop its share of the summed quantities, rounded to two decimals. The
            /// rounding remainder goes to the last crop so the total is exactly 100. For example,
            /// three crops of 1 each get 33.33, and the last becomes 33.34. A zero total returns
            /// early and leaves the old percentages unchanged.
            /// </summary>
            private void calculaPercentagemDasLavourasDeOrigem()
            {
                if (LavourasDeOrigem == null || !LavourasDeOrigem.Any()) return;
                decimal total = LavourasDeOrigem.Sum(l => l.Quantidade);
                if (total == decimal.Zero) return;
                foreach (LavouraDeOrigem l in LavourasDeOrigem)
                {
                    l.Percentagem = decimal.Round(l.Quantidade / total * 100, 2);
                }
                decimal resto = 100 - LavourasDeOrigem.Sum(l => l.Percentagem);
                LavourasDeOrigem.Last().Percentagem += resto;
            }

            /// <summary>
            /// Handler for the invoice's PropertyChanged, and it expects the sender to be the
            /// invoice. A new invoice Id is copied into IdNota. A new repository is passed to this
            /// item and to both account codings so their later lookups use it.
            /// </summary>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdNota = (sender as NotaFiscalDeSaidaBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as NotaFiscalDeSaidaBO).Repositorio;
                        if (CodificacaoDoCredito != null) CodificacaoDoCredito.Repositorio = repositorio;
                        if (CodificacaoDoDebito != null) CodificacaoDoDebito.Repositorio = repositorio;
                        break;
                }
            }

        }

        /// <summary>
        /// Holds one receivable installment of the invoice, linked to its invoice and to its
        /// receivable account by id, with change-notifying properties.
        /// </summary>
        public class Duplicata : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idNota;
            public int IdNota
            {
                get { return idNota; }
                set
                {
                    if (idNota == value) return;
                    idNota = value;
                    RaisePropertyChanged(JsonLabels.IdNota);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContaAReceber;
            public int IdContaAReceber
            {
                get { return idContaAReceber; }
                set
                {
                    if (idContaAReceber == value) return;
                    idContaAReceber = value;
                    RaisePropertyChanged(JsonLabels.IdContaAReceber);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroParcela;
            public string NumeroParcela
            {
                get { return numeroParcela; }
                set
                {
                    if (string.Equals(numeroParcela, value, StringComparison.Ordinal)) return;
                    numeroParcela = value;
                    RaisePropertyChanged(JsonLabels.NumeroParcela);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime dataVencimento;
            public DateTime DataVencimento
            {
                get { return dataVencimento; }
                set
                {
                    if (DateTime.Equals(dataVencimento, value)) return;
                    dataVencimento = value;
                    RaisePropertyChanged(JsonLabels.DataVencimento);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorPrincipal;
            public decimal ValorPrincipal
            {
                get { return valorPrincipal; }
                set
                {
                    if (decimal.Equals(valorPrincipal, value)) return;
                    valorPrincipal = value;
                    RaisePropertyChanged(JsonLabels.ValorPrincipal);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorDosAcrescimosAReceber;
            public decimal ValorDosAcrescimosAReceber
            {
                get { return valorDosAcrescimosAReceber; }
                set
                {
                    if (decimal.Equals(valorDosAcrescimosAReceber, value)) return;
                    valorDosAcrescimosAReceber = value;
                    RaisePropertyChanged(JsonLabels.ValorDosAcrescimosAReceber);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorDosDescontosAAplicar;
            public decimal ValorDosDescontosAAplicar
            {
                get { return valorDosDescontosAAplicar; }
                set
                {
                    if (decimal.Equals(valorDosDescontosAAplicar, value)) return;
                    valorDosDescontosAAplicar = value;
                    RaisePropertyChanged(JsonLabels.ValorDosDescontosAAplicar);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idUnidadeDeNegocio;
            public int? IdUnidadeDeNegocio
            {
                get { return idUnidadeDeNegocio; }
                set
                {
                    if (Nullable.Equals(idUnidadeDeNegocio, value)) return;
                    idUnidadeDeNegocio = value;
                    RaisePropertyChanged(JsonLabels.IdUnidadeDeNegocio);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idPrevisao;
            public int? IdPrevisao
            {
                get { return idPrevisao; }
                set
                {
                    if (Nullable.Equals(idPrevisao, value)) return;
                    idPrevisao = value;
                    RaisePropertyChanged(JsonLabels.IdPrevisao);
                }
            }

            /// <summary>
            /// The due date must lie strictly inside the SQL Server datetime range, so a default
            /// DateTime (year 1) or exactly the minimum is rejected. The principal must be greater
            /// than zero. Both failures are reported in one exception.
            /// </summary>
            public void Valida()
            {
                StringBuilder sb = new StringBuilder();
                if (DataVencimento <= (DateTime)SqlDateTime.MinValue || DataVencimento >= (DateTime)SqlDateTime.MaxValue)
                    sb.AppendLine("Vencimento incorreto!");
                if (ValorPrincipal <= decimal.Zero)
                    sb.AppendLine("Valor incorreto!");
                if (sb.Length > 0) throw new Exception(sb.ToString());
            }

            /// <summary>
            /// Keeps IdNota and the repository in step with the invoice, like the item's handler
            /// but without codings.
            /// </summary>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdNota = (sender as NotaFiscalDeSaidaBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as NotaFiscalDeSaidaBO).Repositorio;
                        break;
                }
            }

            /// <summary>
            /// Copies the receivable account's Id once it is assigned, typically after that record
            /// is saved, and expects the sender to be entity.ContaAReceber.
            /// </summary>
            public void ContaAReceberChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdContaAReceber = (sender as entity.ContaAReceber).Id;
                        break;
                }
            }
        }

        public partial class Volume : BasicBO
        {
            /// <summary>
            /// Links the volume to its invoice by id and raises a notification only on a real
            /// change.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idNota;
            public int IdNota
            {
                get { return idNota; }
                set
                {
                    if (idNota == value) return;
                    idNota = value;
                    RaisePropertyChanged(JsonLabels.IdNota);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? quantidade;
            /// <summary>
            /// Null means no count was given, and changing between null and 0 raises a
            /// notification.
            /// </summary>
            public int? Quantidade
            {
                get { return quantidade; }
                set
                {
                    if (Nullable.Equals(quantidade, value)) return;
                    quantidade = value;
                    RaisePropertyChanged(JsonLabels.Quantidade);
                }
            }

            /// <summary>
            /// These backing fields carry species, gross weight and net weight, and they are not
            /// exposed through any accessor here.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string especie;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? pesoBruto;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? pesoLiquido;
        }
    }
}
