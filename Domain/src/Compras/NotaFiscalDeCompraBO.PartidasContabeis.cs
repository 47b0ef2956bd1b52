/*
 * Builds the ledger lines for a purchase invoice and, separately, a payable for a withheld tax.
 * The debit side covers the expense, the non-reimbursable share, recoverable ICMS and IPI, sale
 * returns and coupon purchases; the credit side covers suppliers, advance billing, bonuses,
 * discounts, rebates, retention offsets and return credits. Every method reads shared invoice
 * state (RegraDeContabilizacaoDORNEVO, Itens, ValorLiquido, Fornecedor, IdFornecedor) and queries
 * accounts through repositorio. Most throw when a required account is not parameterized, but the
 * ICMS and IPI builders return an empty list instead. The bonus and discount builders also
 * overwrite a system parameter as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Vendas;
using Infra;
using Infra.TypeExtension;
using MobileDataTransfer;

namespace Domain.Compras
{
    public partial class NotaFiscalDeCompraBO
    {
        /// <summary>
        /// Debits the rule's expense account. Cost center and business unit are copied from the
        /// rule only when the looked-up account demands them; otherwise they stay null.
        /// </summary>
        private LancamentoContabilBO.Partida GeraDebitoDeDespesa()
        {
            if (RegraDeContabilizacaoDORNEVO.IdContaDebito is null)
                throw new Exception("Conta de débito não parametrizada!");

            var contaDebito = repositorio.ContasContabeis.ConsultaConta(RegraDeContabilizacaoDORNEVO.IdContaDebito.Value);

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = RegraDeContabilizacaoDORNEVO.IdContaDebito.Value,
                IdCentroDeCustos = contaDebito.ExigeCentroDeCustos ? RegraDeContabilizacaoDORNEVO.IdCentroDeCustos : null,
                IdUnidadeDeNegocios = contaDebito.ExigeUnidadeDeNegocios ? RegraDeContabilizacaoDORNEVO.IdUnidadeDeNegocio : null,
                ValorDebito = Itens.Sum(item => item.ValorLiquido + item.ValorDesconto - item.ValorNaoReembolsavel)
            };

            return partida;
        }

        /// <summary>
        /// Debits the portion the client does not reimburse to its own account. It throws if that
        /// account id is missing or the account does not exist.
        /// </summary>
        private LancamentoContabilBO.Partida GeraDebitoDaDespesaNaoReembolsavel()
        {
            if (RegraDeContabilizacaoDORNEVO.IdContaDebitoValorNaoReembolsavel is null)
                throw new Exception("Conta para débito do prejuízo não parametrizada!");

            var contaDebito = repositorio.ContasContabeis.ConsultaConta(RegraDeContabilizacaoDORNEVO.IdContaDebitoValorNaoReembolsavel.Value);

            if (contaDebito is null)
                throw new Exception("Conta para débito do prejuízo não encontrada!");

            // The cost center is loaded only to derive the business unit below; with no cost
            // center configured, the unit ends up null.
            var centroDeCusto = RegraDeContabilizacaoDORNEVO.IdCentroDeCustoValorNaoReembolsavel.HasValue ?
                repositorio.CentrosDeCustos.Consulta(RegraDeContabilizacaoDORNEVO.IdCentroDeCustoValorNaoReembolsavel.Value) : null;

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = RegraDeContabilizacaoDORNEVO.IdContaDebitoValorNaoReembolsavel.Value,
                IdCentroDeCustos = contaDebito.ExigeCentroDeCustos ? RegraDeContabilizacaoDORNEVO.IdCentroDeCustoValorNaoReembolsavel : null,
                IdUnidadeDeNegocios = centroDeCusto?.IdUnidade,
                ValorDebito = Itens.Sum(item => item.ValorNaoReembolsavel),
                Historico = "DESPESA NÃO REEMBOLSÁVEL PELO CLIENTE"
            };

            return partida;
        }

        /// <summary>
        /// Produces one debit per item with recoverable ICMS. If the parameter account is absent,
        /// it returns an empty list silently rather than throwing, so the entry is built without
        /// these lines.
        /// </summary>
        private List<LancamentoContabilBO.Partida> GeraCreditosDeICMSARecuperarNaCompra()
        {
            var lancamentos = new List<LancamentoContabilBO.Partida>();

            var contaParametrizadaEmConstants = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ICMS_A_RECUPERAR");

            if (contaParametrizadaEmConstants is null)
                return lancamentos;

            foreach (var item in ItensComICMSARecuperar)
            {
                var linhaDebito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = contaParametrizadaEmConstants.Id,
                    ValorDebito = item.ValorIcms + item.ValorIcmsSt,
                    Historico = "ICMS a recuperar".Truncate(100)
                };

                lancamentos.Add(linhaDebito);
            }

            return lancamentos;
        }

        /// <summary>
        /// Same pattern as the ICMS builder: one debit of the item's IPI per eligible item, or an
        /// empty list when the parameter account is missing.
        /// </summary>
        private List<LancamentoContabilBO.Partida> GeraCreditosDeIPIARecuperarNaCompra()
        {
            var lancamentos = new List<LancamentoContabilBO.Partida>();

            var contaParametrizadaEmConstants = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_IPI_A_RECUPERAR");

            if (contaParametrizadaEmConstants is null)
                return lancamentos;

            foreach (var item in ItensComIPIARecuperar)
            {
                var linhaDebito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = contaParametrizadaEmConstants.Id,
                    ValorDebito = item.ValorIpi,
                    Historico = "IPI a recuperar".Truncate(100)
                };

                lancamentos.Add(linhaDebito);
            }

            return lancamentos;
        }

        /// <summary>
        /// Debits the sale-return account, spreading the invoice's ValorLiquido over the business
        /// units of the items on the referenced outgoing invoices, in proportion to each item's net
        /// value.
        /// </summary>
        private List<LancamentoContabilBO.Partida> ApropriaCredito(int idEmpresa)
        {
            var lancamentos = new List<LancamentoContabilBO.Partida>();

            // busca conta constant da devolução de venda
            var contaDevolucaoDeVenda = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DEBITO_DEVOLUCOES_DE_VENDAS");

            if (contaDevolucaoDeVenda == null)
                throw new Exception("Conta para débito da devolução não parametrizada!");

            // This is a deferred query, so it is re-evaluated by Any, by Lista and by Count below.
            var notasReferenciadas = NotasReferenciadas.Where(n => n.IdNotaDeSaidaReferenciada.HasValue).Select(n => n.IdNotaDeSaidaReferenciada.Value);

            if (!notasReferenciadas.Any())
                throw new Exception("Notas fiscais de saída referenciadas não informadas!");

            var notasFiscaisDeSaida = repositorio.NotasFiscaisDeSaida.Lista(notasReferenciadas);

            // A mismatch between requested ids and loaded invoices aborts, so every referenced
            // invoice must exist.
            if (notasFiscaisDeSaida.Count != notasReferenciadas.Count())
                throw new Exception("Notas de saída não encontradas!");

            var itensDeSaida = new List<NotaFiscalDeSaidaBO.Item>();

            foreach (var nota in notasFiscaisDeSaida)
            {
                // Only sale items whose credit coding carries a business unit take part in the
                // split; the others are ignored entirely.
                itensDeSaida.AddRange(nota.Itens.Where(i => i.CodificacaoDoCredito.IdUnidadeDeNegocio.HasValue));
            }

            var valorTotalDaVenda = itensDeSaida.Sum(i => i.ValorLiquido);

            // A zero total would make the proportion below a division by zero, so it is rejected
            // up front.
            if (valorTotalDaVenda == 0)
                throw new Exception("Valor total das vendas igual a zero!");

            foreach (var item in itensDeSaida)
            {
                var lancamento = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = contaDevolucaoDeVenda.Id,
                    IdUnidadeDeNegocios = item.CodificacaoDoCredito.IdUnidadeDeNegocio,
                    Repositorio = repositorio,
                    ValorDebito = Math.Round(item.ValorLiquido / valorTotalDaVenda * this.ValorLiquido, 2)
                };

                lancamentos.Add(lancamento);
            }

            // Rounding can leave cents unassigned. Three equal items over 100 give 33.33 each, a
            // sum of 99.99, and a difference of 0.01.
            decimal diferenca = ValorLiquido - lancamentos.Sum(p=>p.ValorDebito.Value);

            if (diferenca != 0)
            {
                // The rounding difference goes entirely to the first line (33.34 in that example),
                // so the debits sum exactly to ValorLiquido. First cannot fail here, because a
                // non-zero total implies at least one item.
                var primeiro = lancamentos.First();
                primeiro.ValorDebito += diferenca;
            }

            return lancamentos;
        }

        /// <summary>
        /// Despite the name, this sets ValorDebito: it debits the transitional account for
        /// purchases made with a cupom fiscal, tagged with the supplier, for the full net value.
        /// </summary>
        private LancamentoContabilBO.Partida GeraCreditoFornecedorComCCF()
        {
            var contaCompraComCupomFiscal = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_COMPRAS_COM_CF");

            if (contaCompraComCupomFiscal is null)
                throw new Exception("Conta contábil transitória para compras com cupom fiscal e posterior emissão de nota fiscal ainda não definida!");

            return new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaCompraComCupomFiscal.Id,
                IdClienteFornecedor = IdFornecedor,
                ValorDebito = ValorLiquido
            };
        }

        /// <summary>
        /// Despite the name, this puts ValorCredito on the supplier's payable account from the
        /// supplier record, and throws if that record has no account.
        /// </summary>
        private LancamentoContabilBO.Partida GeraDebitoFornecedor()
        {
            if(Fornecedor.IdContaFornecedor is null)
                throw new Exception("Conta contábil para escrituração de contas a pagar não definida no cadastro do fornecedor!");

            return new LancamentoContabilBO.Partida
            {
                IdContaContabil = Fornecedor.IdContaFornecedor.Value,
                IdClienteFornecedor = IdFornecedor,
                ValorCredito = ValorLiquido
            };
        }

        /// <summary>
        /// The rule's supplier account takes precedence. Only when it is null is the supplier
        /// record's account used, and if both are null, .Value throws InvalidOperationException.
        /// </summary>
        private LancamentoContabilBO.Partida GeraCreditoFornecedor()
        {
            return new LancamentoContabilBO.Partida
            {
                IdContaContabil = RegraDeContabilizacaoDORNEVO.IdContaCreditoFornecedores ?? Fornecedor.IdContaFornecedor.Value,
                IdClienteFornecedor = IdFornecedor,
                ValorCredito = ValorLiquido
            };
        }

        /// <summary>
        /// Credits the advance-billing account with net value minus the non-reimbursable part.
        /// Unlike the expense debit, discounts are not added back.
        /// </summary>
        private LancamentoContabilBO.Partida ApropriaCreditoDeRecebimentoAntecipado()
        {
            var contaFaturamenenAntecipado = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_FATURAMENTO_ANTECIPADO");

            if (contaFaturamenenAntecipado == null)
                throw new Exception("Conta contábil de faturamento antecipado não encontrada!");

            return new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaFaturamenenAntecipado.Id,
                IdClienteFornecedor = IdFornecedor,
                ValorCredito = Itens.Sum(item => item.ValorLiquido - item.ValorNaoReembolsavel)
            };
        }

        /// <summary>
        /// Copies each line of the credit classification into a credit, keeping account, unit, cost
        /// center and rural property as given.
        /// </summary>
        private List<LancamentoContabilBO.Partida> AppropriarCreditoDeBonificacaoOuDesconto()
        {
            var lancamentos = new List<LancamentoContabilBO.Partida>();

            if (ClassificacaoContabilDoCredito == null)
                throw new Exception("Classificação contábil do crédito de receita com bonificação não informada!");

            foreach (var item in ClassificacaoContabilDoCredito.Itens)
            {
                var lancamento = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.IdContaContabil.Value,
                    IdUnidadeDeNegocios = item.IdUnidadeDeNegocio,
                    IdCentroDeCustos = item.IdCentroDeCustos,
                    IdImovelRural = item.IdImovelRural,
                    ValorCredito = item.Valor
                };

                lancamentos.Add(lancamento);
            }

            //Armazena a última conta utilizada
            var conta = repositorio.ContasContabeis.ConsultaConta(ClassificacaoContabilDoCredito.Itens.First().IdContaContabil.Value);
            // Persists the reduced code of the first line's account as the remembered bonus
            // account. An empty classification makes First throw after the loop has already built
            // the list.
            repositorio.ParametrosDeSistema.AtualizaParametro("CONTA_CONTABIL_BONIFICACOES_RECEBIDAS", conta.CodigoReduzido);

            return lancamentos;
        }

        /// <summary>
        /// Mirror of GeraCreditoFornecedorComCCF on the credit side, reversing the transitional
        /// coupon-purchase balance for the full net value.
        /// </summary>
        private LancamentoContabilBO.Partida GeraCreditoDoEstornoDaCompra()
        {
            var contaCompraComCupomFiscal = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_COMPRAS_COM_CF");

            if (contaCompraComCupomFiscal is null)
                throw new Exception("Conta contábil transitória para compras com cupom fiscal e posterior emissão de nota fiscal ainda não definida!");

            return new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaCompraComCupomFiscal.Id,
                IdClienteFornecedor = IdFornecedor,
                ValorCredito = ValorLiquido
            };
        }

        /// <summary>
        /// Same construction as the bonus method, but driven by ClassificacaoContabilDoDesconto.
        /// </summary>
        private List<LancamentoContabilBO.Partida> ApropriaCreditoDeDesconto()
        {
            var lancamentos = new List<LancamentoContabilBO.Partida>();

            if (ClassificacaoContabilDoDesconto == null)
                throw new Exception("Classificação contábil do desconto não informada!");

            foreach (var item in ClassificacaoContabilDoDesconto.Itens)
            {
                var lancamento = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = item.IdContaContabil.Value,
                    IdUnidadeDeNegocios = item.IdUnidadeDeNegocio,
                    IdCentroDeCustos = item.IdCentroDeCustos,
                    IdImovelRural = item.IdImovelRural,
                    ValorCredito = item.Valor
                };

                lancamentos.Add(lancamento);
            }

            var conta = repositorio.ContasContabeis.ConsultaConta(ClassificacaoContabilDoDesconto.Itens.First().IdContaContabil.Value);
            // Remembers the first discount line's account in CONTA_CONTABIL_DESCONTOS_OBTIDOS.
            // This write happens every time the method runs.
            repositorio.ParametrosDeSistema.AtualizaParametro("CONTA_CONTABIL_DESCONTOS_OBTIDOS", conta.CodigoReduzido);

            return lancamentos;
        }

        /// <summary>
        /// Credits rebates for the invoice's total discounts on the rule's rebates account, and
        /// .Value throws when that account is unset.
        /// </summary>
        private LancamentoContabilBO.Partida GeraCreditoRebates() 
        {
           return new LancamentoContabilBO.Partida
            { 
                IdContaContabil = RegraDeContabilizacaoDORNEVO.IdContaCreditoRebates.Value,
                IdUnidadeDeNegocios = RegraDeContabilizacaoDORNEVO.IdUnidadeDeNegocio,
                ValorCredito = ValorTotalDosDescontos
            };
        }

        private List<LancamentoContabilBO.Partida> AjustaCreditoDeRetencao()
        {
            var relacaoDeRetencoes = new List<LancamentoContabilBO.Partida>();
            // Retention parameters are loaded once and shared by every retention in the loop.
            var parametros = repositorio.ParametrosDeSistema.ConsultaParametrosDasRetencoesDeImpostos();

            foreach (var retencao in Retencoes.Itens)
            {
                if (retencao.Valor == 0) continue;    // Zero não tem valor

                // Each retention builds its own payable-tax credit. A null result means the
                // retention's conditions were not met, so no line is added.
                var partida = retencao.GeraCreditoDeImpostoRetidoARecolher(parametros);

                if (partida is null) continue;    // Condições não satifeitas para retenção.

                relacaoDeRetencoes.Add(partida);
            }

            return relacaoDeRetencoes;
        }

        /// <summary>
        /// Offsets each non-zero retention against the entry's first debit. The credit reuses that
        /// debit's account, cost center and unit, so a 1000 expense debit with a 15 retention nets
        /// to 985 there. The entry must have at least one debit.
        /// </summary>
        private List<LancamentoContabilBO.Partida> AjustaCreditoNoDebitoOriginal(LancamentoContabilBO lancamento)
        {

            var relacaoDeRetencoes = new List<LancamentoContabilBO.Partida>();
            int idContaContabil = lancamento.Debitos.First().IdContaContabil; 

            int? idCentroDeCustos = lancamento.Debitos.First().IdCentroDeCustos;
            int? idUnidadeDeNegocios = lancamento.Debitos.First().IdUnidadeDeNegocios;


            foreach (var retencao in Retencoes.Itens)
            {
                if (retencao.Valor == 0) continue;    // Zero não tem valor


                var partida = new LancamentoContabilBO.Partida
                {
                    Historico = $"DESCONTO REF. RETENÇÃO DE {retencao.NomeDoImposto}".Truncate(100),
                    IdContaContabil = idContaContabil,
                    IdUnidadeDeNegocios = idUnidadeDeNegocios,
                    IdCentroDeCustos = idCentroDeCustos,
                    ValorCredito = retencao.Valor
                };

                relacaoDeRetencoes.Add(partida);
            }

            return relacaoDeRetencoes;
        }

        /// <summary>
        /// Credits the sale-return account for the full net value, tagged with the supplier. It is
        /// the counterpart of the proportional debits built in ApropriaCredito.
        /// </summary>
        private LancamentoContabilBO.Partida GeraCreditoDaDevolucaoDaVenda()
        {
            var contaCreditoDeVendas = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CREDITO_DEVOLUCOES_DE_VENDAS");

            if (contaCreditoDeVendas == null)
                throw new Exception("Conta contábil de crédito das devoluções de vendas não parametrizada!");

            return new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaCreditoDeVendas.Id,
                IdClienteFornecedor = IdFornecedor,
                ValorCredito = ValorLiquido
            };
        }

        /// <summary>
        /// Builds a single-installment payable for a withheld tax. Zero in the account, due day or
        /// supplier parameter is treated as not configured and throws.
        /// </summary>
        private ContaAPagarBO GeraContaAPagarRetencao(Retencao retencao, ParametrosDasRetencoesDeImpostosDTO.Parametro parametro, string origem, int idAnoAgricola, string formaDeCobranca)
        {
            if (parametro.IdConta == 0)
                throw new Exception("Conta contábil para provisionamento do tributo " + retencao.NomeDoImposto + " não informada!");
            if (parametro.DiaDeVencimento == 0)
                throw new Exception("Dia de vencimento do tributo " + retencao.NomeDoImposto + " não informado!");
            if (parametro.IdFornecedor == 0)
                throw new Exception("Fornecedor para provisionamento do tributo " + retencao.NomeDoImposto + " não informado!");

            // ISS, or an invoice without a due date, is based on the issue date; other taxes
            // follow the invoice's due date.
            var data = retencao.NomeDoImposto == "ISS" || DataDeVencimento is null ? DataDeEmissao : DataDeVencimento.Value;

            var dia = parametro.DiaDeVencimento;
            // The due month is the month after the base date, so a December base rolls over to
            // January of the following year.
            var mes = data.Month < 12 ? data.Month + 1 : 1;
            var ano = data.Month < 12 ? data.Year : data.Year + 1;

            var vencimento = MyDate.GetNewDate(dia, mes, ano);
            var myDate = new MyDate();

            // The date is moved backward day by day until MyDate reports a business day, so a tax
            // due on a weekend is paid earlier, never later.
            while (!myDate.IsDiaUtil(vencimento))
            {
                vencimento = vencimento.AddDays(-1);
            }

            // Cash-flow and due dates both take the adjusted date. The payable is owed to the tax
            // supplier from the parameters, not to the invoice's supplier.
            var conta = new ContaAPagarBO
            {
                DataEmissao = DataDeEmissao,
                DataFluxoDeCaixa = vencimento,
                DataVencimento = vencimento,
                IdAnoAgricola = idAnoAgricola,
                IdEmpresa = IdEmpresa.Value,
                IdFornecedor = parametro.IdFornecedor,
                IdMoeda = 1,
                IdOrigem = this.Id,
                IdUnidadeDeNegocio = this.IdUnidadeDeNegocio,
                NumeroDocumento = $"NF {NumeroNotaFiscal:#,###}",
                NumeroParcela = "1/1",
                Observacoes = retencao.NomeDoImposto + " RETIDO NA FONTE " + Fornecedor.Nome + " - CNPJ " + Fornecedor.CpfCnpjFormatado,
                Origem = origem,
                Tipo = "Titulo",
                Valor = retencao.Valor,
                ValorPrincipal = retencao.Valor,
                FormaDeCobranca = formaDeCobranca
            };
            return conta;
        }
    }
}
