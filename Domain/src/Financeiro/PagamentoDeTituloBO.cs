using DataTransfer.DTO;
using Domain.interfaces;
using Newtonsoft.Json;
using System;
using System.Diagnostics;

namespace Domain.Financeiro
{
    /// <summary>
    /// Holds one payment of a payable bill, with its amounts in local and foreign currency, and
    /// saves it through the repository.
    /// </summary>
    public class PagamentoDeTituloBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdContaAPagar;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DataPagamento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DataVencimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdContaCorrente;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _FormaPagamento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NumeroDocumento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NumeroCheque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NumeroComprovante;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NumeroParcela;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdMovimentacaoFinanceira;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdAdiantamento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdFornecedor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorPrincipalEmMoedaEstrangeira;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorDosJurosEmMoedaEstrangeira;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _TaxaDeCambio;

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
        private decimal _ValorPago;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorBaixaProvisaoJuros;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdNotificacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdContratoDeFinanciamento;

        /// <summary>
        /// Without a repository, loading the supplier and Salva cannot work. Any repository must be
        /// set before either is used.
        /// </summary>
        public PagamentoDeTituloBO()
        {
        }

        /// <summary>
        /// The repository given here is the one Fornecedor and Salva use.
        /// </summary>
        public PagamentoDeTituloBO(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Propriedade que armazena o Identificador da Conta a Pagar (Título)
        /// </summary>
        public int IdContaAPagar
        {
            get { return _IdContaAPagar; }
            set
            {
                if (_IdContaAPagar != value)
                {
                    _IdContaAPagar = value;
                    OnPropertyChanged(PropertyNames.IdContaAPagar);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena a Data do pagamento efetivo da Conta a Pagar (Título)
        /// </summary>
        public DateTime DataPagamento
        {
            get { return _DataPagamento; }
            set
            {
                if (_DataPagamento != value)
                {
                    _DataPagamento = value;
                    OnPropertyChanged(PropertyNames.DataPagamento);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena a Data de Vencimento do Título
        /// </summary>
        public DateTime DataVencimento
        {
            get { return _DataVencimento; }
            set
            {
                if (_DataVencimento != value)
                {
                    _DataVencimento = value;
                    OnPropertyChanged(PropertyNames.DataVencimento);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o identificador da Conta Corrente associada ao pagamento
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
        /// Propriedade que armazena a Forma de Pagamento
        /// </summary>
        public string FormaPagamento
        {
            get { return _FormaPagamento; }
            set
            {
                if (_FormaPagamento != value)
                {
                    _FormaPagamento = value;
                    OnPropertyChanged(PropertyNames.FormaPagamento);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o Número do Documento (associado a emissão do documento, ex: 12345/001)
        /// </summary>
        public string NumeroDocumento
        {
            get { return _NumeroDocumento; }
            set
            {
                if (_NumeroDocumento != value)
                {
                    _NumeroDocumento = value;
                    OnPropertyChanged(PropertyNames.NumeroDocumento);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o Número do Cheque (associado ao pagamento em questão)
        /// </summary>
        public string NumeroCheque
        {
            get { return _NumeroCheque; }
            set
            {
                if (_NumeroCheque != value)
                {
                    _NumeroCheque = value;
                    OnPropertyChanged(PropertyNames.NumeroCheque);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o Número do Comprovante (associado ao pagamento em questão)
        /// </summary>
        public string NumeroComprovante
        {
            get { return _NumeroComprovante; }
            set
            {
                if (_NumeroComprovante != value)
                {
                    _NumeroComprovante = value;
                    OnPropertyChanged(PropertyNames.NumeroComprovante);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o Número da Parcela (associado a emissão deste documento, ex: P01, P02)
        /// </summary>
        public string NumeroParcela
        {
            get { return _NumeroParcela; }
            set
            {
                if (_NumeroParcela != value)
                {
                    _NumeroParcela = value;
                    OnPropertyChanged(PropertyNames.NumeroParcela);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o identificação da movimentação financeira de origem.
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
        /// Campo que informa o identificador do adiantamento a que pertence este pagamento
        /// </summary>
        public int? IdAdiantamento
        {
            get { return _IdAdiantamento; }
            set
            {
                if (_IdAdiantamento != value)
                {
                    _IdAdiantamento = value;
                    OnPropertyChanged(PropertyNames.IdAdiantamento);
                }
            }
        }

        /// <summary>
        /// Referência associativa para o Fornecedor proprietário deste pagamento
        /// </summary>
        public int IdFornecedor
        {
            get { return _IdFornecedor; }
            set
            {
                // Notifies only on a real change. The associated supplier is announced as well, so
                // anything bound to it reads it again.
                if (_IdFornecedor != value)
                {
                    _IdFornecedor = value;
                    fornecedor = null;
                    OnPropertyChanged(PropertyNames.Fornecedor);
                    OnPropertyChanged(PropertyNames.IdFornecedor);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor principal emm moeda estrangeira do pagamento.
        /// </summary>
        public decimal ValorPrincipalEmMoedaEstrangeira
        {
            get { return _ValorPrincipalEmMoedaEstrangeira; }
            set
            {
                // As with every setter here, events fire only when the value actually changes.
                if (_ValorPrincipalEmMoedaEstrangeira != value)
                {
                    _ValorPrincipalEmMoedaEstrangeira = value;
                    OnPropertyChanged(PropertyNames.ValorPrincipalEmMoedaEstrangeira);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor dos juros em moeda estrangeira do pagamento.
        /// </summary>
        public decimal ValorDosJurosEmMoedaEstrangeira
        {
            get { return _ValorDosJurosEmMoedaEstrangeira; }
            set
            {
                if (_ValorDosJurosEmMoedaEstrangeira != value)
                {
                    _ValorDosJurosEmMoedaEstrangeira = value;
                    OnPropertyChanged(PropertyNames.ValorDosJurosEmMoedaEstrangeira);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena a taxa de câmbio para o pagamento em moeda estrangeira.
        /// </summary>
        public decimal TaxaDeCambio
        {
            get { return _TaxaDeCambio; }
            set
            {
                // The exchange rate is stored as given. Nothing here checks it against the foreign
                // and local amounts.
                if (_TaxaDeCambio != value)
                {
                    _TaxaDeCambio = value;
                    OnPropertyChanged(PropertyNames.TaxaDeCambio);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor principal do pagamento.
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
        /// Propriedade que armazena o valor dos juros do pagamento.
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
        /// Propriedade que armazena o valor da multa do pagamento.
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
        /// Propriedade que armazena o valor de outros acréscimos do pagamento.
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
        /// Propriedade que armazena o valor da variação cambial do pagamento.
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
        /// Propriedade que armazena o valor dos descontos do pagamento.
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
        /// Propriedade que armazena o valor pago do pagamento.
        /// </summary>
        public decimal ValorPago
        {
            get { return _ValorPago; }
            set
            {
                if (_ValorPago != value)
                {
                    _ValorPago = value;
                    OnPropertyChanged(PropertyNames.ValorPago);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena o valor da baixa de provisão de juros do pagamento.
        /// </summary>
        public decimal ValorBaixaProvisaoJuros
        {
            get { return _ValorBaixaProvisaoJuros; }
            set
            {
                if (_ValorBaixaProvisaoJuros != value)
                {
                    _ValorBaixaProvisaoJuros = value;
                    OnPropertyChanged(PropertyNames.ValorBaixaProvisaoJuros);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena a identificação da notificação.
        /// </summary>
        public int? IdNotificacao
        {
            get { return _IdNotificacao; }
            set
            {
                if (_IdNotificacao != value)
                {
                    _IdNotificacao = value;
                    OnPropertyChanged(PropertyNames.IdNotificacao);
                }
            }
        }

        /// <summary>
        /// Propriedade que armazena a identificação do contrato de financiamento.
        /// </summary>
        public int? IdContratoDeFinanciamento
        {
            get { return _IdContratoDeFinanciamento; }
            set
            {
                if (_IdContratoDeFinanciamento != value)
                {
                    _IdContratoDeFinanciamento = value;
                    OnPropertyChanged(PropertyNames.IdContratoDeFinanciamento);
                }
            }
        }

        #region Propriedades associativas

        private ClienteFornecedorBO fornecedor;

        public ClienteFornecedorBO Fornecedor
        {
            get
            {
                // Loaded once and cached. Later reads return the same instance until IdFornecedor changes.
                if (fornecedor != null)
                    return fornecedor;

                // Needs a repository. An id with no matching supplier throws instead of returning
                // null.
                fornecedor = repositorio.ClientesFornecedores.Consulta(IdFornecedor);

                if (fornecedor == null)
                    throw new Exception("Fornecedor não encontrado!");

                // Hands the repository on only when the loaded supplier has none of its own.
                fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;

                return fornecedor;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Saves this payment through the repository. With submitChanges false, nothing is
        /// committed, so several saves can be committed together by one later SubmitChanges.
        /// </summary>
        public void Salva(bool submitChanges)
        {
            repositorio.PagamentosDeTitulos.SalvaPagamento(this);

            // Commits every pending change held by the repository, not only this payment.
            if (submitChanges)
                repositorio.SubmitChanges();
        }

        #endregion
    }
}
