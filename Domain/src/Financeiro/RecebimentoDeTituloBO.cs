/*
 * Holds one receipt against an account receivable and turns it into an income-tax entry. Each
 * setter raises PropertyChanged only when the value really changes. ContaAReceber is fetched
 * through repositorio on first read and cached until IdContaAReceber changes.
 * ContabilizaBaixaDeContaAReceberPorAdiantamento reads that account, its credits and its invoice
 * retentions, and builds a LancamentoIRPFBO from a LancamentoContabilBO. The entry is filled in
 * this order: the first debit, one partida per retention, one per credit, then the remaining
 * accounting partidas, and finally it is adjusted and consolidated. repositorio must be set before
 * either ContaAReceber or the accounting method is used.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.IRPF;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Linq;

namespace Domain.Financeiro
{
    /// <summary>
    /// Classe de Negócios para o Recebimento de Títulos (Contas a Receber)
    /// </summary>
    public class RecebimentoDeTituloBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdContaAReceber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DataRecebimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdContaCorrente;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NumeroDoCheque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdMovimentacaoFinanceira;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorPrincipal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorDosJuros;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorDaMulta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorDeOutrosAcrescimos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorDaVariacaoCambial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorDosDescontos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorRecebido;

        /// <summary>
        /// Share of ValorPrincipal that the accounting method spreads over the account's credits.
        /// For example, with ValorPrincipal 1000 and a coefficient of 0.9, a total of 900 is
        /// distributed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _CoeficienteDeRetencao;

        /// <summary>
        /// Propriedade que armazena o Identificador da Conta a Receber
        /// </summary>
        public int IdContaAReceber
        {
            get { return _IdContaAReceber; }
            set
            {
                if (_IdContaAReceber != value)
                {
                    _IdContaAReceber = value;
                    // Dropping the cached account makes the next ContaAReceber read load the
                    // account for the new id. The ContaAReceber notification is raised too, so
                    // bindings on the account refresh along with the id.
                    contaAReceber = null;
                    OnPropertyChanged(PropertyNames.ContaAReceber);
                    OnPropertyChanged(PropertyNames.IdContaAReceber);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena a Data de hora do Recebimento
        /// </summary>
        public DateTime DataRecebimento
        {
            get { return _DataRecebimento; }
            set
            {
                if (_DataRecebimento != value)
                {
                    _DataRecebimento = value;
                    OnPropertyChanged(PropertyNames.DataRecebimento);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o Identificador da Conta Corrente
        /// </summary>
        public int? IdContaCorrente
        {
            get { return _IdContaCorrente; }
            set
            {
                if (_IdContaCorrente != value)
                {
                    _IdContaCorrente = value;
                    OnPropertyChanged(PropertyNames.IdContaCorrente);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o Número do Cheque
        /// </summary>
        public string NumeroDoCheque
        {
            get { return _NumeroDoCheque; }
            set
            {
                if (_NumeroDoCheque != value)
                {
                    _NumeroDoCheque = value;
                    OnPropertyChanged(PropertyNames.NumeroDoCheque);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o Identificador da Movimentação Financeira de Origem
        /// </summary>
        public int? IdMovimentacaoFinanceira
        {
            get { return _IdMovimentacaoFinanceira; }
            set
            {
                if (_IdMovimentacaoFinanceira != value)
                {
                    _IdMovimentacaoFinanceira = value;
                    OnPropertyChanged(PropertyNames.IdMovimentacaoFinanceira);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor principal do recebimento.
        /// </summary>
        public decimal ValorPrincipal
        {
            get { return _ValorPrincipal; }
            set
            {
                if (_ValorPrincipal != value)
                {
                    _ValorPrincipal = value;
                    OnPropertyChanged(PropertyNames.ValorPrincipal);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor dos juros do recebimento.
        /// </summary>
        public decimal ValorDosJuros
        {
            get { return _ValorDosJuros; }
            set
            {
                if (_ValorDosJuros != value)
                {
                    _ValorDosJuros = value;
                    OnPropertyChanged(PropertyNames.ValorDosJuros);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor da multa do recebimento.
        /// </summary>
        public decimal ValorDaMulta
        {
            get { return _ValorDaMulta; }
            set
            {
                if (_ValorDaMulta != value)
                {
                    _ValorDaMulta = value;
                    OnPropertyChanged(PropertyNames.ValorDaMulta);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor dos outros acréscimos do recebimento.
        /// </summary>
        public decimal ValorDeOutrosAcrescimos
        {
            get { return _ValorDeOutrosAcrescimos; }
            set
            {
                if (_ValorDeOutrosAcrescimos != value)
                {
                    _ValorDeOutrosAcrescimos = value;
                    OnPropertyChanged(PropertyNames.ValorDeOutrosAcrescimos);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor da variação cambial do recebimento.
        /// </summary>
        public decimal ValorDaVariacaoCambial
        {
            get { return _ValorDaVariacaoCambial; }
            set
            {
                if (_ValorDaVariacaoCambial != value)
                {
                    _ValorDaVariacaoCambial = value;
                    OnPropertyChanged(PropertyNames.ValorDaVariacaoCambial);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor dos descontos do recebimento.
        /// </summary>
        public decimal ValorDosDescontos
        {
            get { return _ValorDosDescontos; }
            set
            {
                if (_ValorDosDescontos != value)
                {
                    _ValorDosDescontos = value;
                    OnPropertyChanged(PropertyNames.ValorDosDescontos);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor recebido do recebimento.
        /// </summary>
        public decimal ValorRecebido
        {
            get { return _ValorRecebido; }
            set
            {
                if (_ValorRecebido != value)
                {
                    _ValorRecebido = value;
                    OnPropertyChanged(PropertyNames.ValorRecebido);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o coeficiente de retenção do recebimento.
        /// </summary>
        public decimal CoeficienteDeRetencao
        {
            get { return _CoeficienteDeRetencao; }
            set
            {
                if (_CoeficienteDeRetencao != value)
                {
                    _CoeficienteDeRetencao = value;
                    OnPropertyChanged(PropertyNames.CoeficienteDeRetencao);
                }
            }
        }

        #region Propriedades associativas

        private ContaAReceberBO contaAReceber;

        /// <summary>
        /// Lazy lookup. It throws when there is no repositorio or when the account does not exist.
        /// A cached instance is returned even if it was loaded before other properties changed.
        /// </summary>
        public ContaAReceberBO ContaAReceber
        {
            get
            {
                if (contaAReceber != null)
                    return contaAReceber;

                // Checked before the lookup so a missing repository gives a clear message instead
                // of a null dereference.
                if (repositorio == null)
                    throw new Exception("Sem acesso ao repositório!");

                contaAReceber = repositorio.ContasAReceber.Consulta(IdContaAReceber);

                if (contaAReceber == null)
                    throw new Exception($"Conta a receber {IdContaAReceber} não encontrada!");

                // The loaded account keeps its own repositorio if it already has one. Otherwise it
                // gets this one, so its own lazy lookups (such as Fatura) can work.
                contaAReceber.Repositorio = contaAReceber.Repositorio ?? repositorio;

                return contaAReceber;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Builds the income-tax entry for settling this receivable through an advance. Any
        /// exception in the body makes it return null. That includes a missing account, a null
        /// Value, an empty debit list or a zero divisor, so callers cannot tell these failures
        /// apart.
        /// </summary>
        public LancamentoIRPFBO ContabilizaBaixaDeContaAReceberPorAdiantamento(LancamentoContabilBO lancamentoContabil)
        {
            try
            {
                // The header is copied from the accounting entry, with Historico passed through
                // Truncate(150). Valor starts as the accounting total, and each retention is added
                // to it further down.
                var lancamentoIRPF = new LancamentoIRPFBO(repositorio)
                {
                    DataReferencia = lancamentoContabil.DataReferencia.Value,
                    Historico = lancamentoContabil.Historico.Truncate(150),
                    IdEmpresa = lancamentoContabil.IdEmpresa,
                    IdOrigem = lancamentoContabil.Id,
                    NumeroDocumento = lancamentoContabil.NumeroDocumento,
                    Valor = lancamentoContabil.Valor.Value
                };

                // Later PropertyChanged events on the accounting entry are handed to the IRPF
                // entry's OrigemChanged handler.
                lancamentoContabil.PropertyChanged += lancamentoIRPF.OrigemChanged;

                // Both lists are read once. creditos supplies each credit's share and also the
                // IdImovelRural of its first item for partidas that have no property of their own.
                var creditos = repositorio.CreditosDeContasAReceber.ListaCreditosDeContaAReceber(IdContaAReceber);
                var retencoes = repositorio.Faturas.ListaRetencoesDeContaAReceber(IdContaAReceber);

                // First() throws when the accounting entry has no debits, which ends in a null
                // result.
                var primeiroDebito = lancamentoContabil.Debitos.First();
                // IdContaIRPF.Value throws when the accounting account has no IRPF account mapped.
                // The same holds for every lookup below.
                var contaContabil = repositorio.ContasContabeis.ConsultaConta(primeiroDebito.IdContaContabil);
                var partidaIRPF = new LancamentoIRPFBO.Partida
                {
                    Historico = primeiroDebito.Historico,
                    IdContaIRPF = contaContabil.IdContaIRPF.Value,
                    IdImovelRural = primeiroDebito.IdImovelRural,
                    IdLancamentoProvisao = primeiroDebito.IdLancamento,
                    IdPartidaProvisao = primeiroDebito.Id,
                    ValorDebito = primeiroDebito.ValorDebito
                };

                // The IRPF partida is wired to its source debit, just as the header is wired to
                // the accounting entry.
                primeiroDebito.PropertyChanged += partidaIRPF.OrigemChanged;

                lancamentoIRPF.AdicionaPartida(partidaIRPF);

                // Each invoice retention becomes a debit equal to this receipt's share of it. With
                // a receipt principal of 500, an account principal of 1000, an invoice net total
                // of 2000 and a retention of 80, the debit is 0.5 × 0.5 × 80 = 20.00. A zero
                // account principal or a zero invoice net total throws, and the method returns
                // null.
                foreach (var retencao in retencoes)
                {
                    contaContabil = repositorio.ContasContabeis.ConsultaConta(retencao.IdContaContabil);

                    var partidaRetencao = new LancamentoIRPFBO.Partida
                    {
                        Historico = retencao.NomeDoDesconto,
                        IdContaIRPF = contaContabil.IdContaIRPF.Value,
                        IdImovelRural = creditos.FirstOrDefault()?.IdImovelRural,
                        IdClienteFornecedor = ContaAReceber.IdCliente,
                        IdLancamentoProvisao = 0,
                        IdPartidaProvisao = 0,
                        ValorDebito = decimal.Round((ValorPrincipal / ContaAReceber.ValorPrincipal) * (ContaAReceber.ValorPrincipal / ContaAReceber.Fatura.ValorTotalLiquido) * retencao.ValorDaRetencao, 2)
                    };
                    lancamentoIRPF.AdicionaPartida(partidaRetencao);

                    // The retention is added to the header total, so the adjustments at the end
                    // balance against a total that includes retained amounts.
                    lancamentoIRPF.Valor += partidaRetencao.ValorDebito.Value;
                }

                // Used as the divisor for each credit's share. If credits exist but sum to zero,
                // the division throws and the result is null. An empty list simply skips the loop.
                var totalCreditos = creditos.Sum(p => p.Valor);

                foreach (var creditoDeContaAReceber in creditos)
                {
                    contaContabil = repositorio.ContasContabeis.ConsultaConta(creditoDeContaAReceber.IdContaContabil);

                    // Each credit gets its proportional part of ValorPrincipal ×
                    // CoeficienteDeRetencao, rounded to 2 places. With credits of 300 and 700, a
                    // principal of 1000 and a coefficient of 0.9, the credits become 270.00 and
                    // 630.00.
                    var partidaCreditoDeContaAReceber = new LancamentoIRPFBO.Partida
                    {
                        Historico = creditoDeContaAReceber.Historico,
                        IdContaIRPF = contaContabil.IdContaIRPF.Value,
                        IdImovelRural = creditoDeContaAReceber.IdImovelRural,
                        IdClienteFornecedor = ContaAReceber.IdCliente,
                        IdLancamentoProvisao = creditoDeContaAReceber.IdLancamento,
                        IdPartidaProvisao = creditoDeContaAReceber.IdPartida,
                        ValorCredito = decimal.Round(((creditoDeContaAReceber.Valor / totalCreditos) * (ValorPrincipal * CoeficienteDeRetencao)), 2)
                    };
                    lancamentoIRPF.AdicionaPartida(partidaCreditoDeContaAReceber);
                }

                // The remaining accounting partidas are copied with their original debit and
                // credit values, except for the two kinds skipped below.
                foreach (var partidaContabil in lancamentoContabil.Partidas)
                {
                    // Partidas tied to a client or supplier (a non-null, non-zero id) are not
                    // copied.
                    if (partidaContabil.IdClienteFornecedor != null && partidaContabil.IdClienteFornecedor != 0)
                        continue;

                    // A credit exactly equal to ValorRecebido is skipped. The match is made by
                    // amount alone.
                    if (partidaContabil.ValorCredito != null && partidaContabil.ValorCredito == ValorRecebido)
                        continue;

                    contaContabil = repositorio.ContasContabeis.ConsultaConta(partidaContabil.IdContaContabil);

                    var partida = new LancamentoIRPFBO.Partida
                    {
                        IdContaIRPF = contaContabil.IdContaIRPF.Value,
                        IdImovelRural = creditos.FirstOrDefault()?.IdImovelRural,
                        IdClienteFornecedor = ContaAReceber.IdCliente,
                        IdLancamentoProvisao = partidaContabil.IdLancamento,
                        IdPartidaProvisao = partidaContabil.Id,
                        ValorDebito = partidaContabil.ValorDebito,
                        ValorCredito = partidaContabil.ValorCredito
                    };

                    // Wired so later changes to the accounting partida reach the IRPF partida.
                    partidaContabil.PropertyChanged += partida.OrigemChanged;

                    lancamentoIRPF.AdicionaPartida(partida);
                }

                // Credits and debits are adjusted against the header Valor, which by now includes
                // every retention. Only after that are zeroed partidas removed and the rest
                // consolidated.
                lancamentoIRPF.AjustaCreditos(lancamentoIRPF.Valor);
                lancamentoIRPF.AjustaDebitos(lancamentoIRPF.Valor);
                lancamentoIRPF.RemovePartidasZeradas();
                lancamentoIRPF.ConsolidaPartidas();

                return lancamentoIRPF;
            }
            catch
            {
                // Any failure above ends here, so the caller receives null rather than an
                // exception.
                return null;
            }

        }

        #endregion Métodos
    }
}
