/*
 * Represents a receivable title (conta a receber) as a domain object. It keeps entered amounts,
 * received amounts and pending amounts separately, and recomputes the derived totals through
 * CalculaValores whenever an input amount changes. Each public setter returns early when the value
 * is unchanged and otherwise raises OnPropertyUpdate, so listeners only see real changes. Related
 * objects (company, customer, business unit, invoice, accounting entry, receipts) are loaded
 * lazily through the inherited repositorio and cached in fields. Baixa and Atualiza(recebimento)
 * accumulate receipts, ContabilizaBaixa builds the write-off accounting entry from the title's
 * provision, and GeraBoletoBancario builds a bank slip and advances the current account's next
 * NossoNumero.
 */
namespace Domain.Financeiro {
    using Domain.ContabilidadeGerencial;
    using DataTransfer.DTO;
    using Domain.Vendas;
    using entity;
    using Infra.TypeExtension;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Business object for one receivable title, built on BasicBO. It uses BasicBO's repositorio,
    /// Id, TimeStamp and OnPropertyUpdate.
    /// </summary>
    public class ContaAReceberBO : BasicBO {
        private int idEmpresa;
        private int idCliente;
        /// <summary>
        /// Nullable because a title may have no business unit; in that case UnidadeDeNegocio
        /// returns null instead of querying.
        /// </summary>
        private int? idUnidadeDeNegocio;
        /// <summary>
        /// When set, the title belongs to an invoice. This changes the lookup path in
        /// LancamentoContabil and blocks deletion in ValidaParaExclusao.
        /// </summary>
        private int? idFatura;
        /// <summary>
        /// Cache for the Empresa getter, cleared by the IdEmpresa setter so the next access reloads
        /// the matching company.
        /// </summary>
        private EmpresaBO empresa;
        /// <summary>
        /// Cache for the Cliente getter, cleared by the IdCliente setter.
        /// </summary>
        private ClienteFornecedorBO cliente;
        /// <summary>
        /// Cache for UnidadeDeNegocio, cleared by the IdUnidadeDeNegocio setter.
        /// </summary>
        private UnidadeDeNegocioBO unidadeDeNegocio;
        /// <summary>
        /// Cache for the first non-null accounting entry found by the LancamentoContabil getter; no
        /// shown setter clears it.
        /// </summary>
        private LancamentoContabilBO lancamentoContabil;
        /// <summary>
        /// Cache for Fatura, cleared by the IdFatura setter.
        /// </summary>
        private FaturaBO fatura;
        /// <summary>
        /// Original principal of the title; the base from which every total in CalculaValores
        /// starts.
        /// </summary>
        private decimal valorPrincipal;
        /// <summary>
        /// Principal already received, accumulated by Baixa and Atualiza(recebimento); subtracted
        /// from ValorPrincipal to get ValorPrincipalAReceber.
        /// </summary>
        private decimal valorPrincipalRecebido;
        /// <summary>
        /// Discounts already granted on past receipts; subtracted in ValorRecebido and added to
        /// pending discounts to form ValorDosDescontos.
        /// </summary>
        private decimal valorDosDescontosAplicados;
        private decimal valorDaMultaRecebida;
        private decimal valorDosJurosRecebidos;
        /// <summary>
        /// Lazily loaded list of receipts for this title's Id, filled on first access of
        /// Recebimentos.
        /// </summary>
        private List<RecebimentoDeTituloBO> recebimentos;
        private decimal valorDeOutrosAcrescimosRecebidos;
        /// <summary>
        /// Pending interest; Atualiza(recebimento) lowers it by each receipt's interest, never
        /// below zero.
        /// </summary>
        private decimal valorDosJurosAReceber;
        private decimal valorDaMultaAReceber;
        private decimal valorDeOutrosAcrescimosAReceber;
        /// <summary>
        /// Discount still to be granted on the remaining balance; subtracted from SaldoAReceber and
        /// sent to the bank slip as ValorDesconto.
        /// </summary>
        private decimal valorDosDescontosAAplicar;
        /// <summary>
        /// Total exchange variation of the title; included in Valor and, net of the received part,
        /// in SaldoAReceber, but not in ValorParaRecebimento.
        /// </summary>
        private decimal valorDaVariacaoCambial;
        /// <summary>
        /// Exchange variation already received; there is no separate pending field for it because
        /// the pending part is derived as ValorDaVariacaoCambial minus this value.
        /// </summary>
        private decimal valorDaVariacaoCambialRecebida;

        /// <summary>
        /// DebuggerBrowsable Never hides these backing fields in the debugger, so only the matching
        /// public properties are shown. Tipo must equal "Titulo" for GeraBoletoBancario to issue a
        /// slip.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string tipo;

        /// <summary>
        /// Data de Vencimento
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private DateTime dataVencimento;

        /// <summary>
        /// Data do Fluxo de Caixa
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private DateTime dataFluxoDeCaixa;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string numeroDocumento;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string numeroParcela;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private DateTime? dataLiquidacao;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string observacoes;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private DateTime? dataRecebimento;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int? idContaCorrente;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string nfEntrada;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private DateTime? dataEmissao;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int? idMovimentacaoFinanceira;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int idAnoAgricola;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string origem;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int? idOrigem;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int idMoeda;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string numeroDaLiquidacao;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string numeroDaDotacao;

        /// <summary>
        /// Date of the most recent receipt, overwritten by Baixa and Atualiza(recebimento) with the
        /// receipt's date.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private DateTime? dataDoUltimoRecebimento;

        /// <summary>
        /// Derived total actually received, written only by CalculaValores through the private
        /// setter.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valorRecebido;

        /// <summary>
        /// Derived: ValorPrincipal minus ValorPrincipalRecebido.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valorPrincipalAReceber;

        /// <summary>
        /// Derived: ValorDaVariacaoCambial minus ValorDaVariacaoCambialRecebida.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valorDaVariacaoCambialAReceber;

        /// <summary>
        /// Derived gross value of the title including charges, discounts and exchange variation.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valor;

        /// <summary>
        /// Derived totals: the received part plus the pending part of each component.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valorDosDescontos;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valorDaMulta;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valorDosJuros;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal valorDeOutrosAcrescimos;

        /// <summary>
        /// Derived remaining balance. GeraBoletoBancario refuses to issue a slip when it is zero or
        /// negative.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private decimal saldoAReceber;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int? codigoDoTipoDeDocumento;

        /// <summary>
        /// Protest flag and days, copied as-is to the generated bank slip.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private bool isProtestar;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int diasProtesto;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int? idPrevisao;

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int? idNotaFiscalDeServicos;

        /// <summary>
        /// Strings are compared ordinally, so a change in letter case counts as a change and raises
        /// the notification.
        /// </summary>
        public string Tipo {
            get { return tipo; }
            set {
                if (string.Equals( tipo, value, StringComparison.Ordinal ))
                    return;
                tipo = value;
                OnPropertyUpdate( PropertyNames.Tipo );
            }
        }

        public DateTime DataVencimento {
            get { return dataVencimento; }
            set {
                if (dataVencimento == value)
                    return;
                dataVencimento = value;
                OnPropertyUpdate( PropertyNames.DataVencimento );
            }
        }

        public DateTime DataFluxoDeCaixa {
            get { return dataFluxoDeCaixa; }
            set {
                if (dataFluxoDeCaixa == value)
                    return;
                dataFluxoDeCaixa = value;
                OnPropertyUpdate( PropertyNames.DataFluxoDeCaixa );
            }
        }

        /// <summary>
        /// Also notifies ValorParaRecebimento, because that getter reads ValorPrincipal directly.
        /// It then recomputes every derived total.
        /// </summary>
        public decimal ValorPrincipal {
            get { return valorPrincipal; }
            set {
                if (valorPrincipal == value)
                    return;
                valorPrincipal = value;
                OnPropertyUpdate( PropertyNames.ValorParaRecebimento );
                OnPropertyUpdate( PropertyNames.ValorPrincipal );
                CalculaValores();
            }
        }

        /// <summary>
        /// Each of these pending-amount setters recomputes the derived totals, so SaldoAReceber
        /// stays consistent after any single assignment.
        /// </summary>
        public decimal ValorDosJurosAReceber {
            get { return valorDosJurosAReceber; }
            set {
                if (valorDosJurosAReceber == value)
                    return;
                valorDosJurosAReceber = value;
                OnPropertyUpdate( PropertyNames.ValorDosJurosAReceber );
                CalculaValores();
            }
        }

        public decimal ValorDaMultaAReceber {
            get { return valorDaMultaAReceber; }
            set {
                if (valorDaMultaAReceber == value)
                    return;
                valorDaMultaAReceber = value;
                OnPropertyUpdate( PropertyNames.ValorDaMultaAReceber );
                CalculaValores();
            }
        }

        public decimal ValorDeOutrosAcrescimosAReceber {
            get { return valorDeOutrosAcrescimosAReceber; }
            set {
                if (valorDeOutrosAcrescimosAReceber == value)
                    return;
                valorDeOutrosAcrescimosAReceber = value;
                OnPropertyUpdate( PropertyNames.ValorDeOutrosAcrescimosAReceber );
                CalculaValores();
            }
        }

        public decimal ValorDosDescontosAAplicar {
            get { return valorDosDescontosAAplicar; }
            set {
                if (valorDosDescontosAAplicar == value)
                    return;
                valorDosDescontosAAplicar = value;
                OnPropertyUpdate( PropertyNames.ValorDosDescontosAAplicar );
                CalculaValores();
            }
        }

        /// <summary>
        /// Changing the total variation also changes Valor, ValorDaVariacaoCambialAReceber and
        /// SaldoAReceber through CalculaValores.
        /// </summary>
        public decimal ValorDaVariacaoCambial {
            get { return valorDaVariacaoCambial; }
            set {
                if (valorDaVariacaoCambial == value)
                    return;
                valorDaVariacaoCambial = value;
                OnPropertyUpdate( PropertyNames.ValorDaVariacaoCambial );
                CalculaValores();
            }
        }

        /// <summary>
        /// Notifies Empresa as well and drops the cached company, so the next Empresa access
        /// queries the company for the new id.
        /// </summary>
        public int IdEmpresa {
            get { return idEmpresa; }
            set {
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                OnPropertyUpdate( PropertyNames.Empresa );
                OnPropertyUpdate( PropertyNames.IdEmpresa );
                empresa = null;
            }
        }

        /// <summary>
        /// Drops the cached customer so Cliente reloads it for the new id.
        /// </summary>
        public int IdCliente {
            get { return idCliente; }
            set {
                if (idCliente == value)
                    return;
                idCliente = value;
                OnPropertyUpdate( PropertyNames.Cliente );
                OnPropertyUpdate( PropertyNames.IdCliente );
                cliente = null;
            }
        }

        public string NumeroDocumento {
            get { return numeroDocumento; }
            set {
                if (string.Equals( numeroDocumento, value, StringComparison.Ordinal ))
                    return;
                numeroDocumento = value;
                OnPropertyUpdate( PropertyNames.NumeroDocumento );
            }
        }

        public string NumeroParcela {
            get { return numeroParcela; }
            set {
                if (string.Equals( numeroParcela, value, StringComparison.Ordinal ))
                    return;
                numeroParcela = value;
                OnPropertyUpdate( PropertyNames.NumeroParcela );
            }
        }

        public DateTime? DataLiquidacao {
            get { return dataLiquidacao; }
            set {
                if (dataLiquidacao == value)
                    return;
                dataLiquidacao = value;
                OnPropertyUpdate( PropertyNames.DataLiquidacao );
            }
        }

        public string Observacoes {
            get { return observacoes; }
            set {
                if (string.Equals( observacoes, value, StringComparison.Ordinal ))
                    return;
                observacoes = value;
                OnPropertyUpdate( PropertyNames.Observacoes );
            }
        }

        public DateTime? DataRecebimento {
            get { return dataRecebimento; }
            set {
                if (dataRecebimento == value)
                    return;
                dataRecebimento = value;
                OnPropertyUpdate( PropertyNames.DataRecebimento );
            }
        }

        public int? IdContaCorrente {
            get { return idContaCorrente; }
            set {
                if (idContaCorrente == value)
                    return;
                idContaCorrente = value;
                OnPropertyUpdate( PropertyNames.IdContaCorrente );
            }
        }

        public string NfEntrada {
            get { return nfEntrada; }
            set {
                if (string.Equals( nfEntrada, value, StringComparison.Ordinal ))
                    return;
                nfEntrada = value;
                OnPropertyUpdate( PropertyNames.NfEntrada );
            }
        }

        public DateTime? DataEmissao {
            get { return dataEmissao; }
            set {
                if (dataEmissao == value)
                    return;
                dataEmissao = value;
                OnPropertyUpdate( PropertyNames.DataEmissao );
            }
        }

        public int? IdMovimentacaoFinanceira {
            get { return idMovimentacaoFinanceira; }
            set {
                if (idMovimentacaoFinanceira == value)
                    return;
                idMovimentacaoFinanceira = value;
                OnPropertyUpdate( PropertyNames.IdMovimentacaoFinanceira );
            }
        }

        public int IdAnoAgricola {
            get { return idAnoAgricola; }
            set {
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                OnPropertyUpdate( PropertyNames.IdAnoAgricola );
            }
        }

        /// <summary>
        /// Clears the cached unit before storing the new id. UnidadeDeNegocio then either reloads
        /// or returns null when the id is null.
        /// </summary>
        public int? IdUnidadeDeNegocio {
            get { return idUnidadeDeNegocio; }
            set {
                if (idUnidadeDeNegocio == value)
                    return;
                unidadeDeNegocio = null;
                idUnidadeDeNegocio = value;
                OnPropertyUpdate( PropertyNames.UnidadeDeNegocio );
                OnPropertyUpdate( PropertyNames.IdUnidadeDeNegocio );
            }
        }

        /// <summary>
        /// Notifies LancamentoContabil because the getter picks its lookup path by IdFatura. It
        /// drops the cached invoice so Fatura reloads it.
        /// </summary>
        public int? IdFatura {
            get { return idFatura; }
            set {
                if (idFatura == value)
                    return;
                idFatura = value;
                OnPropertyUpdate( PropertyNames.LancamentoContabil );
                OnPropertyUpdate( PropertyNames.Fatura );
                OnPropertyUpdate( PropertyNames.IdFatura );
                fatura = null;
            }
        }

        /// <summary>
        /// Notifies LancamentoContabil because an Origem of "NF Saída" makes that getter look up
        /// the entry of the outbound invoice instead.
        /// </summary>
        public string Origem {
            get { return origem; }
            set {
                if (string.Equals( origem, value, StringComparison.Ordinal ))
                    return;
                origem = value;
                OnPropertyUpdate( PropertyNames.LancamentoContabil );
                OnPropertyUpdate( PropertyNames.Origem );
            }
        }

        /// <summary>
        /// Notifies LancamentoContabil because the "NF Saída" path looks the entry up by IdOrigem.
        /// </summary>
        public int? IdOrigem {
            get { return idOrigem; }
            set {
                if (idOrigem == value)
                    return;
                idOrigem = value;
                OnPropertyUpdate( PropertyNames.LancamentoContabil );
                OnPropertyUpdate( PropertyNames.IdOrigem );
            }
        }

        public int IdMoeda {
            get { return idMoeda; }
            set {
                if (idMoeda == value)
                    return;
                idMoeda = value;
                OnPropertyUpdate( PropertyNames.IdMoeda );
            }
        }

        public string NumeroDaLiquidacao {
            get { return numeroDaLiquidacao; }
            set {
                if (string.Equals( numeroDaLiquidacao, value, StringComparison.Ordinal ))
                    return;
                numeroDaLiquidacao = value;
                OnPropertyUpdate( PropertyNames.NumeroDaLiquidacao );
            }
        }

        public string NumeroDaDotacao {
            get { return numeroDaDotacao; }
            set {
                if (string.Equals( numeroDaDotacao, value, StringComparison.Ordinal ))
                    return;
                numeroDaDotacao = value;
                OnPropertyUpdate( PropertyNames.NumeroDaDotacao );
            }
        }

        public DateTime? DataDoUltimoRecebimento {
            get { return dataDoUltimoRecebimento; }
            set {
                if (dataDoUltimoRecebimento == value)
                    return;
                dataDoUltimoRecebimento = value;
                OnPropertyUpdate( PropertyNames.DataDoUltimoRecebimento );
            }
        }

        /// <summary>
        /// Each received-amount setter triggers CalculaValores. Adding a receipt component with +=
        /// therefore updates ValorRecebido and SaldoAReceber immediately.
        /// </summary>
        public decimal ValorPrincipalRecebido {
            get { return valorPrincipalRecebido; }
            set {
                if (valorPrincipalRecebido == value)
                    return;
                valorPrincipalRecebido = value;
                OnPropertyUpdate( PropertyNames.ValorPrincipalRecebido );
                CalculaValores();
            }
        }

        public decimal ValorDosDescontosAplicados {
            get { return valorDosDescontosAplicados; }
            set {
                if (valorDosDescontosAplicados == value)
                    return;
                valorDosDescontosAplicados = value;
                OnPropertyUpdate( PropertyNames.ValorDosDescontosAplicados );
                CalculaValores();
            }
        }

        public decimal ValorDaMultaRecebida {
            get { return valorDaMultaRecebida; }
            set {
                if (valorDaMultaRecebida == value)
                    return;
                valorDaMultaRecebida = value;
                OnPropertyUpdate( PropertyNames.ValorDaMultaRecebida );
                CalculaValores();
            }
        }

        public decimal ValorDosJurosRecebidos {
            get { return valorDosJurosRecebidos; }
            set {
                if (valorDosJurosRecebidos == value)
                    return;
                valorDosJurosRecebidos = value;
                OnPropertyUpdate( PropertyNames.ValorDosJurosRecebidos );
                CalculaValores();
            }
        }

        public decimal ValorDeOutrosAcrescimosRecebidos {
            get { return valorDeOutrosAcrescimosRecebidos; }
            set {
                if (valorDeOutrosAcrescimosRecebidos == value)
                    return;
                valorDeOutrosAcrescimosRecebidos = value;
                OnPropertyUpdate( PropertyNames.ValorDeOutrosAcrescimosRecebidos );
                CalculaValores();
            }
        }

        public decimal ValorDaVariacaoCambialRecebida {
            get { return valorDaVariacaoCambialRecebida; }
            set {
                if (valorDaVariacaoCambialRecebida == value)
                    return;
                valorDaVariacaoCambialRecebida = value;
                OnPropertyUpdate( PropertyNames.ValorDaVariacaoCambialRecebida );
                CalculaValores();
            }
        }

        /// <summary>
        /// Private setter: the value is only produced by CalculaValores.
        /// </summary>
        public decimal ValorRecebido {
            get { return valorRecebido; }
            private set {
                if (valorRecebido == value)
                    return;
                valorRecebido = value;
                OnPropertyUpdate( PropertyNames.ValorRecebido );
            }
        }

        /// <summary>
        /// Public setter, but CalculaValores overwrites it from ValorPrincipal and
        /// ValorPrincipalRecebido on the next recalculation.
        /// </summary>
        public decimal ValorPrincipalAReceber {
            get { return valorPrincipalAReceber; }
            set {
                if (valorPrincipalAReceber == value)
                    return;
                valorPrincipalAReceber = value;
                OnPropertyUpdate( PropertyNames.ValorPrincipalAReceber );
            }
        }

        /// <summary>
        /// Also overwritten by CalculaValores from the total and received variation.
        /// </summary>
        public decimal ValorDaVariacaoCambialAReceber {
            get { return valorDaVariacaoCambialAReceber; }
            set {
                if (valorDaVariacaoCambialAReceber == value)
                    return;
                valorDaVariacaoCambialAReceber = value;
                OnPropertyUpdate( PropertyNames.ValorDaVariacaoCambialAReceber );
            }
        }

        public decimal Valor {
            get { return valor; }
            private set {
                if (valor == value)
                    return;
                valor = value;
                OnPropertyUpdate( PropertyNames.Valor );
            }
        }

        /// <summary>
        /// These private setters also notify ValorParaRecebimento, because that getter sums them.
        /// </summary>
        public decimal ValorDosDescontos {
            get { return valorDosDescontos; }
            private set {
                if (valorDosDescontos == value)
                    return;
                valorDosDescontos = value;
                OnPropertyUpdate( PropertyNames.ValorParaRecebimento );
                OnPropertyUpdate( PropertyNames.ValorDosDescontos );
            }
        }

        public decimal ValorDaMulta {
            get { return valorDaMulta; }
            private set {
                if (valorDaMulta == value)
                    return;
                valorDaMulta = value;
                OnPropertyUpdate( PropertyNames.ValorParaRecebimento );
                OnPropertyUpdate( PropertyNames.ValorDaMulta );
            }
        }

        public decimal ValorDosJuros {
            get { return valorDosJuros; }
            private set {
                if (valorDosJuros == value)
                    return;
                valorDosJuros = value;
                OnPropertyUpdate( PropertyNames.ValorParaRecebimento );
                OnPropertyUpdate( PropertyNames.ValorDosJuros );
            }
        }

        public decimal ValorDeOutrosAcrescimos {
            get { return valorDeOutrosAcrescimos; }
            private set {
                if (valorDeOutrosAcrescimos == value)
                    return;
                valorDeOutrosAcrescimos = value;
                OnPropertyUpdate( PropertyNames.ValorParaRecebimento );
                OnPropertyUpdate( PropertyNames.ValorDeOutrosAcrescimos );
            }
        }

        /// <summary>
        /// Private setter, assigned by CalculaValores and also copied directly from the entity in
        /// Atualiza(entity).
        /// </summary>
        public decimal SaldoAReceber {
            get { return saldoAReceber; }
            private set {
                if (saldoAReceber == value)
                    return;
                saldoAReceber = value;
                OnPropertyUpdate( PropertyNames.SaldoAReceber );
            }
        }

        public int? CodigoDoTipoDeDocumento {
            get { return codigoDoTipoDeDocumento; }
            set {
                if (codigoDoTipoDeDocumento == value)
                    return;
                codigoDoTipoDeDocumento = value;
                OnPropertyUpdate( PropertyNames.CodigoDoTipoDeDocumento );
            }
        }

        public bool IsProtestar {
            get { return isProtestar; }
            set {
                if (isProtestar == value)
                    return;
                isProtestar = value;
                OnPropertyUpdate( PropertyNames.IsProtestar );
            }
        }

        public int DiasProtesto {
            get { return diasProtesto; }
            set {
                if (diasProtesto == value)
                    return;
                diasProtesto = value;
                OnPropertyUpdate( PropertyNames.DiasProtesto );
            }
        }

        public int? IdPrevisao {
            get { return idPrevisao; }
            set {
                if (idPrevisao == value)
                    return;
                idPrevisao = value;
                OnPropertyUpdate( PropertyNames.IdPrevisao );
            }
        }

        public int? IdNotaFiscalDeServicos {
            get { return idNotaFiscalDeServicos; }
            set {
                if (idNotaFiscalDeServicos == value)
                    return;
                idNotaFiscalDeServicos = value;
                OnPropertyUpdate( PropertyNames.IdNotaFiscalDeServicos );
            }
        }

        /// <summary>
        /// Sums principal and total charges minus total discounts, leaving out exchange variation,
        /// which Valor includes. Example: principal 1000, discounts 15, fine 20, interest 15, other
        /// 0 gives 1020.
        /// </summary>
        public decimal ValorParaRecebimento {
            get {
                return ValorPrincipal
                      - ValorDosDescontos
                      + ValorDaMulta
                      + ValorDosJuros
                      + ValorDeOutrosAcrescimos;
            }
        }

        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private string nossoNumero;

        /// <summary>
        /// Bank-assigned slip number stored on the title. GeraBoletoBancario takes its own
        /// NossoNumero from the current account, not from this property.
        /// </summary>
        public string NossoNumero {
            get { return nossoNumero; }
            set {
                if (string.Equals( nossoNumero, value, StringComparison.Ordinal ))
                    return;
                nossoNumero = value;
                OnPropertyUpdate( PropertyNames.NossoNumero );
            }
        }

        #region Relações

        /// <summary>
        /// Lazily loads the company by idEmpresa. It throws when no repositorio is set or the
        /// company is missing. It gives the loaded object this repositorio only when it has none.
        /// </summary>
        public EmpresaBO Empresa {
            get {
                if (empresa != null)
                    return empresa;
                if (repositorio == null)
                    throw new Exception( "Repositorio não disponível!" );
                empresa = repositorio.Empresas.ConsultaEmpresa( idEmpresa );
                if (empresa == null)
                    throw new Exception( "Empresa não encontrada!" );
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }

        /// <summary>
        /// Lazily loads the customer by idCliente and throws, including the id in the message, when
        /// the lookup returns null.
        /// </summary>
        public ClienteFornecedorBO Cliente {
            get {
                if (cliente != null) {
                    return cliente;
                }
                cliente = repositorio.ClientesFornecedores.Consulta( idCliente );
                if (cliente == null) {
                    throw new Exception( string.Format( "Cliente {0} não encontrado!", idCliente ) );
                }
                cliente.Repositorio = cliente.Repositorio ?? repositorio;
                return cliente;
            }
        }

        /// <summary>
        /// Returns null without a query when no unit id is set, but throws when an id is set and
        /// the lookup finds nothing.
        /// </summary>
        public UnidadeDeNegocioBO UnidadeDeNegocio {
            get {
                if (unidadeDeNegocio != null)
                    return unidadeDeNegocio;
                if (idUnidadeDeNegocio == null)
                    return null;
                unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade( idUnidadeDeNegocio.Value );
                if (unidadeDeNegocio == null)
                    throw new Exception( string.Format( "Unidade de negócio {0} não encontrada!", idUnidadeDeNegocio ) );
                unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                return unidadeDeNegocio;
            }
        }

        /// <summary>
        /// Finds the provision accounting entry, trying sources in order. An outbound invoice
        /// origin is tried first. Without an invoice, the title's own entry is used. With an
        /// invoice, the invoice entry is tried, then entries for service invoices, service receipts
        /// and debit notes. Found entries are cached.
        /// </summary>
        public LancamentoContabilBO LancamentoContabil {
            get {
                if (lancamentoContabil != null)
                    return lancamentoContabil;
                // IdOrigem.Value throws InvalidOperationException when Origem is "NF Saída" but
                // IdOrigem is null.
                if (Origem == "NF Saída") {
                    lancamentoContabil = repositorio.LancamentosContabeis.Consulta( "Nota Fiscal de Saída", IdOrigem.Value );
                    if (lancamentoContabil != null)
                        lancamentoContabil.Repositorio = repositorio;
                    return lancamentoContabil;
                }
                if (IdFatura == null) {
                    // A title without an invoice has its own provision, keyed by the
                    // "ContasAReceber" origin and this title's Id. A null result is not cached, so
                    // the next access queries again.
                    lancamentoContabil = repositorio.LancamentosContabeis.Consulta( "ContasAReceber", Id );
                    if (lancamentoContabil != null)
                        lancamentoContabil.Repositorio = repositorio;
                    return lancamentoContabil;
                }
                lancamentoContabil = repositorio.LancamentosContabeis.Consulta( "Fatura", IdFatura.Value );
                if (lancamentoContabil != null) {
                    lancamentoContabil.Repositorio = repositorio;
                    return lancamentoContabil;
                }
                // When the invoice has no single entry, the entries of its linked service invoices
                // are merged into one. Its Valor is reset to the sum of its debits, because the
                // merged Valor is the sum of the source Valor fields.
                var lancamentos = repositorio.LancamentosContabeis.ListaLancamentosDeContaAReceberVinculadasANotasFiscaisDeServicos( IdFatura );
                if (lancamentos.Any()) {
                    lancamentoContabil = consolidaLancamentosContabeis( lancamentos );
                    lancamentoContabil.Valor = lancamentoContabil.Debitos.Sum( d => d.ValorDebito.Value );
                    lancamentoContabil.Repositorio = repositorio;
                    return lancamentoContabil;
                }
                // Next fallback: entries from service receipts linked to the invoice, merged and
                // valued the same way.
                lancamentos = repositorio.LancamentosContabeis.ListaLancamentosDeContaAReceberVinculadasARecibosDeServicos( IdFatura );
                if (lancamentos.Any()) {
                    lancamentoContabil = consolidaLancamentosContabeis( lancamentos );
                    lancamentoContabil.Valor = lancamentoContabil.Debitos.Sum( d => d.ValorDebito.Value );
                    lancamentoContabil.Repositorio = repositorio;
                    return lancamentoContabil;
                }
                // Last fallback: debit-note entries of the invoice. Here Repositorio is set before
                // Valor, which differs from the two blocks above only in order.
                lancamentos = repositorio.LancamentosContabeis.ListaLancamentosDeNotaDeDebito( IdFatura );
                if (lancamentos.Any()) {
                    lancamentoContabil = consolidaLancamentosContabeis( lancamentos );
                    lancamentoContabil.Repositorio = repositorio;
                    lancamentoContabil.Valor = lancamentoContabil.Debitos.Sum( d => d.ValorDebito.Value );
                    return lancamentoContabil;
                }
                // No source matched. The field is not assigned, so each later access repeats all
                // these queries.
                return null;
            }
        }

        /// <summary>
        /// Returns null both when there is no invoice id and when the lookup fails. A null result
        /// is not cached. A found invoice always receives this repositorio.
        /// </summary>
        public FaturaBO Fatura {
            get {
                if (fatura != null)
                    return fatura;
                if (idFatura == null)
                    return null;
                fatura = repositorio.Faturas.ConsultaFatura( idFatura.Value );
                if (fatura == null)
                    return null;
                fatura.Repositorio = repositorio;
                return fatura;
            }
        }

        /// <summary>
        /// Loads the receipts once by this title's Id and passes the list to repositorio.Associa
        /// before caching and returning it.
        /// </summary>
        public List<RecebimentoDeTituloBO> Recebimentos {
            get {
                if (recebimentos != null)
                    return recebimentos;
                recebimentos = repositorio.RecebimentosDeTitulos.ListaRecebimentosDoTitulo( Id );
                repositorio.Associa( recebimentos );
                return recebimentos;
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds every derived amount from the entered, received and pending inputs. Example:
        /// principal 1000, principal received 400, discounts 10 applied and 5 pending, fine 20
        /// received, interest 15 pending, variation 30 with 10 received. This gives Valor 1050,
        /// ValorRecebido 420, pending variation 20, pending principal 600 and SaldoAReceber 630,
        /// which equals Valor minus ValorRecebido.
        /// </summary>
        public void CalculaValores() {
            ValorDosDescontos = ValorDosDescontosAplicados + ValorDosDescontosAAplicar;
            ValorDaMulta = ValorDaMultaRecebida + ValorDaMultaAReceber;
            ValorDosJuros = ValorDosJurosRecebidos + ValorDosJurosAReceber;
            ValorDeOutrosAcrescimos = ValorDeOutrosAcrescimosRecebidos + ValorDeOutrosAcrescimosAReceber;
            Valor = ValorPrincipal - ValorDosDescontos + ValorDaMulta + ValorDosJuros + ValorDeOutrosAcrescimos + ValorDaVariacaoCambial;
            // Received total uses only the received components, with applied discounts subtracted.
            // A receipt that was only discounted lowers this value.
            ValorRecebido = ValorPrincipalRecebido - ValorDosDescontosAplicados + ValorDaMultaRecebida + ValorDosJurosRecebidos + ValorDeOutrosAcrescimosRecebidos + ValorDaVariacaoCambialRecebida;
            ValorDaVariacaoCambialAReceber = ValorDaVariacaoCambial - ValorDaVariacaoCambialRecebida;
            ValorPrincipalAReceber = ValorPrincipal - ValorPrincipalRecebido;
            // The balance uses only pending components, so it matches Valor minus ValorRecebido as
            // long as both come from this same recalculation.
            SaldoAReceber = ValorPrincipalAReceber
                          - ValorDosDescontosAAplicar
                          + ValorDaMultaAReceber
                          + ValorDosJurosAReceber
                          + ValorDeOutrosAcrescimosAReceber
                          + ValorDaVariacaoCambialAReceber;
        }

        /// <summary>
        /// Registers only the principal and date of a receipt. Discounts, fine, interest and
        /// variation of the receipt are not booked here, unlike Atualiza(recebimento).
        /// </summary>
        public void Baixa(RecebimentoDeTituloBO recebimento) {
            DataDoUltimoRecebimento = recebimento.DataRecebimento;
            ValorPrincipalRecebido += recebimento.ValorPrincipal;
        }

        /// <summary>
        /// Books a full receipt. It first reduces each pending charge or discount by the receipt's
        /// part and sets it to zero when the receipt exceeds it (pending interest 15, receipt
        /// interest 20 gives 0). It then adds every part to the received totals. Each assignment
        /// triggers CalculaValores.
        /// </summary>
        public void Atualiza(RecebimentoDeTituloBO recebimento) {
            ValorDosDescontosAAplicar = recebimento.ValorDosDescontos > ValorDosDescontosAAplicar ? Decimal.Zero : ValorDosDescontosAAplicar - recebimento.ValorDosDescontos;
            ValorDaMultaAReceber = recebimento.ValorDaMulta > ValorDaMultaAReceber ? Decimal.Zero : ValorDaMultaAReceber - recebimento.ValorDaMulta;
            ValorDosJurosAReceber = recebimento.ValorDosJuros > ValorDosJurosAReceber ? Decimal.Zero : ValorDosJurosAReceber - recebimento.ValorDosJuros;
            ValorDeOutrosAcrescimosAReceber = recebimento.ValorDeOutrosAcrescimos > ValorDeOutrosAcrescimosAReceber ? Decimal.Zero : ValorDeOutrosAcrescimosAReceber - recebimento.ValorDeOutrosAcrescimos;

            ValorPrincipalRecebido += recebimento.ValorPrincipal;
            ValorDosDescontosAplicados += recebimento.ValorDosDescontos;
            ValorDaMultaRecebida += recebimento.ValorDaMulta;
            ValorDosJurosRecebidos += recebimento.ValorDosJuros;
            ValorDeOutrosAcrescimosRecebidos += recebimento.ValorDeOutrosAcrescimos;
            // Received variation is only accumulated; its pending part comes from CalculaValores
            // as total minus received.
            ValorDaVariacaoCambialRecebida += recebimento.ValorDaVariacaoCambial;
            DataDoUltimoRecebimento = recebimento.DataRecebimento;
        }

        /// <summary>
        /// Copies the stored entity's fields onto this object through the public setters, so only
        /// changed values raise notifications. Received amounts are not copied; only the entered
        /// and pending amounts are.
        /// </summary>
        public void Atualiza(Domain.entity.ContaAReceber entity) {
            CodigoDoTipoDeDocumento = entity.CodigoDoTipoDeDocumento;
            DataEmissao = entity.DataEmissao;
            DataFluxoDeCaixa = entity.DataFluxoDeCaixa;
            DataLiquidacao = entity.DataLiquidacao;
            DataRecebimento = entity.DataRecebimento;
            DataVencimento = entity.DataVencimento;
            DiasProtesto = entity.DiasProtesto;
            IdAnoAgricola = entity.IdAnoAgricola;
            IdCliente = entity.IdCliente;
            IdContaCorrente = entity.IdContaCorrente;
            IdEmpresa = entity.IdEmpresa;
            IdFatura = entity.IdFatura;
            IdMoeda = entity.IdMoeda;
            IdMovimentacaoFinanceira = entity.IdMovimentacaoFinanceira;
            IdOrigem = entity.IdOrigem;
            IdUnidadeDeNegocio = entity.IdUnidadeDeNegocio;
            IsProtestar = entity.IsProtestar;
            NfEntrada = entity.NfEntrada;
            NossoNumero = entity.NossoNumero;
            NumeroDaDotacao = entity.NumeroDaDotacao;
            NumeroDaLiquidacao = entity.NumeroDaLiquidacao;
            NumeroDocumento = entity.NumeroDocumento;
            NumeroParcela = entity.NumeroParcela;
            Observacoes = entity.Observacoes;
            Origem = entity.Origem;
            // Taken as-is from the entity. The value setters below recompute it only if one of
            // their values actually differs from the current one.
            SaldoAReceber = entity.SaldoAReceber;
            TimeStamp = entity.TimeStamp;
            Tipo = entity.Tipo;
            ValorPrincipal = entity.ValorPrincipal;
            ValorDosJurosAReceber = entity.ValorDosJurosAReceber;
            ValorDaMultaAReceber = entity.ValorDaMultaAReceber;
            ValorDeOutrosAcrescimosAReceber = entity.ValorDeOutrosAcrescimosAReceber;
            ValorDosDescontosAAplicar = entity.ValorDosDescontosAAplicar;
            ValorDaVariacaoCambial = entity.ValorDaVariacaoCambial;
        }

        /// <summary>
        /// Rejects a due date earlier than the emission date. When DataEmissao is null the lifted
        /// comparison is false, so nothing is rejected. Cash-flow date follows the new due date,
        /// and the given fine and interest are added to the pending amounts.
        /// </summary>
        public void AlteraDataDeVencimento(DateTime dataDeVencimento, decimal valorDaMulta, decimal valorDosJuros) {
            if (dataDeVencimento < DataEmissao)
                throw new Exception( "Vencimento inferior à data de emissão!" );
            DataVencimento = dataDeVencimento;
            DataFluxoDeCaixa = dataDeVencimento;
            ValorDaMultaAReceber += valorDaMulta;
            ValorDosJurosAReceber += valorDosJuros;
        }

        /// <summary>
        /// Same emission-date rule as above. A null DataEmissao lets any date through.
        /// </summary>
        public void AlteraDataDoFluxoDeCaixa(DateTime dataDoFluxoDeCaixa) {
            if (dataDoFluxoDeCaixa < DataEmissao)
                throw new Exception( "Data do fluxo de caixa inferior à data de emissão!" );
            DataFluxoDeCaixa = dataDoFluxoDeCaixa;
        }

        /// <summary>
        /// Requires the caller's original due date to match the current one, guarding against a
        /// concurrent change. Cash-flow date moves to the proposed date if it equalled the original
        /// or is earlier than the proposed one. Example: original on day 10, proposed day 20, cash
        /// flow day 15 becomes day 20, while cash flow day 25 stays.
        /// </summary>
        public void AlteraDataDeVencimento(AlteracaoDeVencimentoDTO alteracao) {
            if (DataVencimento != alteracao.DataVencimentOriginal)
                throw new Exception( "A data de vencimento original não confere!" );
            DataVencimento = alteracao.DataVencimentoProposta;
            DataFluxoDeCaixa = DataFluxoDeCaixa == alteracao.DataVencimentOriginal || DataFluxoDeCaixa < alteracao.DataVencimentoProposta ? alteracao.DataVencimentoProposta : DataFluxoDeCaixa;
        }

        /// <summary>
        /// Deletion is refused, in this order, for titles with any amount received, titles tied to
        /// an invoice, and titles originating from an outbound invoice.
        /// </summary>
        public void ValidaParaExclusao() {
            if (ValorRecebido > 0)
                throw new Exception( string.Format( "O título {0} já foi recebido!", Id ) );
            if (IdFatura != null)
                throw new Exception( string.Format( "O título {0} deve ser excluído através da respectiva fatura!", Id ) );
            if (Origem == "NF Saída")
                throw new Exception( string.Format( "O título {0} deve ser excluído através da respectiva nota fiscal-fatura!", Id ) );
        }

        /// <summary>
        /// Builds, but does not save, the accounting entry for one receipt. It credits the
        /// provision's largest debit account in proportion to the principal received, debits the
        /// customer-advance account by the received amount, and debits discounts when present.
        /// Requires LancamentoContabil to be found.
        /// </summary>
        public LancamentoContabilBO ContabilizaBaixa(RecebimentoDeTituloBO recebimento) {
            if (this.LancamentoContabil == null)
                throw new Exception( $"Provisão contábil do título {Id} não encontrada!" );

            // Two parametrized advance accounts are read. Either may be missing, but not both, as
            // checked below.
            var contaDoProximoAnoDePadroes = repositorio.ContasContabeis.ConsultaContaParametrizada( "CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES" );
            var contaDoAnoAtualDePadroes = repositorio.ContasContabeis.ConsultaContaParametrizada( "CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES_PGTO_DESPESAS" );

            if (contaDoProximoAnoDePadroes == null && contaDoAnoAtualDePadroes == null)
                throw new Exception( $"A conta contábil de adiantamentos de clientes não foi encontrada. Verifique se o seu código reduzido foi informado na tela de parâmetros e se a mesma existe no plano de contas!" );
            // The entry's Valor is the receipt principal. Its number is the title Id formatted
            // with thousand separators (12345 becomes "12,345" under an invariant-style culture).
            var lct = new LancamentoContabilBO() {
                DataReferencia = recebimento.DataRecebimento,
                Historico = montaHistoricoPadraoDeBaixa(),
                IdAnoAgricola = LancamentoContabil.IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                IdOrigem = recebimento.Id,
                NumeroDocumento = Id.ToString( "#,##0" ),
                Origem = "RecebimentoDeTitulo",
                Valor = recebimento.ValorPrincipal,
                Repositorio = repositorio
            };
            // Takes the largest debit of the provision. On ties, FirstOrDefault picks the first
            // one with that value.
            var valorDoMaiorDebito = this.LancamentoContabil.Debitos.Max( d => d.ValorDebito.Value );
            var maiorDebito = this.LancamentoContabil.Debitos.FirstOrDefault( p => p.ValorDebito.Value == valorDoMaiorDebito );
            // Proportional credit: largest debit 800 in a provision of 1000 with receipt principal
            // 500 gives 800 / 1000 × 500 = 400.00, rounded to 2 places. A provision Valor of zero
            // would throw DivideByZeroException.
            lct.AdicionaPartida( new LancamentoContabilBO.Partida {
                IdClienteFornecedor = maiorDebito.IdClienteFornecedor ?? 0,
                IdContaContabil = maiorDebito.IdContaContabil,
                ValorCredito = decimal.Round( maiorDebito.ValorDebito.Value / this.LancamentoContabil.Valor.Value * recebimento.ValorPrincipal, 2 )
            } );

            // True when the title's invoice has any item whose TipoDeOrigem is "NOTA DE DÉBITO";
            // without an invoice it is false.
            var mais13 = Fatura != null && Fatura.Itens.Any( i => i.TipoDeOrigem == "NOTA DE DÉBITO" );
            // When mais13 is true, the PGTO_DESPESAS account is preferred; otherwise the plain
            // advance account is preferred. Each choice falls back to the other account when the
            // preferred one is null.
            var contaContabil =
                mais13 ?
                    contaDoAnoAtualDePadroes == null ? contaDoProximoAnoDePadroes : contaDoAnoAtualDePadroes :
                    contaDoProximoAnoDePadroes == null ? contaDoAnoAtualDePadroes : contaDoProximoAnoDePadroes;

            lct.AdicionaPartida( new LancamentoContabilBO.Partida {
                IdClienteFornecedor = IdCliente,
                IdContaContabil = contaContabil.Id,
                ValorDebito = recebimento.ValorRecebido
            } );
            // A discount line is added only for positive discounts. When the discount account
            // requires a business unit, the unit is taken from the provision's first credit.
            if (recebimento.ValorDosDescontos > decimal.Zero) {
                var contaDeDescontos = repositorio.ContasContabeis.ConsultaContaParametrizada( "CONTA_CONTABIL_DESCONTOS_CONCEDIDOS" );
                if (contaDeDescontos == null)
                    throw new Exception( $"Conta de descontos não encontrada!" );
                lct.AdicionaPartida( new LancamentoContabilBO.Partida {
                    IdContaContabil = contaDeDescontos.Id,
                    IdUnidadeDeNegocios = contaDeDescontos.ExigeUnidadeDeNegocios ? this.LancamentoContabil.Creditos.First().IdUnidadeDeNegocios : null,
                    ValorDebito = recebimento.ValorDosDescontos,
                } );
            }
            // Debits and credits are each adjusted toward the receipt principal before Valida runs
            // on the entry.
            lct.AjustaDebitos( lct.Valor.Value );
            lct.AjustaCreditos( lct.Valor.Value );
            lct.Valida();
            return lct;
        }

        /// <summary>
        /// Fills the system's write-off history template with title data and tidies the result. It
        /// throws when the template parameter is missing.
        /// </summary>
        private string montaHistoricoPadraoDeBaixa() {
            var historico = repositorio.ParametrosDeSistema.ValorDeParametro( "HISTORICO_COMPENSACOES_CLIENTES" );
            if (historico == null) throw new Exception( "Histórico padrão não localizado!" );
            historico = historico.Replace( "[NomeDoCliente]", this.Cliente.Nome );
            historico = historico.Replace( "[NumeroDocumento]", this.NumeroDocumento ?? string.Empty );
            // Parcel values that denote a single installment are left out of the history. Any
            // other value, for example "2/3", is inserted as " PARC.2/3".
            var parcelas = new List<string> { "1", "01", "1/1", "01/01" };
            var parcela = string.IsNullOrEmpty( this.NumeroParcela ) || parcelas.Contains( this.NumeroParcela ) ? string.Empty : $" PARC.{this.NumeroParcela}";
            historico = historico.Replace( "[NumeroParcela]", parcela );
            var vencimento = "VENC." + this.DataVencimento.ToString( "dd/MM/yyyy" );
            historico = historico.Replace( "[DataVencimento]", vencimento );
            historico = historico.Replace( "[Observacoes]", this.Observacoes ?? string.Empty );
            historico = historico.Replace( "[HistoricoDaProvisao]", this.LancamentoContabil?.Historico ?? string.Empty );
            // Removes braces around placeholders. The single replace of double spaces collapses
            // gaps left by empty fields; a run of three spaces still leaves two.
            historico = historico.Replace( "{", "" ).Replace( "}", "" );
            historico = historico.Replace( "  ", " " );
            historico = historico.Trim();
            // The cleaned history is passed to StringExtension.Truncate with a limit of 150.
            historico = StringExtension.Truncate( historico, 150 );
            return historico;
        }

        /// <summary>
        /// Builds a bank slip for the remaining balance using the given current account and the
        /// customer's address data. As a side effect it advances contaCorrente.ProximoNossoNumero
        /// in memory; nothing is saved here.
        /// </summary>
        public BoletoBancarioBO GeraBoletoBancario(ContaCorrenteBO contaCorrente) {
            if (tipo != "Titulo")
                throw new Exception( "Não é possível emitir boletos para previsões!" );
            if (saldoAReceber <= Decimal.Zero)
                throw new Exception( "Não é possível emitir boletos para títulos já liquidadas!" );
            // Compares with DateTime.Today, so a title due today is still accepted.
            if (dataVencimento < DateTime.Today)
                throw new Exception( "Não é possível emitir boletos para títulos vencidos!" );
            string tipoDeDocumento = repositorio.ParametrosDeSistema.ValorDeParametro( "BOLETOS_TIPO_DE_DOCUMENTO" );
            if (string.IsNullOrEmpty( tipoDeDocumento ))
                throw new Exception( "Tipo de documento para emissão de boletos não foi informado na tela de parâmetros do sistema!" );
            // A parameter value of 1 makes the slip's document number the title Id; any other
            // value uses NumeroDocumento and NumeroParcela joined by "/" and passed through
            // Left(10).
            var criterioNumeroDocumento = repositorio.ParametrosDeSistema.ValorDeParametroAsInt( "CRITERIO_NUMERO_DOCUMENTO_BOLETOS" );
            bool porIdDoTitulo = criterioNumeroDocumento == 1;
            // Valor and ValorFinal are the same pending balance without exchange variation.
            // Example: principal 1000, received 400, pending discount 5 and interest 15 give 610.
            // The slip takes the current account's NossoNumero before it is incremented below.
            var boleto = new BoletoBancarioBO {
                Aceite = contaCorrente.Aceite ? "Sim" : "Não",
                BairroDoSacado = Cliente.Bairro,
                CNPJDoSacado = string.IsNullOrEmpty( Cliente.Cnpj ) ? null : Cliente.Cnpj.Formatted( "##.###.###/####-##" ),
                CPFDoSacado = string.IsNullOrEmpty( Cliente.Cpf ) ? null : Cliente.Cpf.Formatted( "###.###.###-##" ),
                CepDoSacado = string.IsNullOrEmpty( Cliente.Cep ) ? null : Cliente.Cep.Formatted( "#####-###" ),
                CidadeDoSacado = Cliente.Municipio.Nome,
                CodigoDaAgencia = contaCorrente.CodigoAgencia,
                CodigoDaCarteiraDeCobranca = contaCorrente.CodigoDaCarteiraDeCobranca,
                CodigoDoBanco = contaCorrente.Banco.Codigo,
                CodigoDoCedente = contaCorrente.CodigoDoCedente,
                ComplementoDoEnderecoDoSacado = Cliente.Complemento,
                DataDeVencimento = DataVencimento,
                DataDoDocumento = DateTime.Today,
                Demonstrativo = NumeroDocumento,
                DiasProtesto = DiasProtesto,
                EmailDoSacado = Cliente.Email,
                EnderecoDoSacado = Cliente.Logradouro + " " + Cliente.Numero + " " + Cliente.Complemento,
                EstadoDoSacado = Cliente.Municipio.Estado.Sigla,
                IdBeneficiarioFinal = contaCorrente.IdBeneficiarioFinal,
                IdContaAReceber = Id,
                IdContaCorrente = contaCorrente.Id,
                IdFatura = IdFatura,
                InstrucoesCaixa = contaCorrente.InstrucoesCaixa,
                IdEmpresa = contaCorrente.IdEmpresa,
                IsProtestar = IsProtestar,
                LogradouroDoSacado = Cliente.Logradouro,
                NomeDoMunicipioDoSacado = Cliente.Municipio.Nome,
                NomeLogotipo = contaCorrente.NomeLogotipoBoleto,
                NossoNumero = contaCorrente.ProximoNossoNumero,
                NumeroDaContaCorrente = contaCorrente.Numero,
                NomeDoSacado = Cliente.Nome,
                NumeroDocumento = porIdDoTitulo ? Id.ToString() : $"{(NumeroDocumento + "/" + NumeroParcela).Left( 10 )}",
                NumeroDoEnderecoDoSacado = Cliente.Numero,
                NumeroParcela = NumeroParcela,
                Repositorio = repositorio,
                SiglaDoEstadoDoSacado = Cliente.Municipio.Estado.Sigla,
                TipoDeDocumento = tipoDeDocumento,
                Valor = ValorPrincipal - ValorPrincipalRecebido - ValorDosDescontosAAplicar + ValorDosJurosAReceber + ValorDaMultaAReceber + ValorDeOutrosAcrescimosAReceber,
                ValorDesconto = ValorDosDescontosAAplicar,
                ValorMulta = ValorDaMultaAReceber,
                ValorJuros = ValorDosJurosAReceber,
                ValorOutrosAcrescimos = ValorDeOutrosAcrescimosAReceber,
                ValorFinal = ValorPrincipal - ValorPrincipalRecebido - ValorDosDescontosAAplicar + ValorDosJurosAReceber + ValorDaMultaAReceber + ValorDeOutrosAcrescimosAReceber,
                ValorAbatimento = decimal.Zero
            };
            // Increments the next slip number while keeping its width. "000123" becomes "000124";
            // "999" becomes "1000", because the zero format only pads and never trims. A
            // non-numeric value makes Convert.ToInt64 throw FormatException.
            var digitos = contaCorrente.ProximoNossoNumero.Length;
            var formato = new string( '0', digitos );
            contaCorrente.ProximoNossoNumero = (Convert.ToInt64( contaCorrente.ProximoNossoNumero ) + 1).ToString( formato );
            return boleto;
        }

        /// <summary>
        /// Consolida a lista de lançamentos retornada da classe <see cref="LancamentoContabilRepositorio"/> em um único lançamento contábil.
        /// </summary>
        /// <param name="lancamentos">Lista</param>
        /// <returns>Lançamento consolidado</returns>
        private LancamentoContabilBO consolidaLancamentosContabeis(List<LancamentoContabilBO> lancamentos) {
            // Returns null for a null or empty list. The callers above only call it with a
            // non-empty list.
            if (lancamentos == null || !lancamentos.Any())
                return null;
            LancamentoContabilBO lancamento = null;

            // The first entry supplies the year and company of the merged entry. Each entry's
            // Valor is added and its Partidas are appended, then ConsolidaPartidas runs once on
            // the combined lines.
            foreach (var lct in lancamentos) {
                lancamento = lancamento ?? new LancamentoContabilBO {
                                                IdAnoAgricola = lct.IdAnoAgricola,
                                                IdEmpresa = lct.IdEmpresa,
                                                Valor = default( decimal )
                                            };
                // Lifted addition: if any source Valor is null, the running total becomes null.
                // Callers then overwrite Valor with the sum of debits anyway.
                lancamento.Valor = lancamento.Valor + lct.Valor;
                lancamento.AdicionaPartidas( lct.Partidas );
            }
            lancamento.ConsolidaPartidas();

            return lancamento;
        }
    }
}
