/*
 * Records one movement on a supplier advance account and turns it into accounting, cash, stock and
 * IRPF entries. A movement is filled by one of the two Atualiza overloads. The caller then asks it
 * for what it needs: ContabilizaAdiantamento or ContabilizaBaixa builds a LancamentoContabilBO,
 * CriaMovimentacaoFinanceira builds the cash movement, BaixaEstoqueDeCombustivel builds the stock
 * exit, and ContabilizaIRPF mirrors a given accounting entry into an IRPF entry. The advance
 * account, bank account and stock item are loaded lazily through the inherited repositorio and
 * cached until their id properties change. For fuel advances, BaixaEstoqueDeCombustivel writes
 * CustoMedio and ContabilizaAdiantamento reads it, so the stock exit has to be built first.
 */
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.interfaces;
using Domain.IRPF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Domain.Financeiro
{
    /// <summary>
    /// Bindable business object. Every setter compares the new value with the stored one and raises
    /// OnPropertyChanged only on a real change. The three id setters that back a cached navigation
    /// object also raise the navigation property's name and drop that cache.
    /// </summary>
    public class AdiantamentoAFornecedorBO : BasicBO
    {
        /// <summary>
        /// Not nullable, so a movement with no account assigned holds 0, and reading
        /// ContaDeAdiantamento then queries for id 0 instead of returning null.
        /// </summary>
        private int idContaDeAdiantamento;
        /// <summary>
        /// Cache behind ContaDeAdiantamento; the IdContaDeAdiantamento setter nulls it so a changed
        /// id forces a new lookup on the next read.
        /// </summary>
        private ContaDeAdiantamentoBO contaDeAdiantamento;
        /// <summary>
        /// Cache behind ContaCorrente, nulled by the IdContaCorrente setter.
        /// </summary>
        private ContaCorrenteBO contaCorrente;
        /// <summary>
        /// Cache behind ItemDeEstoque, nulled by the IdItemDeEstoque setter.
        /// </summary>
        private ItemDeEstoqueBO itemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Natureza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _Data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Historico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _Valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NumeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdLocalArmazenagem;
        private int? idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _Quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _PrecoUnitario;
        private int? idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdMovimentacaoFinanceira;
        /// <summary>
        /// Average unit cost of the fuel taken from stock; written by BaixaEstoqueDeCombustivel and
        /// read by the fuel branch of ContabilizaAdiantamento.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _CustoMedio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _OrigemDaBaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdOrigemDaBaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorCredito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorDebito;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _Saldo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdImovelRural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdOrdemDeCompra;

        /// <summary>
        /// Also notifies ContaDeAdiantamento, because that property is derived from this id, and
        /// clears the cached account so the next read loads the new one.
        /// </summary>
        public int IdContaDeAdiantamento
        {
            get => this.idContaDeAdiantamento;
            set
            {
                if (this.idContaDeAdiantamento == value)
                    return;
                this.idContaDeAdiantamento = value;
                this.OnPropertyChanged("ContaDeAdiantamento");
                this.OnPropertyChanged("IdContaDeAdiantamento");
                this.contaDeAdiantamento = null;
            }
        }

        public string Natureza
        {
            get => this._Natureza;
            set
            {
                // Ordinal comparison, so a change of letter case alone counts as a change and is
                // notified.
                if (string.Equals(this._Natureza, value, StringComparison.Ordinal))
                    return;
                this._Natureza = value;
                this.OnPropertyChanged("Natureza");
            }
        }

        public DateTime Data
        {
            get => this._Data;
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind is
                // treated as unchanged and raises nothing.
                if (DateTime.Equals(this._Data, value))
                    return;
                this._Data = value;
                this.OnPropertyChanged("Data");
            }
        }

        public string Historico
        {
            get => this._Historico;
            set
            {
                if (string.Equals(this._Historico, value, StringComparison.Ordinal))
                    return;
                this._Historico = value;
                this.OnPropertyChanged("Historico");
            }
        }

        public decimal Valor
        {
            get => this._Valor;
            set
            {
                // Decimal equality ignores scale, so assigning 10.00 over 10.0 raises no
                // notification.
                if (decimal.Equals(this._Valor, value))
                    return;
                this._Valor = value;
                this.OnPropertyChanged("Valor");
            }
        }

        public string NumeroDocumento
        {
            get => this._NumeroDocumento;
            set
            {
                if (string.Equals(this._NumeroDocumento, value, StringComparison.Ordinal))
                    return;
                this._NumeroDocumento = value;
                this.OnPropertyChanged("NumeroDocumento");
            }
        }

        public string Tipo
        {
            get => this._Tipo;
            set
            {
                if (string.Equals(this._Tipo, value, StringComparison.Ordinal))
                    return;
                this._Tipo = value;
                this.OnPropertyChanged("Tipo");
            }
        }

        public int? IdLocalArmazenagem
        {
            get => this._IdLocalArmazenagem;
            set
            {
                // Nullable.Equals treats two nulls as equal, so clearing an id that is already
                // empty raises nothing.
                if (Nullable.Equals(this._IdLocalArmazenagem, value))
                    return;
                this._IdLocalArmazenagem = value;
                this.OnPropertyChanged("IdLocalArmazenagem");
            }
        }

        /// <summary>
        /// Like IdContaDeAdiantamento, notifies the dependent ItemDeEstoque as well and drops its
        /// cached item.
        /// </summary>
        public int? IdItemDeEstoque
        {
            get => this.idItemDeEstoque;
            set
            {
                if (Nullable.Equals(this.idItemDeEstoque, value))
                    return;
                this.idItemDeEstoque = value;
                this.OnPropertyChanged("ItemDeEstoque");
                this.OnPropertyChanged("IdItemDeEstoque");
                this.itemDeEstoque = null;
            }
        }

        public decimal Quantidade
        {
            get => this._Quantidade;
            set
            {
                if (decimal.Equals(this._Quantidade, value))
                    return;
                this._Quantidade = value;
                this.OnPropertyChanged("Quantidade");
            }
        }

        public decimal PrecoUnitario
        {
            get => this._PrecoUnitario;
            set
            {
                if (decimal.Equals(this._PrecoUnitario, value))
                    return;
                this._PrecoUnitario = value;
                this.OnPropertyChanged("PrecoUnitario");
            }
        }

        /// <summary>
        /// Notifies ContaCorrente as well and drops the cached bank account, so ContaCorrente
        /// reloads or returns null for the new id.
        /// </summary>
        public int? IdContaCorrente
        {
            get => this.idContaCorrente;
            set
            {
                if (Nullable.Equals(this.idContaCorrente, value))
                    return;
                this.idContaCorrente = value;
                this.OnPropertyChanged("ContaCorrente");
                this.OnPropertyChanged("IdContaCorrente");
                this.contaCorrente = null;
            }
        }

        public int IdAnoAgricola
        {
            get => this._IdAnoAgricola;
            set
            {
                if (this._IdAnoAgricola == value)
                    return;
                this._IdAnoAgricola = value;
                this.OnPropertyChanged("IdAnoAgricola");
            }
        }

        public int? IdMovimentacaoFinanceira
        {
            get => this._IdMovimentacaoFinanceira;
            set
            {
                if (Nullable.Equals(this._IdMovimentacaoFinanceira, value))
                    return;
                this._IdMovimentacaoFinanceira = value;
                this.OnPropertyChanged("IdMovimentacaoFinanceira");
            }
        }

        public decimal CustoMedio
        {
            get => this._CustoMedio;
            set
            {
                if (decimal.Equals(this._CustoMedio, value))
                    return;
                this._CustoMedio = value;
                this.OnPropertyChanged("CustoMedio");
            }
        }

        public int IdUsuario
        {
            get => this._IdUsuario;
            set
            {
                if (this._IdUsuario == value)
                    return;
                this._IdUsuario = value;
                this.OnPropertyChanged("IdUsuario");
            }
        }

        public DateTime DataEHora
        {
            get => this._DataEHora;
            set
            {
                if (DateTime.Equals(this._DataEHora, value))
                    return;
                this._DataEHora = value;
                this.OnPropertyChanged("DataEHora");
            }
        }

        public string OrigemDaBaixa
        {
            get => this._OrigemDaBaixa;
            set
            {
                if (string.Equals(this._OrigemDaBaixa, value, StringComparison.Ordinal))
                    return;
                this._OrigemDaBaixa = value;
                this.OnPropertyChanged("OrigemDaBaixa");
            }
        }

        public int? IdOrigemDaBaixa
        {
            get => this._IdOrigemDaBaixa;
            set
            {
                if (Nullable.Equals(this._IdOrigemDaBaixa, value))
                    return;
                this._IdOrigemDaBaixa = value;
                this.OnPropertyChanged("IdOrigemDaBaixa");
            }
        }

        public int? IdUnidadeDeNegocio
        {
            get => this._IdUnidadeDeNegocio;
            set
            {
                if (Nullable.Equals(this._IdUnidadeDeNegocio, value))
                    return;
                this._IdUnidadeDeNegocio = value;
                this.OnPropertyChanged("IdUnidadeDeNegocio");
            }
        }

        public decimal ValorCredito
        {
            get => this._ValorCredito;
            set
            {
                if (decimal.Equals(this._ValorCredito, value))
                    return;
                this._ValorCredito = value;
                this.OnPropertyChanged("ValorCredito");
            }
        }

        public decimal ValorDebito
        {
            get => this._ValorDebito;
            set
            {
                if (decimal.Equals(this._ValorDebito, value))
                    return;
                this._ValorDebito = value;
                this.OnPropertyChanged("ValorDebito");
            }
        }

        public decimal Saldo
        {
            get => this._Saldo;
            set
            {
                if (decimal.Equals(this._Saldo, value))
                    return;
                this._Saldo = value;
                this.OnPropertyChanged("Saldo");
            }
        }

        public int? IdImovelRural
        {
            get => this._IdImovelRural;
            set
            {
                if (Nullable.Equals(this._IdImovelRural, value))
                    return;
                this._IdImovelRural = value;
                this.OnPropertyChanged("IdImovelRural");
            }
        }

        public int? IdOrdemDeCompra
        {
            get => this._IdOrdemDeCompra;
            set
            {
                if (Nullable.Equals(this._IdOrdemDeCompra, value))
                    return;
                this._IdOrdemDeCompra = value;
                this.OnPropertyChanged("IdOrdemDeCompra");
            }
        }

        /// <summary>
        /// Loads the advance account on first read and caches it. A missing account raises an
        /// exception, so every method that reads it fails while IdContaDeAdiantamento points
        /// nowhere.
        /// </summary>
        public ContaDeAdiantamentoBO ContaDeAdiantamento
        {
            get
            {
                if (this.contaDeAdiantamento != null)
                    return this.contaDeAdiantamento;
                this.contaDeAdiantamento = this.repositorio.ContasDeAdiantamento.Consulta(this.idContaDeAdiantamento);
                if (this.contaDeAdiantamento == null)
                    throw new Exception("Conta de adiantamento não encontrada!");
                // Hands the repository to the loaded account so its own lookups can run, such as
                // Fornecedor, which CriaMovimentacaoFinanceira reads.
                this.contaDeAdiantamento.Repositorio = this.repositorio;
                return this.contaDeAdiantamento;
            }
        }

        /// <summary>
        /// Unlike ContaDeAdiantamento, this returns null when no bank account id is set and raises
        /// an exception only when an id is set but nothing is found.
        /// </summary>
        public ContaCorrenteBO ContaCorrente
        {
            get
            {
                if (this.contaCorrente != null)
                    return this.contaCorrente;
                if (!this.idContaCorrente.HasValue)
                    return null;
                this.contaCorrente = this.repositorio.ContasCorrentes.ConsultaConta(this.idContaCorrente.Value);
                if (this.contaCorrente == null)
                    throw new Exception("Conta corrente não encontrada!");
                this.contaCorrente.Repositorio = this.repositorio;
                return this.contaCorrente;
            }
        }

        /// <summary>
        /// Same pattern as ContaCorrente: null without an id, an exception for an id that loads
        /// nothing.
        /// </summary>
        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (this.itemDeEstoque != null)
                    return this.itemDeEstoque;
                if (!this.idItemDeEstoque.HasValue)
                    return null;
                this.itemDeEstoque = this.repositorio.ItensDeEstoque.Consulta(this.idItemDeEstoque.Value);
                if (this.itemDeEstoque == null)
                    throw new Exception("Item de estoque não encontrado!");
                this.itemDeEstoque.Repositorio = this.repositorio;
                return this.itemDeEstoque;
            }
        }

        /// <summary>
        /// Fills a write-off (Baixa) from the DTO. Natureza is fixed to CREDITO and Tipo to Baixa,
        /// and DataEHora is stamped with the local clock rather than taken from the DTO. Fields the
        /// DTO does not carry, such as IdContaCorrente, NumeroDocumento or OrigemDaBaixa, keep
        /// whatever the object already held.
        /// </summary>
        public void Atualiza(BaixaDeAdiantamentoAFornecedorDTO baixa)
        {
            this.Data = baixa.Data;
            this.DataEHora = DateTime.Now;
            this.Historico = baixa.Historico;
            this.IdAnoAgricola = baixa.IdAnoAgricola;
            this.IdContaDeAdiantamento = baixa.IdContaDeAdiantamento;
            this.IdUsuario = baixa.IdUsuario;
            this.Natureza = "CREDITO";
            this.Tipo = "Baixa";
            this.Valor = baixa.Valor;
        }

        /// <summary>
        /// Copies every editable field through the property setters. As a result, only changed
        /// values raise notifications, and changed ids drop their cached navigation objects.
        /// </summary>
        public void Atualiza(AdiantamentoAFornecedorDTO adiantamentoDTO)
        {
            this.Data = adiantamentoDTO.Data;
            this.DataEHora = adiantamentoDTO.DataEHora;
            this.Historico = adiantamentoDTO.Historico;
            this.IdAnoAgricola = adiantamentoDTO.IdAnoAgricola;
            this.IdContaCorrente = adiantamentoDTO.IdContaCorrente;
            this.IdContaDeAdiantamento = adiantamentoDTO.IdContaDeAdiantamento;
            this.IdImovelRural = adiantamentoDTO.IdImovelRural;
            this.IdItemDeEstoque = adiantamentoDTO.IdItemDeEstoque;
            this.IdLocalArmazenagem = adiantamentoDTO.IdLocalArmazenagem;
            this.IdMovimentacaoFinanceira = adiantamentoDTO.IdMovimentacaoFinanceira;
            // The purchase order is optional; with none attached the id becomes null.
            this.IdOrdemDeCompra = adiantamentoDTO.OrdemDeCompra?.Id;
            this.IdUnidadeDeNegocio = adiantamentoDTO.IdUnidadeDeNegocio;
            this.IdUsuario = adiantamentoDTO.IdUsuario;
            this.Natureza = adiantamentoDTO.Natureza;
            this.NumeroDocumento = adiantamentoDTO.NumeroDocumento;
            this.PrecoUnitario = adiantamentoDTO.PrecoUnitario;
            this.Quantidade = adiantamentoDTO.Quantidade;
            this.TimeStamp = adiantamentoDTO.TimeStamp;
            this.Tipo = adiantamentoDTO.Tipo;
            this.Valor = adiantamentoDTO.Valor;
        }

        /// <summary>
        /// Lets a movement dated before the advance account's last write-off through only when the
        /// session user's profile allows it; otherwise it raises an exception.
        /// </summary>
        public void VerificaDataDaUltimaBaixa()
        {
            DateTime? dataDaUltimaBaixa = this.ContaDeAdiantamento.DataDaUltimaBaixa;
            // The expression yields 1 only when the account has a last write-off date and Data is
            // strictly earlier. In every other case, including an account with no write-off yet or
            // a Data equal to that date, the method returns at once. Example: last write-off 10/03
            // and Data 05/03 goes on to the profile check; Data 10/03 returns.
            if ((dataDaUltimaBaixa.HasValue ? (this.Data < dataDaUltimaBaixa.GetValueOrDefault() ? 1 : 0) : 0) == 0)
                return;
            // The session user is loaded only for the back-dated case. The repository is attached
            // to it so Perfil can be read. The exception message shows the blocking date.
            UsuarioBO usuarioDaSessao = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();
            usuarioDaSessao.Repositorio = this.repositorio;
            if (!usuarioDaSessao.Perfil.IsPermitidoMovimentarAdiantamentosEmDataAnteriorAUltimaBaixa)
                throw new Exception(string.Format("Movimentação anterior a {0:dd/MM/yyyy} não permitida!", dataDaUltimaBaixa));
        }

        /// <summary>
        /// Builds the accounting entry for an advance. The header copies date, history, document
        /// and value, takes the company from the advance account, and points back to this movement
        /// through Origem and IdOrigem. Partidas depend on Tipo, and Valida checks the finished
        /// entry; a Tipo outside the three cases reaches Valida with no partidas.
        /// </summary>
        public LancamentoContabilBO ContabilizaAdiantamento(ClassificacaoContabilDTO classificacao)
        {
            LancamentoContabilBO lancamento = new LancamentoContabilBO()
            {
                DataReferencia = new DateTime?(this.Data),
                Historico = this.Historico,
                IdAnoAgricola = this.IdAnoAgricola,
                IdEmpresa = this.ContaDeAdiantamento.IdEmpresa,
                IdOrigem = this.Id,
                NumeroDocumento = this.NumeroDocumento,
                Origem = "Adiantamento",
                Valor = new decimal?(this.Valor),
                Repositorio = this.repositorio
            };
            switch (this.Tipo)
            {
                // Cash advance: the advance account is debited Valor for its holder (0 when the
                // account has none), and the bank account's ledger account is credited the same
                // Valor, so both sides balance.
                case "Dinheiro":
                    LancamentoContabilBO.Partida partida1 = new LancamentoContabilBO.Partida();
                    partida1.IdClienteFornecedor = new int?(this.ContaDeAdiantamento.IdTitular ?? 0);
                    partida1.IdUnidadeDeNegocios = this.IdUnidadeDeNegocio;
                    partida1.IdContaContabil = this.ContaDeAdiantamento.IdContaContabil;
                    partida1.IdImovelRural = this.IdImovelRural;
                    partida1.ValorDebito = new decimal?(this.Valor);
                    lancamento.AdicionaPartida(partida1);
                    LancamentoContabilBO.Partida partida3 = new LancamentoContabilBO.Partida();
                    // The bank side is read through ContaCorrente, so IdContaCorrente must be set
                    // and that account must carry a ledger account for .Value to succeed.
                    int? idContaContabil1 = this.ContaCorrente.IdContaContabil;
                    partida3.IdContaContabil = idContaContabil1.Value;
                    partida3.ValorCredito = new decimal?(this.Valor);
                    lancamento.AdicionaPartida(partida3);
                    break;
                // Fuel advance: the advance account is debited Valor, while the stock group of the
                // fuel item is credited the fuel's cost, Quantidade times CustoMedio rounded to
                // cents.
                case "Combustível":
                    LancamentoContabilBO.Partida partida5 = new LancamentoContabilBO.Partida();
                    partida5.IdClienteFornecedor = new int?(this.ContaDeAdiantamento.IdTitular ?? 0);
                    partida5.IdUnidadeDeNegocios = this.IdUnidadeDeNegocio;
                    partida5.IdContaContabil = this.ContaDeAdiantamento.IdContaContabil;
                    partida5.ValorDebito = new decimal?(this.Valor);
                    lancamento.AdicionaPartida(partida5);
                    LancamentoContabilBO.Partida partida7 = new LancamentoContabilBO.Partida();
                    partida7.IdContaContabil = this.ItemDeEstoque.GrupoDeEstoque.IdContaContabil;
                    // CustoMedio is whatever BaixaEstoqueDeCombustivel last stored. With 0 the
                    // stock credit is 0 and the whole Valor goes to the revenue line below.
                    partida7.ValorCredito = new decimal?(Math.Round(this.Quantidade * this.CustoMedio, 2));
                    lancamento.AdicionaPartida(partida7);
                    decimal? valorCredito = partida7.ValorCredito;
                    // Difference between the charged Valor and the stock cost. Example: Valor
                    // 1000.00, Quantidade 200 and CustoMedio 4.8734 give a stock credit of 974.68
                    // and a difference of 25.32. A Valor below cost gives a negative difference,
                    // which is still posted as a credit.
                    decimal? diferenca = valorCredito.HasValue ? new decimal?(this.Valor - valorCredito.GetValueOrDefault()) : new decimal?();
                    // When Valor equals the stock cost exactly, the entry already balances and no
                    // revenue line is added.
                    if (diferenca == 0.0M)
                        break;
                    // The difference is posted under the business unit named by the
                    // ID_UNIDADE_DE_NEGOCIO_DEFAULT parameter, not the movement's own unit. A
                    // parameter value of 0 stops with an exception.
                    int idUnidadePadrao = this.repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_UNIDADE_DE_NEGOCIO_DEFAULT");
                    if (idUnidadePadrao == 0)
                        throw new Exception("Unidade de negócio padrão não parametrizada!");
                    UnidadeDeNegocioBO unidadeDeNegocio = this.repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadePadrao);
                    if (unidadeDeNegocio == null)
                        throw new Exception("Unidade de negócio padrão não encontrada!");
                    // The revenue account comes from the CONTA_CONTABIL_RECEITA_ADIANTAMENTOS
                    // parameter; if no account is found, the entry is not built.
                    ContaContabilBO contaContabilBo = this.repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITA_ADIANTAMENTOS");
                    if (contaContabilBo == null)
                        throw new Exception("Conta contábil para crédito da receita não encontrada!");
                    LancamentoContabilBO.Partida partida10 = new LancamentoContabilBO.Partida();
                    partida10.IdUnidadeDeNegocios = new int?(idUnidadePadrao);
                    partida10.IdContaContabil = contaContabilBo.Id;
                    partida10.ValorCredito = diferenca;
                    lancamento.AdicionaPartida(partida10);
                    break;
                // Other advances: the advance account is debited Valor, and the credit side comes
                // entirely from the caller's classification. Each item becomes one credit carrying
                // its own cost center, supplier, business unit and property. Example: Valor
                // 1000.00 classified as 600.00 and 400.00 yields one debit and two credits.
                case "Outros":
                    LancamentoContabilBO.Partida partida12 = new LancamentoContabilBO.Partida();
                    partida12.IdClienteFornecedor = new int?(this.ContaDeAdiantamento.IdTitular ?? 0);
                    partida12.IdUnidadeDeNegocios = this.IdUnidadeDeNegocio;
                    partida12.IdContaContabil = this.ContaDeAdiantamento.IdContaContabil;
                    partida12.ValorDebito = new decimal?(this.Valor);
                    lancamento.AdicionaPartida(partida12);
                    // A null classification, a null item list or an empty list is rejected before
                    // any credit is added.
                    if (classificacao == null || classificacao.Itens == null || !classificacao.Itens.Any())
                        throw new Exception("Conta de crédito não informada!");
                    foreach (ClassificacaoContabilDTO.Item itenses in classificacao.Itens)
                    {
                        LancamentoContabilBO.Partida partida14 = new LancamentoContabilBO.Partida();
                        partida14.IdCentroDeCustos = itenses.IdCentroDeCustos;
                        partida14.IdClienteFornecedor = itenses.IdClienteFornecedor;
                        int? idContaContabil3 = itenses.IdContaContabil;
                        // Each item must carry a ledger account for .Value to succeed.
                        partida14.IdContaContabil = idContaContabil3.Value;
                        partida14.IdUnidadeDeNegocios = itenses.IdUnidadeDeNegocio;
                        partida14.IdImovelRural = itenses.IdImovelRural;
                        partida14.ValorCredito = new decimal?(itenses.Valor);
                        lancamento.AdicionaPartida(partida14);
                    }
                    break;
            }
            lancamento.Valida();
            return lancamento;
        }

        /// <summary>
        /// Builds the entry for a write-off, the mirror image of an advance. Every classification
        /// item becomes a debit, and a single credit of Valor on the advance account, for its
        /// holder, closes the balance. The header is built exactly as in ContabilizaAdiantamento.
        /// </summary>
        public LancamentoContabilBO ContabilizaBaixa(ClassificacaoContabilDTO classificacao)
        {
            LancamentoContabilBO lancamento = new LancamentoContabilBO()
            {
                DataReferencia = new DateTime?(this.Data),
                Historico = this.Historico,
                IdAnoAgricola = this.IdAnoAgricola,
                IdEmpresa = this.ContaDeAdiantamento.IdEmpresa,
                IdOrigem = this.Id,
                NumeroDocumento = this.NumeroDocumento,
                Origem = "Adiantamento",
                Valor = new decimal?(this.Valor),
                Repositorio = this.repositorio
            };
            foreach (ClassificacaoContabilDTO.Item itenses in classificacao.Itens)
            {
                // The check runs per item, so debits for earlier items are already added when a
                // later item without an account raises the exception.
                if (!itenses.IdContaContabil.HasValue)
                    throw new Exception("Conta de débito não informada!");
                LancamentoContabilBO.Partida partida1 = new LancamentoContabilBO.Partida();
                partida1.IdCentroDeCustos = itenses.IdCentroDeCustos;
                int? idContaContabil1 = itenses.IdContaContabil;
                partida1.IdContaContabil = idContaContabil1.Value;
                partida1.IdUnidadeDeNegocios = itenses.IdUnidadeDeNegocio;
                partida1.IdImovelRural = itenses.IdImovelRural;
                partida1.ValorDebito = new decimal?(itenses.Valor);
                lancamento.AdicionaPartida(partida1);
            }
            LancamentoContabilBO.Partida partida3 = new LancamentoContabilBO.Partida();
            // IdTitular.Value is read directly here, so the advance account must have a holder
            // when a write-off is posted.
            int? idTitular = this.ContaDeAdiantamento.IdTitular;
            partida3.IdClienteFornecedor = new int?(idTitular.Value);
            partida3.IdContaContabil = this.ContaDeAdiantamento.IdContaContabil;
            // This credit equals Valor, which is how ContabilizaCompensacoes later picks it out
            // among an entry's credits.
            partida3.ValorCredito = new decimal?(this.Valor);
            lancamento.AdicionaPartida(partida3);
            return lancamento;
        }

        /// <summary>
        /// Builds the cash movement for this advance or write-off on the chosen bank account, dated
        /// and due on Data, with the advance account's supplier as payee. It is returned with the
        /// repository attached and is not stored by this method.
        /// </summary>
        public MovimentacaoFinanceiraBO CriaMovimentacaoFinanceira()
        {
            int? idContaCorrente = this.IdContaCorrente;
            // A bank account is required here, even though ContaCorrente itself would just return
            // null without one.
            if (!idContaCorrente.HasValue)
                throw new Exception("Conta corrente não informada!");
            MovimentacaoFinanceiraBO financeiraBo = new MovimentacaoFinanceiraBO();
            financeiraBo.IdEmpresa = this.ContaCorrente.IdEmpresa;
            idContaCorrente = this.IdContaCorrente;
            financeiraBo.IdContaCorrente = idContaCorrente.Value;
            financeiraBo.Data = this.Data;
            financeiraBo.DataVencimento = this.Data;
            financeiraBo.IdAnoAgricola = this.IdAnoAgricola;
            financeiraBo.NomeFavorecido = this.ContaDeAdiantamento.Fornecedor.Nome;
            // The local variable is reused to hold the holder id; an account with no holder gives
            // supplier id 0.
            idContaCorrente = this.ContaDeAdiantamento.IdTitular;
            financeiraBo.IdClienteFornecedor = idContaCorrente.HasValue ? this.ContaDeAdiantamento.IdTitular.Value : 0;
            // Only the exact string CREDITO, as set by the write-off Atualiza, yields an incoming
            // Recebimento. Any other Natureza, including null, yields an outgoing Pagamento.
            financeiraBo.Natureza = this.Natureza == "CREDITO" ? "ENTRADA" : "SAIDA";
            financeiraBo.IdOperacao = !(this.Natureza == "CREDITO") ? OperacaoFinanceiraVO.Pagamento.Id : OperacaoFinanceiraVO.Recebimento.Id;
            financeiraBo.NumeroDoDocumento = this.NumeroDocumento;
            financeiraBo.Valor = this.Valor;
            financeiraBo.Descricao = this.Historico;
            financeiraBo.Situacao = "N";
            financeiraBo.Origem = "Adiantamento";
            financeiraBo.Repositorio = this.repositorio;
            return financeiraBo;
        }

        /// <summary>
        /// Builds the stock exit for the fuel handed to the supplier. As a side effect, it stores
        /// the current average cost in CustoMedio for ContabilizaAdiantamento. IdLocalArmazenagem
        /// and IdItemDeEstoque must both be set, or .Value throws before the balance is queried.
        /// </summary>
        public MovimentoDeEstoqueBO BaixaEstoqueDeCombustivel()
        {
            ISaldoDeEstoqueRepository saldosDeEstoque = this.repositorio.SaldosDeEstoque;
            int local = this.IdLocalArmazenagem.Value;
            int? idItemDeEstoque = this.IdItemDeEstoque;
            int item = idItemDeEstoque.Value;
            // The local variable is reset to null and passed as the harvest (safra), so the
            // balance is looked up by storage place and item alone. If none is found, a new
            // SaldoDeEstoqueBO is used instead and its CustoMedio applies.
            idItemDeEstoque = new int?();
            int? safra = idItemDeEstoque;
            SaldoDeEstoqueBO saldoDeEstoqueBo = saldosDeEstoque.ConsultaSaldoAtual(local, item, safra) ?? new SaldoDeEstoqueBO();
            this.CustoMedio = saldoDeEstoqueBo.CustoMedio;
            // Valor is Quantidade times that cost rounded to cents; for example, 150.5 at 5.12345
            // gives 771.08, the same figure the fuel branch of ContabilizaAdiantamento credits to
            // stock. Volumes equal the quantity with Multiplo 1, and the item's unit serves both
            // measures.
            return new MovimentoDeEstoqueBO()
            {
                IdItem = this.IdItemDeEstoque.Value,
                IdLocal = this.IdLocalArmazenagem.Value,
                IdUsuario = this.IdUsuario,
                Natureza = "SAIDA",
                NumeroDocumento = this.NumeroDocumento,
                DataEHora = this.DataEHora,
                DataReferencia = this.Data,
                Quantidade = this.Quantidade,
                NumeroDeVolumes = this.Quantidade,
                CustoMedio = saldoDeEstoqueBo.CustoMedio,
                Historico = this.Historico,
                Valor = Math.Round(this.Quantidade * saldoDeEstoqueBo.CustoMedio, 2),
                Origem = "Adiantamento",
                IdOrigem = this.Id,
                IdUnidadeDeMedida = this.ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = this.ItemDeEstoque.IdUnidade,
                Multiplo = Decimal.One
            };
        }

        /// <summary>
        /// Mirrors an already built accounting entry into an IRPF entry with the same date,
        /// history, company, document and value, linked back through IdOrigem. Any exception raised
        /// on the way is swallowed and null is returned, as it is when the entry has no reference
        /// date. Callers must therefore treat null as no IRPF entry.
        /// </summary>
        public LancamentoIRPFBO ContabilizaIRPF(LancamentoContabilBO lancamentoContabil)
        {
            try
            {
                if (!lancamentoContabil.DataReferencia.HasValue)
                    return null;
                // The entry's Valor is read with .Value, so an entry without a value also ends in
                // the catch and yields null.
                LancamentoIRPFBO lancamentoIrpfBo = new LancamentoIRPFBO(this.repositorio)
                {
                    DataReferencia = lancamentoContabil.DataReferencia.Value,
                    Historico = lancamentoContabil.Historico,
                    IdEmpresa = lancamentoContabil.IdEmpresa,
                    IdOrigem = new int?(lancamentoContabil.Id),
                    NumeroDocumento = lancamentoContabil.NumeroDocumento,
                    Valor = lancamentoContabil.Valor.Value
                };
                // All three kinds of advance copy the entry's partidas. A write-off copies them
                // only when OrigemDaBaixa is null; otherwise its debits are rebuilt from the
                // settled payables. Any other Tipo adds no partidas but still goes through the two
                // adjustments below.
                switch (this.Tipo)
                {
                    case "Dinheiro":
                    case "Combustível":
                    case "Outros":
                        ContabilizaPartidas();
                        break;
                    case "Baixa":
                        if (this.OrigemDaBaixa == null)
                            ContabilizaPartidas();
                        else
                            ContabilizaCompensacoes();
                        break;
                }
                // Both adjustments receive the header value after all partidas are in place,
                // whichever branch ran.
                lancamentoIrpfBo.AjustaCreditos(lancamentoIrpfBo.Valor);
                lancamentoIrpfBo.AjustaDebitos(lancamentoIrpfBo.Valor);
                return lancamentoIrpfBo;

                // Local function that reads lancamentoContabil and lancamentoIrpfBo from the
                // enclosing method. It copies each accounting partida one to one, on a snapshot of
                // the list, with the advance account's holder as supplier. It keeps the partida's
                // own debit and credit and links back to the original entry and partida as
                // provision.
                void ContabilizaPartidas()
                {
                    foreach (LancamentoContabilBO.Partida partida1 in lancamentoContabil.Partidas.ToList())
                    {
                        ContaContabilBO contaContabilBo = this.repositorio.ContasContabeis.ConsultaConta(partida1.IdContaContabil);
                        if (contaContabilBo.Repositorio == null)
                            contaContabilBo.Repositorio = this.repositorio;
                        LancamentoIRPFBO.Partida partida2 = new LancamentoIRPFBO.Partida();
                        // A ledger account with no IRPF mapping gives IdContaIRPF 0.
                        partida2.IdContaIRPF = contaContabilBo.IdContaIRPF ?? 0;
                        partida2.Historico = partida1.Historico;
                        partida2.IdClienteFornecedor = this.ContaDeAdiantamento.IdTitular;
                        // The rural property is kept only when the IRPF account is a result
                        // account; other accounts get none.
                        partida2.IdImovelRural = !contaContabilBo.ContaIrpf.IsResultado ? new int?() : this.IdImovelRural;
                        partida2.IdLancamentoProvisao = lancamentoContabil.Id;
                        partida2.IdPartidaProvisao = partida1.Id;
                        partida2.ValorDebito = partida1.ValorDebito;
                        partida2.ValorCredito = partida1.ValorCredito;
                        lancamentoIrpfBo.AdicionaPartida(partida2);
                    }
                }

                // Local function for write-offs that settled payables. The debit side is rebuilt
                // from the debits of each settled payable, spread in proportion to the amount
                // compensated. The credit side reuses the accounting entry's credit of Valor.
                void ContabilizaCompensacoes()
                {
                    List<PagamentoDeTituloBO> compensacoes = this.repositorio.PagamentosDeTitulos.ListaCompensacoesDoAdiantamento(this.Id);
                    // Payables touched by the compensations are gathered without duplicates, their
                    // debits fetched in one call, and then grouped by payable for the loop below.
                    List<int> idsContasAPagar = compensacoes.Select(p => p.IdContaAPagar).Distinct().ToList();
                    List<DebitoDeContaAPagarDTO> debitos = this.repositorio.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(idsContasAPagar).ToList();
                    ILookup<int, DebitoDeContaAPagarDTO> lookup = debitos.ToLookup(p => p.IdContaAPagar);
                    // The property for partidas not tied to a payable comes from the largest debit
                    // that has one. Example: debits of 800 with no property, 500 on property 3 and
                    // 200 on property 7 give property 3. With no property anywhere it stays null.
                    int? idImovelRural = debitos.OrderByDescending(d => d.Valor).FirstOrDefault(d => d.IdImovelRural.HasValue)?.IdImovelRural;
                    foreach (PagamentoDeTituloBO compensacao in compensacoes)
                    {
                        List<DebitoDeContaAPagarDTO> debitosDaConta = lookup[compensacao.IdContaAPagar].ToList();
                        // totalPago is the sum of the payable's debits, and each debit takes its
                        // share of the compensated principal. Example: debits of 300 and 700
                        // (total 1000) settled by a compensation of 500 get 150.00 and 350.00.
                        Decimal totalPago = debitosDaConta.Sum(p => p.Valor);
                        foreach (DebitoDeContaAPagarDTO debito in debitosDaConta)
                        {
                            ContaContabilBO contaContabil = this.repositorio.ContasContabeis.ConsultaConta(debito.IdContaContabil);
                            contaContabil.Repositorio = this.repositorio;
                            LancamentoIRPFBO.Partida partida1 = new LancamentoIRPFBO.Partida();
                            partida1.Historico = debito.Historico;
                            partida1.IdClienteFornecedor = this.ContaDeAdiantamento.IdTitular;
                            partida1.IdContaIRPF = contaContabil.IdContaIRPF ?? 0;
                            // Same result-account rule as in ContabilizaPartidas, but the property
                            // comes from the debit itself.
                            partida1.IdImovelRural = !contaContabil.ContaIrpf.IsResultado ? new int?() : debito.IdImovelRural;
                            partida1.IdLancamentoProvisao = debito.IdLancamento;
                            partida1.IdPartidaProvisao = debito.IdPartida;
                            partida1.ValorDebito = new decimal?(Math.Round(debito.Valor / totalPago * compensacao.ValorPrincipal, 2));
                            lancamentoIrpfBo.AdicionaPartida(partida1);
                        }
                    }
                    // Copies the accounting partidas not yet represented. Lines with a non-zero
                    // supplier are skipped, as is the credit equal to Valor. What remains are
                    // supplier-less lines, which get the property chosen above.
                    foreach (LancamentoContabilBO.Partida partida1 in lancamentoContabil.Partidas.ToList())
                    {
                        if (partida1.IdClienteFornecedor.HasValue && partida1.IdClienteFornecedor.Value != 0)
                            continue;
                        if (partida1.ValorCredito.HasValue && partida1.ValorCredito.Value == this.Valor)
                            continue;
                        ContaContabilBO contaContabilBo = this.repositorio.ContasContabeis.ConsultaConta(partida1.IdContaContabil);
                        LancamentoIRPFBO.Partida partida2 = new LancamentoIRPFBO.Partida();
                        partida2.IdClienteFornecedor = this.ContaDeAdiantamento.IdTitular;
                        partida2.IdContaIRPF = contaContabilBo.IdContaIRPF ?? 0;
                        partida2.IdImovelRural = idImovelRural;
                        partida2.IdLancamentoProvisao = lancamentoContabil.Id;
                        partida2.IdPartidaProvisao = partida1.Id;
                        partida2.ValorDebito = partida1.ValorDebito;
                        partida2.ValorCredito = partida1.ValorCredito;
                        lancamentoIrpfBo.AdicionaPartida(partida2);
                    }
                    // The credit of exactly Valor is copied last with its own supplier and
                    // property. If no credit equals Valor, or its account has no IRPF mapping, an
                    // exception is raised and the catch turns the whole result into null.
                    LancamentoContabilBO.Partida credito = lancamentoContabil.Creditos.FirstOrDefault(c => c.ValorCredito.HasValue && c.ValorCredito.Value == this.Valor);
                    ContaContabilBO contaDoCredito = this.repositorio.ContasContabeis.ConsultaConta(credito.IdContaContabil);
                    LancamentoIRPFBO.Partida partida = new LancamentoIRPFBO.Partida();
                    partida.IdClienteFornecedor = credito.IdClienteFornecedor;
                    partida.IdContaIRPF = contaDoCredito.IdContaIRPF.Value;
                    partida.IdImovelRural = credito.IdImovelRural;
                    partida.IdLancamentoProvisao = lancamentoContabil.Id;
                    partida.IdPartidaProvisao = credito.Id;
                    partida.ValorCredito = credito.ValorCredito;
                    lancamentoIrpfBo.AdicionaPartida(partida);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
