/*
 * Turns an outgoing invoice into a double-entry accounting entry (LancamentoContabilBO) in one of
 * three ways: a sale, a purchase return or an entry note. Each method fills the entry header from
 * the note. It then adds a client or parametrized account partida on one side and item partidas on
 * the other, plus tax pairs when the CONTABILIZAR_IMPOSTOS_NF_SAIDA parameter is on. Finally it
 * sets Valor to the sum of debits and calls Valida. Parameters, accounts and taxes are read
 * through repositorio, and Cliente, NaturezaDeOperacao and IdAnoAgricola must be loaded before any
 * method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Infra.TypeExtension;

namespace Domain.Vendas
{
    public partial class NotaFiscalDeSaidaBO : BasicBO
    {
        #region .: Campos :.

        /// <summary>
        /// The item, duplicate, volume, event and referenced-note lists are created with the object
        /// and have no setter, so they are empty rather than null until filled.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();
        public List<Duplicata> Duplicatas { get; } = new List<Duplicata>();
        public List<Volume> Volumes { get; } = new List<Volume>();
        public List<Evento> Eventos { get; } = new List<Evento>();
        public List<NotaReferenciada> NotasReferenciadas { get; } = new List<NotaReferenciada>(); 
        public List<int> IdsFaturas { get; } = new List<int>(); 

        #endregion

        #region .: Construtores :.

        public NotaFiscalDeSaidaBO()
        {
        }

        #endregion

        #region .: Métodos :.

        /// <summary>
        /// Sale entry: one debit on the client's account for the note total, and credits grouped by
        /// item account and business unit, plus tax pairs when enabled.
        /// </summary>
        public LancamentoContabilBO ContabilizaVenda()
        {
            // IdAnoAgricola.Value throws InvalidOperationException when the crop year is null,
            // before any other check runs.
            var contabilidade = new LancamentoContabilBO()
            {
                DataReferencia = DataDeSaida.Date,
                Historico = GeraHistorico(),
                IdAnoAgricola = IdAnoAgricola.Value,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "Nota Fiscal de Saída",
                Repositorio = this.repositorio
            };

            if (!Cliente.IdContaCliente.HasValue)
            {
                throw new Exception("Cliente não possui uma conta contábil vinculada!");
            }

            // Example: ValorLiquido 1000 and ValorIcms10 180 give a client debit of 1180.
            contabilidade.AdicionaPartida(new LancamentoContabilBO.Partida()
            {
                IdContaContabil = Cliente.IdContaCliente.Value,
                IdClienteFornecedor = IdCliente,
                ValorDebito = ValorLiquido + ValorIcms10
            });

            foreach (var item in Itens)
                {
                    // Items share a credit partida when both account and business unit match. Cost
                    // center, rural property and service contract then come from the first item of
                    // the group, so later items with other cost centers fold into it.
                    var partida =
                        contabilidade.Creditos.FirstOrDefault(
                            c =>
                            c.IdContaContabil == item.CodificacaoDoCredito.IdContaContabil &&
                            (c.IdUnidadeDeNegocios == item.CodificacaoDoCredito.IdUnidadeDeNegocio));

                    if (partida == null)
                    {
                        partida = new LancamentoContabilBO.Partida()
                        {
                            IdContaContabil = item.CodificacaoDoCredito.IdContaContabil,
                            IdCentroDeCustos = item.CodificacaoDoCredito.IdCentroDeCusto,
                            IdImovelRural = item.IdImovelRural,
                            IdUnidadeDeNegocios = item.CodificacaoDoCredito.IdUnidadeDeNegocio,
                            IdVinculo = item.IdContratoDeServicos,
                            TipoDeVinculo = item.IdContratoDeServicos.HasValue ? "Contrato de serviços" : null,
                            ValorCredito = 0
                        };
                        contabilidade.AdicionaPartida(partida);
                    }
                    // Each item adds its net value, plus its ICMS ST only when its CST is the
                    // substitution-10 code. For example, items of 500 and 300 on one account, the
                    // first CST 10 with 90 of ST, give 890.
                    partida.ValorCredito += item.ValorLiquido + (item.CstIcms == Constants.VO.CstIcmsVO.SubstituicaoTributaria10.Codigo ? item.ValorIcmsSt : 0);
                }

                // Taxes are read only when the parameter is on; otherwise impostos stays null and
                // the block below is skipped.
                var contabilizaImpostos = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_IMPOSTOS_NF_SAIDA");
                var impostos = contabilizaImpostos ? repositorio.Impostos.ListaImpostos(IdEmpresa) : null;

                if (impostos != null)
                {
                    foreach (var item in Itens)
                    {
                        // ICMS
                        if (item.ValorIcms != decimal.Zero)
                        {
                            // Each non-zero tax adds a debit on the tax's debit account with the
                            // item's business unit and a credit of the same value on its provision
                            // account, keeping the entry balanced. IdUnidadeDeNegocio.Value throws
                            // when the item has no business unit.
                            contabilidade.AdicionaPartida(geraDebitoDeImposto(impostos, "ICMS", item.ValorIcms, item.CodificacaoDoCredito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraProvisaoDeImposto(impostos, "ICMS", item.ValorIcms));
                        }
                        // ICMS ST
                        if (item.ValorIcmsSt != decimal.Zero)
                        {
                            // This branch is entered on a non-zero ValorIcmsSt and posts the
                            // "ICMS ST" tax with ValorIcmsSt.
                            contabilidade.AdicionaPartida(geraDebitoDeImposto(impostos, "ICMS ST", item.ValorIcmsSt, item.CodificacaoDoCredito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraProvisaoDeImposto(impostos, "ICMS ST", item.ValorIcmsSt));
                        }
                        // IPI
                        if (item.ValorIpi != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraDebitoDeImposto(impostos, "IPI", item.ValorIpi, item.CodificacaoDoCredito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraProvisaoDeImposto(impostos, "IPI", item.ValorIpi));
                        }
                        // PIS
                        if (item.ValorPis != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraDebitoDeImposto(impostos, "PIS", item.ValorPis, item.CodificacaoDoCredito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraProvisaoDeImposto(impostos, "PIS", item.ValorPis));
                        }
                        // PIS ST
                        if (item.ValorPisSt != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraDebitoDeImposto(impostos, "PIS ST", item.ValorPisSt, item.CodificacaoDoCredito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraProvisaoDeImposto(impostos, "PIS ST", item.ValorPisSt));
                        }
                        // COFINS
                        if (item.ValorCofins != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraDebitoDeImposto(impostos, "COFINS", item.ValorCofins, item.CodificacaoDoCredito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraProvisaoDeImposto(impostos, "COFINS", item.ValorCofins));
                        }
                        // COFINS ST
                        if (item.ValorCofinsSt != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraDebitoDeImposto(impostos, "COFINS ST", item.ValorCofinsSt, item.CodificacaoDoCredito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraProvisaoDeImposto(impostos, "COFINS ST", item.ValorCofinsSt));
                        }
                    }
                }

                // Valor sums the client debit and the tax debits; ValorDebito.Value throws if any
                // partida in Debitos has a null debit.
                contabilidade.Valor = contabilidade.Debitos.Sum(d => d.ValorDebito.Value);

                // Valida runs last so it sees the complete set of partidas and the final Valor.
                contabilidade.Valida();

                return contabilidade;
        }

        /// <summary>
        /// Purchase-return entry: debits the parametrized return account for the note total and
        /// credits each item separately, with no grouping and no tax partidas.
        /// </summary>
        public LancamentoContabilBO ContabilizaDevolucaoDeCompra()
        {
            var produto =
                repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DEBITO_DEVOLUCOES_DE_COMPRAS");

            if (produto == null)
            {
                throw new Exception("Conta contábil para débito da devolução não encontrada!");
            }
            // An account that requires a cost center or business unit is rejected because the
            // debit partida below sets neither.
            if (produto.ExigeCentroDeCustos || produto.ExigeUnidadeDeNegocios)
            {
                throw new Exception("A conta " + produto.Classificacao + " - " + produto.Nome +
                                    " não pode ser utilizada para débito das devoluções de compras porque pertence ao plano de resultados!");
            }

            // Unlike ContabilizaVenda, the history is fixed text rather than the parametrized
            // template, cut to 150 characters. A null serie, nature description or client name
            // makes Trim throw.
            var contabilidade = new LancamentoContabilBO()
            {
                DataReferencia = DataDeSaida.Date,
                Historico =
                    ("DEVOLUÇÃO DE COMPRA NF " + NumeroNotaFiscal + "/" + SerieNotaFiscal.Trim() + " " +
                     NaturezaDeOperacao.Descricao.Trim() + " A " + this.Cliente.Nome.Trim()).Truncate(150),
                IdAnoAgricola = IdAnoAgricola.Value,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "Nota Fiscal de Saída",
                Repositorio = this.repositorio
            };

            var partidaDebito = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = produto.Id,
                IdClienteFornecedor = IdCliente,
                ValorDebito = ValorLiquido + ValorIcms10
            };

                contabilidade.AdicionaPartida(partidaDebito);

                foreach (var item in Itens)
                {
                    // Items without a storage location credit their coded credit account with cost
                    // center, property and unit. Stocked items credit their stock group's account
                    // with none of these.
                    if (item.IdLocalDeArmazenagem == null)
                    {
                        // Only the non-stocked path checks for a zero account id; the stock-group
                        // path uses whatever id the group holds.
                        if (item.CodificacaoDoCredito.IdContaContabil == 0)
                        {
                            throw new Exception("Conta de crédito " + item.Especificacoes + " não informada!");
                        }

                        var partidaCredito =
                            new LancamentoContabilBO.Partida()
                            {
                                IdContaContabil = item.CodificacaoDoCredito.IdContaContabil,
                                IdCentroDeCustos = item.CodificacaoDoCredito.IdCentroDeCusto,
                                IdImovelRural = item.IdImovelRural,
                                IdUnidadeDeNegocios = item.CodificacaoDoCredito.IdUnidadeDeNegocio,
                                ValorCredito = item.ValorLiquido + (item.CstIcms == Constants.VO.CstIcmsVO.SubstituicaoTributaria10.Codigo ? item.ValorIcmsSt : 0)
                            };

                        contabilidade.AdicionaPartida(partidaCredito);
                    }
                    else
                    {
                        var partidaCredito =
                            new LancamentoContabilBO.Partida()
                            {
                                IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                                ValorCredito = item.ValorLiquido + (item.CstIcms == Constants.VO.CstIcmsVO.SubstituicaoTributaria10.Codigo ? item.ValorIcmsSt : 0)
                            };

                        contabilidade.AdicionaPartida(partidaCredito);
                    }
                }

                contabilidade.Valor = contabilidade.Debitos.Sum(d => d.ValorDebito.Value);

                contabilidade.Valida();

                return contabilidade;
        }

        /// <summary>
        /// Entry-note posting, the reverse of a sale: items are debited by account and business
        /// unit, and the client's account is credited with ValorLiquido only, without ValorIcms10.
        /// </summary>
        public LancamentoContabilBO ContabilizaEntradas()
        {
            var contabilidade = new LancamentoContabilBO()
            {
                DataReferencia = DataDeSaida.Date,
                Historico = ("NF " + NumeroNotaFiscal + "/" + SerieNotaFiscal.Trim() + " " + NaturezaDeOperacao.Descricao.Trim() + " DE " + Cliente.Nome.Trim()),
                IdAnoAgricola = IdAnoAgricola.Value,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                Origem = "Nota Fiscal de Saída",
                Repositorio = this.repositorio
            };

                foreach (var item in Itens)
                {
                    // The item check runs before the client-account check below, so a missing item
                    // account is reported first.
                    if (item.CodificacaoDoDebito == null || item.CodificacaoDoDebito.IdContaContabil == 0)
                    {
                        throw new Exception("Conta de débito não informada para o item " + item.Especificacoes + "!");
                    }

                    var partida =
                        contabilidade.Debitos.FirstOrDefault(
                            c =>
                                c.IdContaContabil == item.CodificacaoDoDebito.IdContaContabil &&
                                (c.IdUnidadeDeNegocios == item.CodificacaoDoDebito.IdUnidadeDeNegocio));

                    if (partida == null)
                    {
                        partida = new LancamentoContabilBO.Partida()
                        {
                            IdContaContabil = item.CodificacaoDoDebito.IdContaContabil,
                            IdCentroDeCustos = item.CodificacaoDoDebito.IdCentroDeCusto,
                            IdImovelRural = item.IdImovelRural,
                            IdUnidadeDeNegocios = item.CodificacaoDoDebito.IdUnidadeDeNegocio,
                            IdVinculo = item.IdContratoDeServicos,
                            TipoDeVinculo = item.IdContratoDeServicos.HasValue ? "Contrato de serviços" : null,
                            ValorDebito = 0
                        };
                        contabilidade.AdicionaPartida(partida);
                    }

                    // Debits take only the item's net value; ICMS ST is not added here as it is
                    // for sale credits.
                    partida.ValorDebito += item.ValorLiquido;
                }

                if (!Cliente.IdContaCliente.HasValue)
                {
                    throw new Exception("Cliente não possui uma conta contábil vinculada!");
                }

                contabilidade.AdicionaPartida(new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = Cliente.IdContaCliente.Value,
                    IdClienteFornecedor = IdCliente,
                    ValorCredito = ValorLiquido
                });

                // Same switch as the sale; when it is off, only the item debits and the client
                // credit are posted.
                var contabilizaImpostos = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_IMPOSTOS_NF_SAIDA");
                var impostos = contabilizaImpostos ? repositorio.Impostos.ListaImpostos(IdEmpresa) : null;

                if (impostos != null)
                {
                    foreach (var item in Itens)
                    {
                        // ICMS
                        if (item.ValorIcms != decimal.Zero)
                        {
                            // Each tax adds a credit on the tax's debit account and a matching
                            // debit on its provision account, the mirror of a sale's pair, so every
                            // pair leaves the entry balanced.
                            contabilidade.AdicionaPartida(geraCreditoDeImposto(impostos, "ICMS",  item.ValorIcms, item.CodificacaoDoDebito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraEstornoDeProvisaoDeImposto(impostos, "ICMS", item.ValorIcms));
                        }
                        // ICMS ST
                        if (item.ValorIcmsSt != decimal.Zero)
                        {
                            // This branch is entered on a non-zero ValorIcmsSt and posts
                            // ValorIcmsSt under "ICMS ST".
                            contabilidade.AdicionaPartida(geraCreditoDeImposto(impostos, "ICMS ST", item.ValorIcmsSt, item.CodificacaoDoDebito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraEstornoDeProvisaoDeImposto(impostos, "ICMS ST", item.ValorIcmsSt));
                        }
                        // IPI
                        if (item.ValorIpi != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraCreditoDeImposto(impostos, "IPI", item.ValorIpi, item.CodificacaoDoDebito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraEstornoDeProvisaoDeImposto(impostos, "IPI", item.ValorIpi));
                        }
                        // PIS
                        if (item.ValorPis != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraCreditoDeImposto(impostos, "PIS", item.ValorPis, item.CodificacaoDoDebito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraEstornoDeProvisaoDeImposto(impostos, "PIS", item.ValorPis));
                        }
                        // PIS ST
                        if (item.ValorPisSt != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraCreditoDeImposto(impostos, "PIS ST", item.ValorPisSt, item.CodificacaoDoDebito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraEstornoDeProvisaoDeImposto(impostos, "PIS ST", item.ValorPisSt));
                        }
                        // COFINS
                        if (item.ValorCofins != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraCreditoDeImposto(impostos, "COFINS", item.ValorCofins, item.CodificacaoDoDebito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraEstornoDeProvisaoDeImposto(impostos, "COFINS", item.ValorCofins));
                        }
                        // COFINS ST
                        if (item.ValorCofinsSt != decimal.Zero)
                        {
                            contabilidade.AdicionaPartida(geraCreditoDeImposto(impostos, "COFINS ST", item.ValorCofinsSt, item.CodificacaoDoDebito.IdUnidadeDeNegocio.Value));
                            contabilidade.AdicionaPartida(geraEstornoDeProvisaoDeImposto(impostos, "COFINS ST", item.ValorCofinsSt));
                        }
                    }
                }

                // The entry value is the sum of all debits, tax provision debits included.
                contabilidade.Valor = contabilidade.Debitos.Sum(d => d.ValorDebito.Value);

                contabilidade.Valida();

                return contabilidade;
        }

        /// <summary>
        /// Builds a credit on the tax's provision account, found by exact name with the first match
        /// winning; no business unit is set.
        /// </summary>
        private LancamentoContabilBO.Partida geraProvisaoDeImposto(IEnumerable<ImpostoBO> impostos, string nomeDoImposto, decimal valorDoImposto)
        {
            var imposto = impostos.Where(i => i.Nome == nomeDoImposto).FirstOrDefault();
            if (imposto == null)
            {
                throw new Exception("Imposto " + nomeDoImposto + " não encontrado!");
            }
            if (!imposto.IdContaContabilCredito.HasValue)
            {
                throw new Exception("Conta contábil para crédito da provisão não parametrizada no cadastro do imposto "+nomeDoImposto+"!");
            }

            var result = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = imposto.IdContaContabilCredito.Value,
                ValorCredito = valorDoImposto
            };

            return result;
        }

        /// <summary>
        /// Builds a debit on the tax's provision account, the mirror of geraProvisaoDeImposto for
        /// incoming notes, whose lookup and checks it takes.
        /// </summary>
        private LancamentoContabilBO.Partida geraEstornoDeProvisaoDeImposto(IEnumerable<ImpostoBO> impostos, string nomeDoImposto, decimal valorDoImposto)
        {
            // Only the account id of the helper's partida is kept; its credit value is discarded
            // and the debit is set anew.
            return new LancamentoContabilBO.Partida()
            {
                IdContaContabil = geraProvisaoDeImposto(impostos, nomeDoImposto, valorDoImposto).IdContaContabil,
                ValorDebito = valorDoImposto
            };
        }

        /// <summary>
        /// Debit on the tax's debit account, tagged with the item's business unit. Throws when the
        /// name is absent or the account is not set.
        /// </summary>
        private LancamentoContabilBO.Partida geraDebitoDeImposto(IEnumerable<ImpostoBO> impostos, string nomeDoImposto, decimal valorDoImposto, int idUnidadeDeNegocio)
        {
            var imposto = impostos.FirstOrDefault(i => i.Nome == nomeDoImposto);
            if (imposto == null)
            {
                throw new Exception("Imposto " + nomeDoImposto + " não encontrado!");
            }
            if (!imposto.IdContaContabilDebito.HasValue)
            {
                throw new Exception("Conta contábil para débito não parametrizada no cadastro do imposto " + nomeDoImposto + "!");
            }

            var result = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = imposto.IdContaContabilDebito.Value,
                IdUnidadeDeNegocios = idUnidadeDeNegocio,
                ValorDebito = valorDoImposto
            };

            return result;
        }

        /// <summary>
        /// Posts a credit on the tax's debit account, the same account geraDebitoDeImposto debits,
        /// so entry notes reverse the sale's tax debit there. Throws with a credit-account message
        /// when that debit account is unset.
        /// </summary>
        private LancamentoContabilBO.Partida geraCreditoDeImposto(IEnumerable<ImpostoBO> impostos, string nomeDoImposto, decimal valorDoImposto, int idUnidadeDeNegocio)
        {
            var imposto = impostos.FirstOrDefault(i => i.Nome == nomeDoImposto);
            if (imposto == null)
            {
                throw new Exception("Imposto " + nomeDoImposto + " não encontrado!");
            }
            if (!imposto.IdContaContabilDebito.HasValue)
            {
                throw new Exception("Conta contábil para crédito não parametrizada no cadastro do imposto " + nomeDoImposto + "!");
            }

            var result = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = imposto.IdContaContabilDebito.Value,
                IdUnidadeDeNegocios = idUnidadeDeNegocio,
                ValorCredito = valorDoImposto
            };

            return result;
        }
        #endregion

        #region .: Aux :.

        /// <summary>
        /// Returns null when there are no volumes, so callers can tell "no volumes" from zero.
        /// Volumes with no weight count as zero, so 10, null and 5 give 15.
        /// </summary>
        private decimal? PesoLiquidoDosVolumes()
        {
            if (Volumes == null || !Volumes.Any())
                return null;

            return Volumes.Sum(v => v.PesoLiquido.GetValueOrDefault());
        }

        /// <summary>
        /// Same rule as the net weight, applied to gross weight.
        /// </summary>
        private decimal? PesoBrutoDosVolumes()
        {
            if (Volumes == null || !Volumes.Any())
                return null;

            return Volumes.Sum(v => v.PesoBruto.GetValueOrDefault());
        }

        /// <summary>
        /// Null when there are no items, otherwise the sum of each item's PesoEmKg.
        /// </summary>
        private decimal? PesoDosItens()
        {
            if (Itens == null || !Itens.Any())
                return null;

            return Itens.Sum(i => i.PesoEmKg);
        }

        #endregion

        /// <summary>
        /// Fills the history template from the HISTORICO_NOTAS_FISCAIS_DE_SAIDA parameter, or the
        /// built-in default when the parameter returns null, by replacing each bracketed
        /// placeholder.
        /// </summary>
        string GeraHistorico()
        {
            string historico = repositorio.ParametrosDeSistema.ValorDeParametro("HISTORICO_NOTAS_FISCAIS_DE_SAIDA") ?? "NF [NumeroNF]/[SerieNF] - [NaturezaDaOperacao] A [NomeDoCliente]";

            // The number is parsed with ToInt and given thousand grouping, so 12345 becomes 12,345
            // or 12.345 depending on the current culture's group separator.
            historico = historico.Replace("[NumeroNF]", NumeroNotaFiscal.ToInt().ToString("#,##0"));
            historico = historico.Replace("[SerieNF]", SerieNotaFiscal);
            historico = historico.Replace("[NaturezaDaOperacao]", this.NaturezaDeOperacao.Descricao);
            historico = historico.Replace("[NomeDoCliente]", this.Cliente.Nome);

            // [Observacoes] appears only in custom templates; a null note text becomes empty
            // rather than leaving the placeholder.
            historico = historico.Replace("[Observacoes]", this.Observacoes ?? string.Empty);

            // The cut to 150 characters comes after all replacements, so long client names or
            // observations are cut at the end.
            historico = historico.Truncate(150);

            return historico;
        }
    }
}
