/*
 * Builds a LancamentoContabilBO for an Adiantamento and chooses the double-entry lines by the
 * adiantamento's Tipo. CriaLancamento fills the header from the adiantamento and the
 * ContaDeAdiantamentoBO and stores it in the lancamento field. The private helper for that type
 * then appends partidas to the same field through AdicionaPartida. The helpers read reference data
 * through the IRepositorio given to the constructor, and a missing stock item, default business
 * unit or revenue account throws an Exception with a message.
 */
using System;

using Domain.entity;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.interfaces;

namespace Domain.ContabilidadeGerencial
{
    public class LancamentoContabilDeAdiantamentoFactory
    {
        private readonly IRepositorio repositorio;
        /// <summary>
        /// Shared between CriaLancamento and the helpers and replaced on every call, so one factory
        /// instance must not build two lancamentos at the same time.
        /// </summary>
        private LancamentoContabilBO lancamento;

        public LancamentoContabilDeAdiantamentoFactory(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public LancamentoContabilBO CriaLancamento(Adiantamento adiantamento, ContaDeAdiantamentoBO contaDeAdiantamento)
        {
            lancamento = new LancamentoContabilBO
            {
                DataReferencia = adiantamento.Data,
                Historico = adiantamento.Historico,
                IdAnoAgricola = adiantamento.IdAnoAgricola,
                IdEmpresa = contaDeAdiantamento.IdEmpresa,
                IdOrigem = adiantamento.Id,
                NumeroDocumento = adiantamento.NumeroDocumento,
                Origem = "Adiantamento",
                Valor = adiantamento.Valor
            };

            // Tipo is matched exactly, case and accents included; any other value returns the
            // lancamento with its header only and no partidas.
            switch (adiantamento.Tipo)
            {
                case "Dinheiro":
                    criaPartidasDeAdiantamentoEmDinheiro(adiantamento, contaDeAdiantamento);
                    break;
                case "Combustível":
                    criaPartidasDeAdiantamentoEmCombustivel(adiantamento, contaDeAdiantamento);
                    break;
                case "Outros":
                    criaPartidasDeAdiantamentoEmOutrosRecursos(adiantamento, contaDeAdiantamento);
                    break;
                case "Baixa":
                    criaPartidasDeBaixaPorDevolucao(adiantamento, contaDeAdiantamento);
                    break;
            }

            return lancamento;
        }

        private void criaPartidasDeAdiantamentoEmDinheiro(Adiantamento adiantamento, ContaDeAdiantamentoBO contaDeAdiantamento)
        {
            // Money advance: the advance account is debited with the full Valor, using IdTitular
            // as IdClienteFornecedor (0 when null). The contaCorrente's accounting account is
            // credited with the same amount, so the entry balances.
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaDeAdiantamento.IdTitular ?? 0,
                IdUnidadeDeNegocios = adiantamento.IdUnidadeDeNegocio,
                IdContaContabil = contaDeAdiantamento.IdContaContabil,
                ValorDebito = adiantamento.Valor
            };
            lancamento.AdicionaPartida(partidaDebito);

            // Requires IdContaCorrente and the contaCorrente's IdContaContabil to have values;
            // reading Value on an empty nullable throws InvalidOperationException.
            var contaCorrente = repositorio.ContasCorrentes.ConsultaConta(adiantamento.IdContaCorrente.Value);
            var partidaCredito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaCorrente.IdContaContabil.Value,
                ValorCredito = adiantamento.Valor
            };
            lancamento.AdicionaPartida(partidaCredito);
        }

        private void criaPartidasDeAdiantamentoEmCombustivel(Adiantamento adiantamento, ContaDeAdiantamentoBO contaDeAdiantamento)
        {
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaDeAdiantamento.IdTitular ?? 0,
                IdUnidadeDeNegocios = adiantamento.IdUnidadeDeNegocio,
                IdContaContabil = contaDeAdiantamento.IdContaContabil,
                ValorDebito = adiantamento.Valor
            };
            lancamento.AdicionaPartida(partidaDebito);

            // IdItemDeEstoque must have a value; the stock item is then looked up, and a missing
            // item throws.
            var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(adiantamento.IdItemDeEstoque.Value);
            if (itemDeEstoque == null)
            {
                throw new Exception("Item de estoque não encontrado!");
            }
            // The item receives this factory's repository before its GrupoDeEstoque is read.
            itemDeEstoque.Repositorio = repositorio;

            // The fuel is credited at quantity times average cost, rounded to cents with
            // decimal.Round's default banker's rounding: 10 × 0.0125 = 0.125 becomes 0.12.
            var partidaCreditoCombustivel = new LancamentoContabilBO.Partida
            {
                IdContaContabil = itemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorCredito = decimal.Round(adiantamento.Quantidade * adiantamento.CustoMedio, 2)
            };
            lancamento.AdicionaPartida(partidaCreditoCombustivel);

            // The difference between the charged Valor and that cost is credited as revenue. Valor
            // 500.00, Quantidade 100 and CustoMedio 4.537 give 453.70 here and 46.30 as revenue,
            // totalling the 500.00 debit. A Valor below cost makes the amount negative, and it is
            // credited as is.
            var valorComplementar = adiantamento.Valor - decimal.Round(adiantamento.Quantidade * adiantamento.CustoMedio, 2);
            // When Valor equals the rounded cost exactly, the entry already balances with two
            // partidas and no parameter lookups are made.
            if (valorComplementar == decimal.Zero)
            {
                return;
            }

            // The unit is only checked to exist; the partida stores the parameter's id. A
            // parameter value of 0 is treated as not set.
            var idUnidadeDeNegocioDefault = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_UNIDADE_DE_NEGOCIO_DEFAULT");
            if (idUnidadeDeNegocioDefault == 0)
            {
                throw new Exception("Unidade de negócio padrão não parametrizada!");
            }
            var unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocioDefault);
            if (unidadeDeNegocio == null)
            {
                throw new Exception("Unidade de negócio padrão não encontrada!");
            }

            var contaContabilReceita = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITA_ADIANTAMENTOS");
            if (contaContabilReceita == null)
            {
                throw new Exception("Conta contábil para crédito da receita não encontrada!");
            }

            var partidaCreditoReceita = new LancamentoContabilBO.Partida
            {
                IdUnidadeDeNegocios = idUnidadeDeNegocioDefault,
                IdContaContabil = contaContabilReceita.Id,
                ValorCredito = valorComplementar
            };
            lancamento.AdicionaPartida(partidaCreditoReceita);
        }

        private void criaPartidasDeAdiantamentoEmOutrosRecursos(Adiantamento adiantamento, ContaDeAdiantamentoBO contaDeAdiantamento)
        {
            // Other resources: the full Valor is debited to the advance account, then one credit
            // per adiantamento partida carries its own account, unit, cost center and link data.
            // The entry balances only when those partida values add up to Valor; this method does
            // not compare them.
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaDeAdiantamento.IdTitular ?? 0,
                IdUnidadeDeNegocios = adiantamento.IdUnidadeDeNegocio,
                IdContaContabil = contaDeAdiantamento.IdContaContabil,
                ValorDebito = adiantamento.Valor
            };
            lancamento.AdicionaPartida(partidaDebito);
            foreach (var partidaDoAdiantamento in adiantamento.Partidas)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    Historico = partidaDoAdiantamento.Historico,
                    IdCentroDeCustos = partidaDoAdiantamento.IdCentroDeCusto,
                    IdClienteFornecedor = partidaDoAdiantamento.IdClienteFornecedor,
                    IdContaContabil = partidaDoAdiantamento.IdContaContabil,
                    IdLancamento = partidaDoAdiantamento.IdLancamento,
                    IdUnidadeDeNegocios = partidaDoAdiantamento.IdUnidadeDeNegocio,
                    IdVinculo = partidaDoAdiantamento.IdVinculo,
                    Quantidade = partidaDoAdiantamento.Quantidade,
                    TipoDeVinculo = partidaDoAdiantamento.TipoDeVinculo,
                    ValorCredito = partidaDoAdiantamento.Valor
                };

                lancamento.AdicionaPartida(partida);
            }
        }

        private void criaPartidasDeBaixaPorDevolucao(Adiantamento adiantamento, ContaDeAdiantamentoBO contaDeAdiantamento)
        {
            // Settlement by return reverses the pattern: each adiantamento partida becomes a
            // debit, and the total Valor is credited to IdContaContabilContraPartida, which must
            // have a value. An empty Partidas list leaves only the credit.
            foreach (var partidaDoAdiantamento in adiantamento.Partidas)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    Historico = partidaDoAdiantamento.Historico,
                    IdCentroDeCustos = partidaDoAdiantamento.IdCentroDeCusto,
                    IdClienteFornecedor = partidaDoAdiantamento.IdClienteFornecedor,
                    IdContaContabil = partidaDoAdiantamento.IdContaContabil,
                    IdLancamento = partidaDoAdiantamento.IdLancamento,
                    IdUnidadeDeNegocios = partidaDoAdiantamento.IdUnidadeDeNegocio,
                    IdVinculo = partidaDoAdiantamento.IdVinculo,
                    Quantidade = partidaDoAdiantamento.Quantidade,
                    TipoDeVinculo = partidaDoAdiantamento.TipoDeVinculo,
                    ValorDebito = partidaDoAdiantamento.Valor
                };

                lancamento.AdicionaPartida(partida);
            }

            var partidaCredito = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaDeAdiantamento.IdTitular ?? 0,
                IdContaContabil = adiantamento.IdContaContabilContraPartida.Value,
                ValorCredito = adiantamento.Valor
            };
            lancamento.AdicionaPartida(partidaCredito);
        }
    }
}
