/*
 * Represents an agricultural year as a change-notifying object whose first and last dates come
 * from the start year and a month held in system parameters. Atualiza copies a DTO and recomputes
 * the dates, and AlteraMesInicial recomputes them for a given month. Valida gathers every rule
 * breach into one exception. GeraLancamentoDeEncerramento builds the closing entry, which zeroes
 * each account balance and posts the net difference to the parameterised profit account. Valida,
 * GeraLancamentoDeEncerramento and MesInicial read through the inherited repositorio, so it must
 * be set before they are used.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Domain.ContabilidadeGerencial
{
    public class AnoAgricolaBO : BasicBO
    {
        private int anoInicial;
        private int anoFinal;
        private bool ativo;
        private string anoFormatado;
        /// <summary>
        /// The two dates never come from the DTO. Only Atualiza and AlteraMesInicial set them, and
        /// they keep their old values while AnoInicial is 1900 or below.
        /// </summary>
        private DateTime dataInicial;
        private DateTime dataFinal;

        public int AnoInicial
        {
            get { return anoInicial; }
            set
            {
                if(anoInicial != value)
                {
                    anoInicial = value;
                    NotifyOfPropertyChange(x => x.AnoInicial);
                }
            }
        }

        public int AnoFinal
        {
            get { return anoFinal; }
            set
            {
                if (anoFinal != value)
                {
                    anoFinal = value;
                    NotifyOfPropertyChange(x => x.AnoFinal);
                }
            }
        }
        public bool Ativo
        {
            get
            {
                return this.ativo;
            }
            set
            {
                if(this.ativo != value)
                {
                    this.ativo = value;
                    NotifyOfPropertyChange(x => x.Ativo);
                }
            }
        }
        public String AnoFormatado
        {
            get { return anoFormatado; }
            set
            {
                if (anoFormatado != value)
                {
                    anoFormatado = value;
                    NotifyOfPropertyChange(x => x.AnoFormatado);
                }
            }
        }
        public DateTime DataInicial
        {
            get { return dataInicial; }
            set
            {
                if (dataInicial != value)
                {
                    dataInicial = value;
                    NotifyOfPropertyChange(x => x.DataInicial);
                }
            }
        }

        public DateTime DataFinal
        {
            get { return dataFinal; }
            set
            {
                if (dataFinal != value)
                {
                    dataFinal = value;
                    NotifyOfPropertyChange(x => x.DataFinal);
                }
            }
        }

        public void Atualiza(AnoAgricolaDTO anoAgricolaDTO)
        {
            AnoInicial = anoAgricolaDTO.AnoInicial;
            AnoFinal = anoAgricolaDTO.AnoFinal;
            AnoFormatado = anoAgricolaDTO.AnoFormatado;
            Ativo = anoAgricolaDTO.Ativo;
            TimeStamp = anoAgricolaDTO.TimeStamp;

            // Years of 1900 or below, including an unset 0, leave both dates untouched. This path
            // does not check the month, so a MesInicial parameter outside 1 to 12 makes the
            // DateTime constructor throw here.
            if (AnoInicial > 1900)
            {
                DataInicial = new DateTime(AnoInicial, MesInicial, 1);
                // The period always spans twelve months. With month 7 and year N it starts on day
                // 1 of month 7 of N and ends on the last day of month 6 of N+1.
                DataFinal = DataInicial.AddYears(1).AddDays(-1);
            }
        }

        /// <summary>
        /// Recomputes the period for a caller-chosen month without storing that month. MesInicial
        /// still reads the parameter, so a later Atualiza moves the dates back to the parameter
        /// month.
        /// </summary>
        public void AlteraMesInicial(int mesInicial)
        {
            if (mesInicial < 1 || mesInicial > 12)
                throw new Exception("Mês incorreto!");

            // A valid month with an unset year changes nothing and does not throw.
            if (AnoInicial > 1900)
            {
                DataInicial = new DateTime(AnoInicial, mesInicial, 1);
                DataFinal = DataInicial.AddYears(1).AddDays(-1);
            }
        }

        /// <summary>
        /// Each failing rule appends one line, and all lines are thrown together. An AnoInicial of
        /// 0 yields two lines, because it also fails the four-digit range.
        /// </summary>
        public void Valida()
        {
            var exc = new StringBuilder();

            var formato = repositorio.ParametrosDeSistema.ValorDeParametro("FORMATO_ANO");

            if (AnoInicial == 0)
                exc.AppendLine("Ano não informado!");

            if (AnoInicial < 1000 || AnoInicial > 9999)
                exc.AppendLine("O ano deve possuir 4 dígitos!");

            // AnoFinal is checked only when FORMATO_ANO is exactly "aaaa/aaaa". Any other value,
            // null included, skips both AnoFinal rules.
            if (formato == "aaaa/aaaa" && AnoFinal == 0)
                exc.AppendLine("Ano final não informado!");

            if (formato == "aaaa/aaaa" && (AnoFinal < 1000 || AnoFinal > 9999))
                exc.AppendLine("O ano final deve possuir 4 dígitos!");

            if (exc.Length > 0)
                throw new Exception(exc.ToString());
        }

        /// <summary>
        /// Every movement with a non-zero balance gets one line that reverses that balance. The net
        /// of all lines then goes to the profit account so the two sides match. The entry is dated
        /// DataFinal, so the period dates should be set before this is called.
        /// </summary>
        public LancamentoContabilDTO GeraLancamentoDeEncerramento(int idEmpresa, List<MovimentoContabilDTO> movimentos)
        {
            var contaLucros = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_LUCROS");
            if (contaLucros == null)
                throw new Exception("Conta de lucros e prejuízos não definida!");
            contaLucros.Repositorio = repositorio;

            var lancto = new LancamentoContabilDTO()
            {
                DataReferencia = DataFinal,
                Historico = "ENCERRAMENTO DO EXERCÍCIO " + AnoFormatado,
                IdAnoAgricola = this.Id,
                IdEmpresa = idEmpresa,
                IdOrigem = idEmpresa,
                Origem = "EncerramentoDeExercicio",
                IsTransferenciaDeSaldo = true
            };

            foreach (var movimento in movimentos)
            {
                var conta = repositorio.ContasContabeis.ConsultaConta(movimento.IdConta);
                if (conta == null)
                    throw new Exception(string.Format("Conta contábil {0} não encontrada!", movimento.IdConta));
                conta.Repositorio = conta.Repositorio ?? repositorio;

                // Only the exact string "CREDORA" counts as credit nature; any other value takes
                // the debit-nature branch. A credit-nature account with 1000 credited and 200
                // debited has balance 800, posted as an 800 debit. A negative balance is posted as
                // a credit instead.
                if (conta.Natureza == "CREDORA")
                {
                    var saldo = movimento.ValorCredito - movimento.ValorDebito;
                    if (saldo == 0) continue;

                    lancto.Partidas.Add(new LancamentoContabilDTO.Partida()
                    {
                        IdContaContabil = movimento.IdConta,
                        CodigoReduzidoDaContaContabil = movimento.CodigoReduzidoDaConta,
                        NomeDaContaContabil = string.Format("{0} - {1}", movimento.CodigoReduzidoDaConta, movimento.NomeDaConta),
                        ValorDebito = saldo > 0 ? saldo : null,
                        ValorCredito = saldo < 0 ? -saldo : null
                    });
                }
                else
                {
                    // Mirror case: an account with 500 debited and nothing credited has balance
                    // 500 and gets a 500 credit line.
                    var saldo = movimento.ValorDebito - movimento.ValorCredito;
                    if (saldo == 0) continue;

                    lancto.Partidas.Add(new LancamentoContabilDTO.Partida()
                    {
                        IdContaContabil = movimento.IdConta,
                        CodigoReduzidoDaContaContabil = movimento.CodigoReduzidoDaConta,
                        NomeDaContaContabil = string.Format("{0} - {1}", movimento.CodigoReduzidoDaConta, movimento.NomeDaConta),
                        ValorDebito = saldo < 0 ? -saldo : null,
                        ValorCredito = saldo > 0 ? saldo : null
                    });
                }
            }

            var totalDebito = lancto.Debitos.Sum(c => c.ValorDebito);
            var totalCredito = lancto.Creditos.Sum(c => c.ValorCredito);

            // Valor is the larger total, which equals each side once the profit line below is
            // added.
            lancto.Valor = (totalDebito > totalCredito) ? totalDebito : totalCredito;

            // The profit account takes the difference on the short side. Totals of 800 debit and
            // 500 credit give Valor 800 and a 300 credit to the profit account. Equal totals add
            // no profit line.
            if (totalDebito < totalCredito)
            {
                lancto.Partidas.Add(new LancamentoContabilDTO.Partida()
                {
                    IdContaContabil = contaLucros.Id,
                    CodigoReduzidoDaContaContabil = contaLucros.CodigoReduzido,
                    NomeDaContaContabil = string.Format("{0} - {1}", contaLucros.CodigoReduzido, contaLucros.Nome),
                    ValorDebito = totalCredito - totalDebito,
                });
            }
            else if (totalDebito > totalCredito)
            {
                lancto.Partidas.Add(new LancamentoContabilDTO.Partida()
                {
                    IdContaContabil = contaLucros.Id,
                    CodigoReduzidoDaContaContabil = contaLucros.CodigoReduzido,
                    NomeDaContaContabil = string.Format("{0} - {1}", contaLucros.CodigoReduzido, contaLucros.Nome),
                    ValorCredito = totalDebito - totalCredito,
                });
            }

            return lancto;
        }

        /// <summary>
        /// Read from system parameters on every access and not cached. Only Atualiza uses it.
        /// </summary>
        private int MesInicial
        {
            get
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsInt("MES_INICIAL_DO_ANO_AGRICOLA");
            }
        }

    }
}
