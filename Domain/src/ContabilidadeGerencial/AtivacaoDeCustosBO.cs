/*
 * Builds the accounting entries and stock movements that move a crop's costs, for one company and
 * agricultural year, into and out of the crop's "culturas em formação" account. The ids are set
 * first; the year and crop objects are then loaded lazily from the repository and cached until
 * their id changes. Each Contabiliza method checks the crop's account ids, adds its lines through
 * AdicionaPartida and returns the entry without saving it. Every entry or movement created is
 * subscribed to this object's PropertyChanged through its OrigemChanged handler.
 */
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.Estoques;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
    public class AtivacaoDeCustosBO : BasicBO
    {
        private int idAnoAgricola;
        private int idCultura;
        /// <summary>
        /// Caches for the AnoAgricola and Cultura getters; the matching id setter clears each one,
        /// so the next read reloads it.
        /// </summary>
        private AnoAgricolaBO anoAgricola;
        private CulturaBO cultura;
        private int idEmpresa;

        public int IdEmpresa
        {
            get
            {
                return idEmpresa;
            }

            // Setting the same value returns early, so no change notice is raised.
            set
            {
                if (idEmpresa == value)
                    return;

                idEmpresa = value;

                EnviaAviso(PropertyNames.IdEmpresa);
            }
        }

        public int IdAnoAgricola
        {
            get
            {
                return idAnoAgricola;
            }

            set
            {
                if (IdAnoAgricola == value)
                    return;

                idAnoAgricola = value;

                // Besides its own id, this setter also notifies AnoAgricola and Cultura, but it
                // clears only the cached year and keeps the cached crop.
                EnviaAviso(PropertyNames.AnoAgricola);
                EnviaAviso(PropertyNames.Cultura);
                EnviaAviso(PropertyNames.IdAnoAgricola);

                anoAgricola = null;
            }
        }

        public int IdCultura
        {
            get
            {
                return idCultura;
            }

            set
            {
                if (idCultura == value)
                    return;

                idCultura = value;

                EnviaAviso(PropertyNames.Cultura);
                EnviaAviso(PropertyNames.IdCultura);

                // Drops the cached crop so that Cultura reloads it for the new id.
                cultura = null;
            }
        }

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola != null)
                    return anoAgricola;

                // Loaded on first access; a missing year throws instead of returning null, so
                // callers of AnoAgricola never receive null.
                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola);

                if (anoAgricola == null)
                    throw new Exception("Ano não encontrado!");

                // The loaded object gets the shared repository before it is cached.
                anoAgricola.Repositorio = repositorio;

                return anoAgricola;
            }
        }

        /// <summary>
        /// Same lazy load as AnoAgricola: an unknown id throws, and the result is cached until
        /// IdCultura changes.
        /// </summary>
        public CulturaBO Cultura
        {
            get
            {
                if (cultura != null)
                    return cultura;

                cultura = repositorio.Culturas.Consulta(idCultura);

                if (cultura == null)
                    throw new Exception("Cultura não encontrada!");

                cultura.Repositorio = repositorio;

                return cultura;
            }
        }

        /// <summary>
        /// Moves each cost out of its own account and into the formation account. Each cost line
        /// takes the side opposite to its sign: a positive cost is credited to its account and a
        /// negative one debited. The formation account then takes one debit for all positive costs
        /// and one credit for all negative ones, so the entry balances. Example: +100 on A and -30
        /// on B give A credit 100, B debit 30, formation debit 100, formation credit 30 and Valor
        /// 130.
        /// </summary>
        public LancamentoContabilBO ContabilizaAtivacao(IEnumerable<CustoAAtivarDTO> custos, DateTime dataDeReferencia)
        {
            // A null or zero account id is rejected before anything is built.
            if (Cultura.IdContaCulturasEmFormacao == null || Cultura.IdContaCulturasEmFormacao == 0)
                throw new Exception("Conta contábil de culturas em formação não atribuída para " + Cultura.Nome + "!");

            // Both totals come out positive. custos is enumerated here and again in the loop, so
            // it must yield the same items each time.
            var valorADebito = custos.Where(t => t.Valor > 0).Select(t => t.Valor).Sum();
            var valorACredito = custos.Where(t => t.Valor < 0).Select(t => -t.Valor).Sum();

            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = dataDeReferencia,
                Historico = "ATIVAÇÃO DOS CUSTOS DE " + Cultura.Nome + " - " + AnoAgricola.AnoFormatado,
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                Origem = "Ativação de custos",
                IsTransferenciaDeSaldo = false,
                Valor = valorADebito + valorACredito
            };

            // The subscription keeps a reference to the entry from this object for as long as the
            // handler stays attached.
            this.PropertyChanged += new PropertyChangedEventHandler(lancamento.OrigemChanged);

            foreach (var custo in custos)
            {
                // A zero cost gets no line, since it would have neither a debit nor a credit.
                if (custo.Valor == 0)
                    continue;

                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = custo.IdContaContabil,
                    ValorDebito = custo.Valor < 0 ? -custo.Valor : null,
                    ValorCredito = custo.Valor > 0 ? custo.Valor : null
                };

                lancamento.AdicionaPartida(partida);
            }

            // Each formation line is added only when its total is non-zero, so a list of positive
            // costs yields a single formation debit.
            if (valorADebito != 0)
            {
                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = (int)Cultura.IdContaCulturasEmFormacao,
                    ValorDebito = valorADebito
                };

                lancamento.AdicionaPartida(partida);
            }

            if (valorACredito != 0)
            {
                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = (int)Cultura.IdContaCulturasEmFormacao,
                    ValorCredito = valorACredito,
                };

                lancamento.AdicionaPartida(partida);
            }

            return lancamento;
        }

        /// <summary>
        /// Splits an adjustment between the formation account and the CMV account, spreading the
        /// CMV side over business units by the quantity each sold. A positive valor credits
        /// formation and debits CMV; a negative one does the reverse. Both account ids must be set,
        /// or it throws.
        /// </summary>
        public LancamentoContabilBO ContabilizaAjusteDeCmv(decimal valor, IEnumerable<SumarioDeVendasPorAnoDeBalancoDTO> vendas, DateTime dataDeReferencia)
        {
            if (Cultura.IdContaCulturasEmFormacao == null || Cultura.IdContaCulturasEmFormacao == 0)
                throw new Exception("Conta contábil de culturas em formação não atribuída para " + Cultura.Nome + "!");

            if (Cultura.IdContaCmv == null || Cultura.IdContaCmv == 0)
                throw new Exception("Conta contábil de CMV não atribuída para " + Cultura.Nome + "!");

            // Denominator of each unit's share; with more than one sales line it must be non-zero.
            var quantidade = vendas.Sum(v => v.Quantidade);

            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = dataDeReferencia,
                Historico = "AJUSTE DE CMV DE " + Cultura.Nome + " - " + AnoAgricola.AnoFormatado,
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                Origem = "Ativação de custos",
                Valor = Math.Abs(valor)
            };

            this.PropertyChanged += new PropertyChangedEventHandler(lancamento.OrigemChanged);
            
            LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = (int)Cultura.IdContaCulturasEmFormacao,
                ValorDebito = valor < 0 ? -valor : null,
                ValorCredito = valor > 0 ? valor : null
            };

            lancamento.AdicionaPartida(partida);

            var valorAbsoluto = Math.Abs(valor);
            var valorDistribuido = 0m;
            // The counter is decremented before the test: with three sales it reads 2, 1, 0.
            // Example: 100 over three units that each sold 1 gives 33.33, 33.33, then 100 - 66.66
            // = 33.34.
            var unidadesRestantes = vendas.Count();

            foreach (var v in vendas)
            {
                // The last unit takes the remainder so the unit lines sum to the formation line.
                var parcela = --unidadesRestantes == 0 ? valorAbsoluto - valorDistribuido : decimal.Round(valorAbsoluto * v.Quantidade / quantidade, 2);
                valorDistribuido += parcela;

                // Each unit's line sits on the side opposite to the formation line and carries the
                // unit's IdUnidadeDeNegocio.
                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = (int)Cultura.IdContaCmv,
                    IdUnidadeDeNegocios = v.IdUnidadeDeNegocio,
                    ValorDebito = valor > 0 ? parcela : null,
                    ValorCredito = valor < 0 ? parcela : null
                };

                lancamento.AdicionaPartida(partida);
            }

            return lancamento;
        }

        /// <summary>
        /// Posts stock value adjustments against the formation account. valoresDosAjustes is paired
        /// by index with saldosEmEstoque and needs at least as many entries. A positive adjustment
        /// debits that balance's account and a negative one credits it, while the formation account
        /// takes the opposite side of their total. A zero adjustment still adds a line with no
        /// amounts. Unlike the activation entry, this one is flagged as a balance transfer.
        /// </summary>
        public LancamentoContabilBO ContabilizaAjusteFinanceiroDeEstoque(IEnumerable<SaldoEmEstoquePorAnoDeBalancoDTO> saldosEmEstoque, List<decimal> valoresDosAjustes, DateTime dataDeReferencia)
        {
            if (Cultura.IdContaCulturasEmFormacao == null || Cultura.IdContaCulturasEmFormacao == 0)
                throw new Exception("Conta contábil de culturas em formação não atribuída para " + Cultura.Nome + "!");

            var totalDeAjustes = valoresDosAjustes.Sum();

            LancamentoContabilBO lancamento = new LancamentoContabilBO
            {
                DataReferencia = dataDeReferencia,
                Historico = "AJUSTE DE CUSTO MÉDIO DE " + Cultura.Nome + " - " + AnoAgricola.AnoFormatado + " (ATIVAÇÃO DOS CUSTOS)",
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                Origem = "Ativação de custos",
                IsTransferenciaDeSaldo = true,
                Valor = Math.Abs(totalDeAjustes)
            };

            this.PropertyChanged += new PropertyChangedEventHandler(lancamento.OrigemChanged);
            
            LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = (int)Cultura.IdContaCulturasEmFormacao,
                ValorDebito = totalDeAjustes < 0 ? -totalDeAjustes : null,
                ValorCredito = totalDeAjustes > 0 ? totalDeAjustes : null
            };

            lancamento.AdicionaPartida(partida);

            for (int i = 0; i < saldosEmEstoque.Count(); i++)
            {
                var saldo = saldosEmEstoque.ElementAt(i);
                var ajuste = valoresDosAjustes[i];

                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = saldo.IdContaContabil,
                    ValorDebito = ajuste > 0 ? ajuste : null,
                    ValorCredito = ajuste < 0 ? -ajuste : null
                };

                lancamento.AdicionaPartida(partida);
            }

            return lancamento;
        }

        /// <summary>
        /// Builds a value-only stock movement for one balance: quantity, volumes and average cost
        /// are zero, so only the stock's value changes. A positive valor is an ENTRADA; zero or
        /// negative is a SAIDA, and Valor holds the absolute amount. The unit of volume is set to
        /// the unit of measure's id. DataEHora records the current clock time, while DataReferencia
        /// takes the given date.
        /// </summary>
        public MovimentoDeEstoqueBO CriaMovimentoDeAjusteFinanceiroDeEstoque(SaldoEmEstoquePorAnoDeBalancoDTO saldoDeEstoque, int idUsuario, decimal valor, DateTime dataDeReerencia)
        {
            var movimento = new MovimentoDeEstoqueBO
            {
                CustoMedio = 0,
                DataEHora = DateTime.Now,
                DataReferencia = dataDeReerencia,
                Historico = "AJUSTE DE CUSTO MÉDIO DE " + Cultura.Nome + " - " + AnoAgricola.AnoFormatado + " (ATIVAÇÃO DOS CUSTOS)",
                IdItem = saldoDeEstoque.IdItem,
                IdLocal = saldoDeEstoque.IdLocal,
                IdUnidadeDeMedida = saldoDeEstoque.IdUnidadeDeMedida,
                IdUnidadeDeVolume = saldoDeEstoque.IdUnidadeDeMedida,
                IdUsuario = idUsuario,
                Multiplo = 1,
                Natureza = valor > 0 ? "ENTRADA" : "SAIDA",
                NumeroDeVolumes = 0,
                NumeroDocumento = string.Empty,
                Origem = "Ativação de custos",
                Quantidade = 0,
                Valor = Math.Abs(valor)
            };

            this.PropertyChanged += new PropertyChangedEventHandler(movimento.OrigemChanged);
            return movimento;
        }
    }
}
