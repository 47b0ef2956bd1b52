/*
 * Models one account payable. It holds the amounts and dates, loads related records on demand
 * through the inherited repository, and builds accounting entries for provisioned interest and for
 * exchange variation not yet realized. Several methods rebuild Valor from its parts after changing
 * them: principal minus discounts, plus paid and provisioned interest, fine, other additions and
 * exchange variation. Related objects are cached in private fields on first read, and the Id
 * setters raise change notifications and drop the matching cache. The accounting and
 * foreign-currency methods read Pagamentos, ProvisoesContabeis and DocumentoEmMoedaEstrangeira,
 * and Calcula recalculates that document before its rates are used.
 */
using DataTransfer.DTO;
using Domain.Compras;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;

namespace Domain.Financeiro
{
    /// <summary>
    /// Id, TimeStamp, repositorio, Repositorio, PropertyChanged and OnPropertyChanged are not
    /// declared here and come from BasicBO. Every lazy getter below goes through repositorio, so an
    /// instance needs one before any related object is read.
    /// </summary>
    public class ContaAPagarBO : BasicBO
    {
        #region propriedades

        public string Tipo { get; set; }
        public DateTime DataVencimento { get; set; }
        public DateTime DataFluxoDeCaixa { get; set; }
        public decimal ValorPrincipal { get; set; }
        /// <summary>
        /// This is interest accrued but not yet paid. Settlements lower it by the part they
        /// consume, and cancelled payments add their ValorBaixaProvisaoJuros back.
        /// </summary>
        public decimal ValorDosJurosProvisionados { get; set; }
        public decimal ValorDosJurosPagos { get; set; }
        public decimal ValorDaMulta { get; set; }
        public decimal ValorDeOutrosAcrescimos { get; set; }
        public decimal ValorDosDescontos { get; set; }
        /// <summary>
        /// This is the running total of the title. Atualiza(Baixa), the partial branch of
        /// CancelaPagamento and AtualizaVariacaoCambialARealizar rebuild it from its parts, while
        /// AjustaProvisaoDeJuros and Consolida shift it by increments.
        /// </summary>
        public decimal Valor { get; set; }

        /// <summary>
        /// This reads through DocumentoEmMoedaEstrangeira, so it triggers that lazy lookup and
        /// yields 0 whenever that property returns null.
        /// </summary>
        public decimal ValorPrincipalEmMoedaEstrangeira { get => DocumentoEmMoedaEstrangeira != null ? DocumentoEmMoedaEstrangeira.ValorPrincipal : 0; }
        /// <summary>
        /// Both paid foreign amounts are set from outside. AtualizaVariacaoCambialARealizar
        /// subtracts the paid principal from the document principal, and treats any paid interest
        /// above zero as the whole interest being settled.
        /// </summary>
        public decimal ValorPrincipalEmMoedaEstrangeiraPago { get; set; }
        public decimal ValorDosJurosEmMoedaEstrangeiraPago { get; set; }

        /// <summary>
        /// This is the realized part of the variation. AtualizaVariacaoCambialARealizar adds the
        /// amount still to realize to it to get ValorDaVariacaoCambial.
        /// </summary>
        public decimal ValorDaVariacaoCambialPaga { get; set; }

        private int idEmpresa;
        public int IdEmpresa
        {
            get
            {
                return idEmpresa;
            }
            set
            {
                // Assigning the current value does nothing. Otherwise notifications for Empresa
                // and IdEmpresa are raised and the cached company is dropped after them, so the
                // next Empresa read loads the company for the new id.
                if (idEmpresa == value) return;
                idEmpresa = value;
                OnPropertyChanged(nameof(Empresa));
                OnPropertyChanged(nameof(IdEmpresa));
                this.empresa = null;
            }
        }

        private int idFornecedor;
        public int IdFornecedor
        {
            get
            {
                return idFornecedor;
            }
            set
            {
                // This follows the same pattern as IdEmpresa, for the cached supplier.
                if (idFornecedor == value) return;
                idFornecedor = value;
                OnPropertyChanged(nameof(Fornecedor));
                OnPropertyChanged(nameof(IdFornecedor));
                this.fornecedor = null;
            }
        }

        public string NumeroDocumento { get; set; }
        public string NumeroDoPedido { get; set; }
        public string NumeroParcela { get; set; }
        public string Observacoes { get; set; }
        public string FormaPagamento { get; set; }
        public string NumeroCheque { get; set; }
        public string NumeroComprovante { get; set; }
        public DateTime? DataEmissao { get; set; }
        public int IdAnoAgricola { get; set; }
        /// <summary>
        /// Origem and IdOrigem name the source record; for example, Atualiza(TributoSobreFolhaBO)
        /// sets "Tributo Sobre Folha" and the tax id.
        /// </summary>
        public string Origem { get; set; }
        public int? IdOrigem { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }

        private int idMoeda;
        public int IdMoeda
        {
            get
            {
                return idMoeda;
            }
            set
            {
                // Besides Moeda, this notifies the foreign-document properties, which reaches
                // documents subscribed by CriaDocumentoEmMoedaEstrangeira. Only the currency cache
                // is cleared here, so a DocumentoEmMoedaEstrangeira that is already loaded stays
                // cached.
                if (idMoeda == value) return;
                idMoeda = value;
                OnPropertyChanged(nameof(DocumentoEmMoedaEstrangeira));
                OnPropertyChanged(nameof(ValorPrincipalEmMoedaEstrangeira));
                OnPropertyChanged(nameof(Moeda));
                OnPropertyChanged(nameof(IdMoeda));
                this.moeda = null;
            }
        }

        public decimal ValorDaVariacaoCambial { get; set; }
        /// <summary>
        /// These are the two parts written by AtualizaVariacaoCambialARealizar, and
        /// ValorDaVariacaoCambialARealizar is their sum.
        /// </summary>
        public decimal ValorDaVariacaoCambialDoPrincipalARealizar { get; set; }
        public decimal ValorDaVariacaoCambialDosJurosARealizar { get; set; }
        public string FormaDeCobranca { get; set; }
        public string Tag1 { get; set; }
        public string Tag2 { get; set; }
        public string CodigoDeBarras { get; set; }

        private int? idContratoDeFinanciamento;
        public int? IdContratoDeFinanciamento
        {
            get
            {
                return idContratoDeFinanciamento;
            }
            set
            {
                // The lifted == of int? treats null as a distinct value, so switching between null
                // and a number also notifies and drops the cached contract.
                if (idContratoDeFinanciamento == value) return;
                idContratoDeFinanciamento = value;
                OnPropertyChanged(nameof(ContratoDeFinanciamento));
                OnPropertyChanged(nameof(IdContratoDeFinanciamento));
                this.contratoDeFinanciamento = null;
            }
        }

        public int? CodigoDoTipoDeDocumento { get; set; }
        public string HistoricoLCDPR { get; set; }
        public int? IdNotaDeDebito { get; set; }
        #endregion

        #region propriedades derivadas
        /// <summary>
        /// Each read sums Pagamentos and loads them on first use. For example, payments of 300 and
        /// 200 against Valor 1000 give ValorPago 500 and SaldoAPagar 500.
        /// </summary>
        public decimal ValorPago => this.Pagamentos.Sum(p => p.ValorPago);
        public decimal SaldoAPagar { get { return Valor - this.Pagamentos.Sum(p => p.ValorPago); } }
        public decimal ValorDaVariacaoCambialARealizar { get { return this.ValorDaVariacaoCambialDoPrincipalARealizar + this.ValorDaVariacaoCambialDosJurosARealizar; } }
        #endregion

        #region objetos de negócio
        private ClienteFornecedorBO fornecedor;
        public ClienteFornecedorBO Fornecedor
        {
            get
            {
                // The supplier is loaded once and cached, and a supplier that is not found throws.
                // The loaded object takes this repository only when it has none of its own.
                if (fornecedor != null) return fornecedor;
                fornecedor = this.repositorio.ClientesFornecedores.Consulta(this.idFornecedor);
                if (fornecedor == null) throw new Exception($"Fornecedor {this.idFornecedor} não encontrado!");
                fornecedor.Repositorio = fornecedor.Repositorio ?? this.repositorio;

                return fornecedor;
            }
        }

        private EmpresaBO empresa;
        public EmpresaBO Empresa
        {
            get
            {
                if (empresa != null) return empresa;
                // The repository is checked before the lookup, and a company that is not found
                // also throws. A company that is found stays cached until IdEmpresa changes.
                if (this.repositorio == null) throw new Exception("Repositorio não disponível!");
                empresa = repositorio.Empresas.ConsultaEmpresa(this.idEmpresa);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                empresa.Repositorio = empresa.Repositorio ?? this.repositorio;

                return empresa;
            }
        }

        private DocumentoEmMoedaEstrangeiraBO documentoEmMoedaEstrangeira;
        public DocumentoEmMoedaEstrangeiraBO DocumentoEmMoedaEstrangeira
        {
            get
            {
                if (documentoEmMoedaEstrangeira != null) return documentoEmMoedaEstrangeira;
                // When nothing is cached, IdMoeda 1 and an unsaved title (Id 0) both give null
                // without touching the repository.
                if (this.IdMoeda == 1) return null;
                if (this.Id == 0) return null;
                // The lookup uses the document-type text and this Id. A null result is not cached,
                // so later reads query again.
                documentoEmMoedaEstrangeira = this.repositorio.DocumentosEmMoedaEstrangeira.Consulta("Conta a Pagar", this.Id);
                if (documentoEmMoedaEstrangeira != null)
                    documentoEmMoedaEstrangeira.Repositorio = documentoEmMoedaEstrangeira?.Repositorio ?? this.repositorio;

                return documentoEmMoedaEstrangeira;
            }
        }

        private ContratoDeFinanciamentoBO contratoDeFinanciamento;
        public ContratoDeFinanciamentoBO ContratoDeFinanciamento
        {
            get
            {
                if (contratoDeFinanciamento != null) return contratoDeFinanciamento;
                // A title without a contract returns null, but an id that the repository cannot
                // resolve throws.
                if (!this.idContratoDeFinanciamento.HasValue) return null;
                contratoDeFinanciamento = repositorio.ContratosDeFinanciamento.ConsultaContrato(this.idContratoDeFinanciamento.Value);
                if (contratoDeFinanciamento == null) throw new Exception($"Contrato de financiamento {this.idContratoDeFinanciamento} não encontrado!");
                // Here the repository is always replaced with this title's, whereas the other
                // getters keep one the object already has.
                contratoDeFinanciamento.Repositorio = this.repositorio;

                return contratoDeFinanciamento;
            }
        }

        private MoedaBO moeda;
        public MoedaBO Moeda
        {
            get
            {
                if (moeda != null) return moeda;
                // The currency stays cached until IdMoeda changes.
                // AtualizaDocumentoEmMoedaEstrangeira reads its UltimoValor for the final exchange
                // rate.
                moeda = this.repositorio.Moedas.ConsultaMoeda(this.idMoeda);
                if (moeda == null) throw new Exception("Moeda não encontrada!");
                moeda.Repositorio = moeda.Repositorio ?? this.repositorio;

                return moeda;
            }
        }

        private List<PagamentoDeTituloBO> pagamentos;
        public List<PagamentoDeTituloBO> Pagamentos
        {
            get
            {
                if (pagamentos != null) return pagamentos;
                // The payments are loaded once and kept for the life of the instance. ValorPago,
                // SaldoAPagar and the exchange methods all read this same list.
                pagamentos = this.repositorio.PagamentosDeTitulos.ListaPagamentosDoTitulo(this.Id);
                this.repositorio.Associa(pagamentos);
                return pagamentos;
            }
        }

        private List<IntegracaoDeNotaFiscalDeFornecedorBO> integracoesDeNotasFiscais;
        public List<IntegracaoDeNotaFiscalDeFornecedorBO> IntegracoesDeNotasFiscais
        {
            get
            {
                if (integracoesDeNotasFiscais != null) return integracoesDeNotasFiscais;
                // ToList materializes the repository result, so the cached list is the same object
                // on every read.
                integracoesDeNotasFiscais = this.repositorio.IntegracoesDeNotasFiscaisDeFornecedores.ListaIntegracoesDaContaAPagar(this.Id).ToList();
                repositorio.Associa(integracoesDeNotasFiscais);
                return integracoesDeNotasFiscais;
            }
        }

        List<ProvisaoContabilDeContaAPagarDTO> provisoesContabeis;
        public List<ProvisaoContabilDeContaAPagarDTO> ProvisoesContabeis
        {
            get
            {
                if (provisoesContabeis != null) return provisoesContabeis;
                provisoesContabeis = this.repositorio.ContasAPagar.ListaProvisoesContabeis(this.Id);
                // Only a null result throws. An empty list is cached and returned, and the
                // accounting methods below then sum or search it.
                if (provisoesContabeis == null) throw new Exception("Título sem provisão contábil!");
                return provisoesContabeis;
            }
        }
        #endregion

        #region funcoes
        /// <summary>
        /// This applies one settlement: fine, other additions, discounts and paid interest
        /// accumulate, and the provisioned interest drops by the part consumed. The exchange
        /// variation is taken from the settlement only while the title has none. Example: principal
        /// 1000 and provision 50, settled with discount 10, interest 60, provision release 50 and
        /// fine 5, gives Valor 1000 - 10 + 0 + 60 + 5 = 1055.
        /// </summary>
        public void Atualiza(CompensacaoDeContasAPagarDTO.Baixa baixa)
        {
            this.ValorDaMulta += baixa.ValorDaMulta;
            this.ValorDeOutrosAcrescimos += baixa.ValorDeOutrosAcrescimos;
            this.ValorDosDescontos += baixa.ValorDosDescontos;
            this.ValorDosJurosPagos += baixa.ValorDosJuros;
            this.ValorDosJurosProvisionados -= baixa.ValorBaixaProvisaoJuros;
            if (this.ValorDaVariacaoCambial == 0 && baixa.ValorDaVariacaoCambial != 0)
                this.ValorDaVariacaoCambial = baixa.ValorDaVariacaoCambial;
            this.Valor = this.ValorPrincipal - this.ValorDosDescontos +
                         this.ValorDosJurosProvisionados + this.ValorDosJurosPagos +
                         this.ValorDaMulta + this.ValorDeOutrosAcrescimos +
                         this.ValorDaVariacaoCambial;
        }

        /// <summary>
        /// This fills the title from a payroll tax. The supplier id comes from the
        /// ID_FORNECEDOR_TRIBUTO_SOBRE_FOLHA system parameter, both the cash-flow and due dates
        /// take the tax due date, and the month in Observacoes is padded to two digits (3 becomes
        /// 03).
        /// </summary>
        public void Atualiza(TributoSobreFolhaBO tributo)
        {
            CodigoDoTipoDeDocumento = TipoDeDocumentoLCDPRVO.FolhaPgto.Codigo;
            DataEmissao = tributo.DataDeLancamento;
            DataFluxoDeCaixa = tributo.DataDeVencimento;
            DataVencimento = tributo.DataDeVencimento;
            FormaDeCobranca = "Boleto";
            IdAnoAgricola = tributo.AnoAgricola.Id;
            IdEmpresa = tributo.IdEmpresa;
            IdFornecedor = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_FORNECEDOR_TRIBUTO_SOBRE_FOLHA");
            IdMoeda = 1;
            Observacoes = $"TRIBUTOS S/FOLHA DE PGTO REF. {tributo.MesDeCompetencia:00}/{tributo.AnoDeCompetencia}";
            IdOrigem = tributo.Id;
            Origem = "Tributo Sobre Folha";
            Tipo = "Titulo";
            // Valor is built from tributo.Valor plus the adjustments already on the title, before
            // ValorPrincipal is assigned, so the old principal plays no part in it.
            Valor = tributo.Valor + ValorDosJurosPagos + ValorDosJurosProvisionados + ValorDaMulta + ValorDaVariacaoCambial +
                    ValorDeOutrosAcrescimos - ValorDosDescontos;
            ValorPrincipal = tributo.Valor;
        }

        /// <summary>
        /// This copies the persisted entity field by field, TimeStamp included. Valor is taken as
        /// stored rather than recomputed, and the id assignments go through the setters, which
        /// clear cached objects whose ids changed. The foreign-currency paid amounts and the
        /// variation parts to realize are not copied.
        /// </summary>
        public void Atualiza(ContaAPagar contaAPagar)
        {
            CodigoDeBarras = contaAPagar.CodigoDeBarras;
            CodigoDoTipoDeDocumento = contaAPagar.CodigoDoTipoDeDocumento;
            DataEmissao = contaAPagar.DataEmissao;
            DataFluxoDeCaixa = contaAPagar.DataFluxoDeCaixa;
            DataVencimento = contaAPagar.DataVencimento;
            FormaDeCobranca = contaAPagar.FormaDeCobranca;
            FormaPagamento = contaAPagar.FormaPagamento;
            HistoricoLCDPR = contaAPagar.HistoricoLCDPR;
            IdAnoAgricola = contaAPagar.IdAnoAgricola;
            IdContratoDeFinanciamento = contaAPagar.IdContratoDeFinanciamento;
            IdEmpresa = contaAPagar.IdEmpresa;
            IdFornecedor = contaAPagar.IdFornecedor;
            IdMoeda = contaAPagar.IdMoeda;
            IdNotaDeDebito = contaAPagar.IdNotaDeDebito;
            IdOrigem = contaAPagar.IdOrigem;
            IdUnidadeDeNegocio = contaAPagar.IdUnidadeDeNegocio;
            NumeroCheque = contaAPagar.NumeroCheque;
            NumeroComprovante = contaAPagar.NumeroComprovante;
            NumeroDoPedido = contaAPagar.NumeroDoPedido;
            NumeroDocumento = contaAPagar.NumeroDocumento;
            NumeroParcela = contaAPagar.NumeroParcela;
            Observacoes = contaAPagar.Observacoes;
            Origem = contaAPagar.Origem;
            Tag1 = contaAPagar.Tag1;
            Tag2 = contaAPagar.Tag2;
            TimeStamp = contaAPagar.TimeStamp;
            Tipo = contaAPagar.Tipo;
            Valor = contaAPagar.Valor;
            ValorDaMulta = contaAPagar.ValorDaMulta;
            ValorDaVariacaoCambial = contaAPagar.ValorDaVariacaoCambial;
            ValorDeOutrosAcrescimos = contaAPagar.ValorDeOutrosAcrescimos;
            ValorDosDescontos = contaAPagar.ValorDosDescontos;
            ValorDosJurosPagos = contaAPagar.ValorDosJurosPagos;
            ValorDosJurosProvisionados = contaAPagar.ValorDosJurosProvisionados;
            ValorPrincipal = contaAPagar.ValorPrincipal;
        }

        /// <summary>
        /// This keeps the foreign-currency document in line with the current principal and
        /// provisioned interest, but a document whose exchange is fixed is left untouched. When no
        /// document exists, one is created whose final exchange uses the currency's last quote date
        /// and sale value, falling back to today and rate 1. DataEmissao must be set, because its
        /// Value is read.
        /// </summary>
        public void AtualizaDocumentoEmMoedaEstrangeira(decimal taxaDeCambioInicial)
        {
            if (DocumentoEmMoedaEstrangeira != null && DocumentoEmMoedaEstrangeira.IsCambioFixado)
                return;

            if (DocumentoEmMoedaEstrangeira == null)
            {
                // Assigning the field makes later reads of DocumentoEmMoedaEstrangeira return this
                // object, even while Id is still 0.
                this.documentoEmMoedaEstrangeira = new DocumentoEmMoedaEstrangeiraBO
                {
                    TipoDeDocumento = "Conta a Pagar",
                    IdMoeda = IdMoeda,
                    IdDocumento = Id,
                    IdSituacaoDoCambio = SituacaoDeCambioVO.EmAberto.Id,
                    DataDoCambioInicial = DataEmissao.Value,
                    TaxaDeCambioInicial = taxaDeCambioInicial,
                    DataDoCambioFinal = Moeda.UltimoValor?.Data ?? DateTime.Today,
                    TaxaDeCambioFinal = Moeda.UltimoValor?.ValorVenda ?? 1
                };
            }
            DocumentoEmMoedaEstrangeira.ValorPrincipal = ValorPrincipal;
            DocumentoEmMoedaEstrangeira.ValorDosJuros = ValorDosJurosProvisionados;

            // Calcula runs after both amounts are assigned, so the document's derived totals
            // reflect them.
            DocumentoEmMoedaEstrangeira.Calcula();
        }

        public void AtualizaCodigoDeBarras(string codigoDeBarras)
        {
            this.CodigoDeBarras = codigoDeBarras;
            // Once a barcode is recorded, any collection method other than the two boleto forms is
            // replaced by Boleto, and either boleto form is kept.
            if (this.FormaDeCobranca != "Boleto" && this.FormaDeCobranca != "Boleto instr. cart.")
                this.FormaDeCobranca = "Boleto";
        }

        public void AlteraDataDeVencimento(DateTime dataDeVencimento)
        {
            // DataEmissao is nullable, and when it is null the lifted comparison is false, so any
            // date is accepted. The cash-flow date is reset to the new due date as well.
            if (dataDeVencimento < DataEmissao) throw new Exception("Vencimento inferior à data de emissão!");

            DataVencimento = dataDeVencimento;
            DataFluxoDeCaixa = dataDeVencimento;
        }

        public void AlteraDataDeVencimento(AlteracaoDeVencimentoDTO alteracao)
        {
            // This acts as a concurrency check: the change applies only if the caller saw the
            // current due date. The cash-flow date follows the new due date when it equalled the
            // old one or would fall before the new one. With days: original 10 and proposed 20
            // move a cash flow of 15 to 20, but a cash flow of 25 stays 25.
            if (this.DataVencimento != alteracao.DataVencimentOriginal) throw new Exception("A data de vencimento original não confere!");
            this.DataVencimento = alteracao.DataVencimentoProposta;
            this.DataFluxoDeCaixa = (this.DataFluxoDeCaixa == alteracao.DataVencimentOriginal || this.DataFluxoDeCaixa < alteracao.DataVencimentoProposta)
                                    ? alteracao.DataVencimentoProposta : this.DataFluxoDeCaixa;
        }

        public void AlteraDataDoFluxoDeCaixa(DateTime dataDoFluxoDeCaixa)
        {
            // The same nullable rule as AlteraDataDeVencimento applies, so no emission date means
            // no lower bound.
            if (dataDoFluxoDeCaixa < DataEmissao) throw new Exception("Data do fluxo de caixa inferior à data de emissão!");

            DataFluxoDeCaixa = dataDoFluxoDeCaixa;
        }

        public void AjustaProvisaoDeJuros(decimal valorDoAjuste)
        {
            // Adjustments that would leave the provision negative are rejected, and Valor moves by
            // the same amount. Example: provision 30 with -20 becomes 10 and lowers Valor by 20,
            // while -40 throws.
            if (this.ValorDosJurosProvisionados + valorDoAjuste < 0) throw new Exception("Provisão de juros negativa!");
            this.ValorDosJurosProvisionados += valorDoAjuste;
            this.Valor += valorDoAjuste;
        }

        public LancamentoContabilBO ContabilizaProvisaoDeJuros(int idContaDebito)
        {
            // The existing ProvisaoDeJuros entry for this title is reused when there is one, so
            // repeated calls rewrite it instead of adding another. Its lines are cleared and
            // rebuilt below.
            var provisao = (this.Repositorio.LancamentosContabeis.Consulta("ProvisaoDeJuros", this.Id) ?? new LancamentoContabilBO());

            provisao.Debitos.Clear();
            provisao.Creditos.Clear();

            provisao.Origem = "ProvisaoDeJuros";
            provisao.IdOrigem = this.Id;
            // DataEmissao.Value throws when the title has no emission date.
            provisao.DataReferencia = this.DataEmissao.Value;
            provisao.Historico = $"PROVISÃO DE JUROS A PAGAR A {this.Fornecedor.Nome} VENCIMENTO {this.DataVencimento:dd/MM/yyyy}";
            provisao.IdAnoAgricola = this.IdAnoAgricola;
            provisao.IdEmpresa = this.IdEmpresa;
            provisao.IsPrevisao = this.Tipo == "Previsao";
            provisao.NumeroDocumento = this.NumeroDocumento;
            provisao.Valor = this.ValorDosJurosProvisionados;

            // A single debit line to the given account carries the whole provisioned interest.
            var debito = new LancamentoContabilBO.Partida();
            debito.IdContaContabil = idContaDebito;
            debito.ValorDebito = this.ValorDosJurosProvisionados;
            provisao.AdicionaPartida(debito);

            // Credits are split in proportion to the accounting provisions. Example: interest 100
            // over three equal provisions gives 33.33 each, 99.99 in all, and AjustaCreditos is
            // then given the full 100.
            var creditos = this.ProvisoesContabeis.Sum(p => p.Valor);
            foreach (var credito in this.ProvisoesContabeis)
            {
                var rateio = credito.Valor / creditos;
                // Each credit line keeps the provision's account, cost center and business unit,
                // and is tagged with this title's supplier.
                var c = new LancamentoContabilBO.Partida
                {
                    ValorCredito = decimal.Round(this.ValorDosJurosProvisionados * rateio, 2),
                    IdContaContabil = credito.IdContaContabil,
                    IdCentroDeCustos = credito.IdCentroDeCusto,
                    IdUnidadeDeNegocios = credito.IdUnidadeDeNegocio,
                    IdClienteFornecedor = IdFornecedor
                };
                provisao.AdicionaPartida(c);
            }

            provisao.AjustaCreditos(this.ValorDosJurosProvisionados);

            return provisao;
        }

        /// <summary>
        /// This builds the same entry as the other overload, but spreads the debit over the
        /// classification items instead of posting it to one account.
        /// </summary>
        public LancamentoContabilBO ContabilizaProvisaoDeJuros(ClassificacaoContabilDTO classificacaoDoDebito)
        {
            var provisao = (this.Repositorio.LancamentosContabeis.Consulta("ProvisaoDeJuros", this.Id) ?? new LancamentoContabilBO());
            // Existing debit lines are copied before clearing so they can be reused by position.
            // Item i updates old debit i, extra items get new lines, and old debits beyond the
            // item count are not added back.
            var debitos = provisao.Debitos.ToList();

            provisao.Debitos.Clear();
            provisao.Creditos.Clear();

            provisao.Origem = "ProvisaoDeJuros";
            provisao.IdOrigem = this.Id;
            provisao.DataReferencia = this.DataEmissao.Value;
            provisao.Historico = $"PROVISÃO DE JUROS A PAGAR A {this.Fornecedor.Nome} VENCIMENTO {this.DataVencimento:dd/MM/yyyy}";
            provisao.IdAnoAgricola = this.IdAnoAgricola;
            provisao.IdEmpresa = this.IdEmpresa;
            provisao.IsPrevisao = this.Tipo == "Previsao";
            provisao.NumeroDocumento = this.NumeroDocumento;
            provisao.Valor = this.ValorDosJurosProvisionados;

            for (int i = 0; i < classificacaoDoDebito.Itens.Count; i++)
            {
                var itemDaClassificacao = classificacaoDoDebito.Itens[i];
                // Each item's share is its value over ValorTotal; for example, items of 70 and 30
                // out of 100 with interest 50 give debits of 35 and 15.
                var rateio = itemDaClassificacao.Valor / classificacaoDoDebito.ValorTotal;
                var debito = debitos.Count > i ? debitos[i] : new LancamentoContabilBO.Partida();

                // IdContaContabil.Value throws when an item has no account.
                debito.IdContaContabil = itemDaClassificacao.IdContaContabil.Value;
                debito.IdCentroDeCustos = itemDaClassificacao.IdCentroDeCustos;
                debito.IdUnidadeDeNegocios = itemDaClassificacao.IdUnidadeDeNegocio;
                debito.IdClienteFornecedor = itemDaClassificacao.IdClienteFornecedor;
                debito.IdImovelRural = itemDaClassificacao.IdImovelRural;
                debito.ValorDebito = decimal.Round(this.ValorDosJurosProvisionados * rateio, 2);

                provisao.AdicionaPartida(debito);
            }
            // AjustaDebitos receives the full interest after the rounded shares are added, and the
            // credits are then built exactly as in the first overload.
            provisao.AjustaDebitos(this.ValorDosJurosProvisionados);

            var creditos = this.ProvisoesContabeis.Sum(p => p.Valor);
            foreach (var credito in this.ProvisoesContabeis)
            {
                var rateio = credito.Valor / creditos;
                var c = new LancamentoContabilBO.Partida
                {
                    ValorCredito = decimal.Round(this.ValorDosJurosProvisionados * rateio, 2),
                    IdContaContabil = credito.IdContaContabil,
                    IdCentroDeCustos = credito.IdCentroDeCusto,
                    IdUnidadeDeNegocios = credito.IdUnidadeDeNegocio,
                    IdClienteFornecedor = IdFornecedor
                };
                provisao.AdicionaPartida(c);
            }

            provisao.AjustaCreditos(this.ValorDosJurosProvisionados);

            return provisao;
        }

        /// <summary>
        /// This builds a new entry for the exchange variation not carried by payments, or returns
        /// null when nothing remains. Example: a variation of 120, of which payments carry 20,
        /// leaves 100, debited to expenses to realize and credited to the provision account. A
        /// remainder of -50 is instead credited 50 to revenues to realize and debited 50 to the
        /// provision account.
        /// </summary>
        public LancamentoContabilBO ContabilizaVariacaoCambialARealizar()
        {
            var variacao = ValorDaVariacaoCambial - Pagamentos.Sum(p => p.ValorDaVariacaoCambial);
            if (variacao == 0) return null;

            var conta = variacao > 0
                        ? repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL")
                        : repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL");

            if (conta == null) throw new Exception("Conta contábil de variação cambial a realizar não encontrada!");

            // The provision equal to the principal gives the counterpart account, otherwise the
            // largest provision does. Max throws when there are no provisions.
            var credito = ProvisoesContabeis.FirstOrDefault(p => p.Valor == this.ValorPrincipal);

            if (credito == null)
            {
                var maiorCredito = ProvisoesContabeis.Max(p => p.Valor);
                credito = ProvisoesContabeis.First(p => p.Valor == maiorCredito);
            }

            if (credito == null) throw new Exception("Crédito do valor principal não encontrado!");

            // The entry is dated today, whereas the interest entries use the emission date.
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = DateTime.Today,
                Historico = $"VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A PAGAR A {Fornecedor.Nome} {NumeroDocumento}",
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                IdOrigem = Id,
                NumeroDocumento = NumeroDocumento,
                Origem = "Variação cambial de conta a pagar",
                Valor = variacao > 0 ? variacao : -variacao
            };

            // Exactly one of ValorCredito and ValorDebito is set on each line, chosen by the sign,
            // and the two lines mirror each other.
            var baixaDVC = new LancamentoContabilBO.Partida
            {
                IdContaContabil = conta.Id,
                ValorCredito = variacao < 0 ? -variacao : default(decimal?),
                ValorDebito = variacao > 0 ? variacao : default(decimal?)
            };
            lancamento.AdicionaPartida(baixaDVC);

            var baixaCredito = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = IdFornecedor,
                IdContaContabil = credito.IdContaContabil,
                ValorCredito = variacao > 0 ? variacao : default(decimal?),
                ValorDebito = variacao < 0 ? -variacao : default(decimal?)
            };
            lancamento.AdicionaPartida(baixaCredito);

            return lancamento;
        }

        /// <summary>
        /// When the cancelled payment covered the whole principal, every adjustment is reset and
        /// Valor becomes the principal alone. Neither the restored provision nor
        /// ValorDaVariacaoCambial is added in that branch.
        /// </summary>
        public void CancelaPagamento(PagamentoDeTituloBO pagamento)
        {
            if (this.ValorPrincipal == pagamento.ValorPrincipal)
            {
                this.ValorDosDescontos = 0;
                this.ValorDaMulta = 0;
                this.ValorDosJurosPagos = 0;
                this.ValorDeOutrosAcrescimos = 0;
                this.ValorDosJurosProvisionados += pagamento.ValorBaixaProvisaoJuros;
                this.Valor = this.ValorPrincipal;
                return;
            }
            // Otherwise the payment's parts are subtracted and Valor is rebuilt. Example: discount
            // 10 and fine 5, against a payment that carried 4 and 5, leave discount 6 and fine 0.
            this.ValorDosDescontos -= pagamento.ValorDosDescontos;
            this.ValorDaMulta -= pagamento.ValorDaMulta;
            this.ValorDosJurosPagos -= pagamento.ValorDosJuros;
            this.ValorDeOutrosAcrescimos -= pagamento.ValorDeOutrosAcrescimos;
            this.ValorDosJurosProvisionados += pagamento.ValorBaixaProvisaoJuros;

            this.Valor = this.ValorPrincipal - this.ValorDosDescontos + this.ValorDaMulta +
                        this.ValorDosJurosPagos + this.ValorDosJurosProvisionados + this.ValorDeOutrosAcrescimos + this.ValorDaVariacaoCambial;
        }

        /// <summary>
        /// This moves every amount of each listed title into this one and zeroes the source, so the
        /// combined total is preserved. Example: Valor 100 with sources of 40 and 60 ends at 200,
        /// and both sources end at 0. Dates, payments and provisions stay on each source.
        /// </summary>
        public void Consolida(IEnumerable<ContaAPagarBO> contasAPagar)
        {
            foreach (var c in contasAPagar)
            {
                this.Valor += c.Valor;
                this.ValorDaMulta += c.ValorDaMulta;
                this.ValorDaVariacaoCambial += c.ValorDaVariacaoCambial;
                this.ValorDeOutrosAcrescimos += c.ValorDeOutrosAcrescimos;
                this.ValorDosDescontos += c.ValorDosDescontos;
                this.ValorDosJurosPagos += c.ValorDosJurosPagos;
                this.ValorDosJurosProvisionados += c.ValorDosJurosProvisionados;
                this.ValorPrincipal += c.ValorPrincipal;

                c.Valor = 0;
                c.ValorDaMulta = 0;
                c.ValorDaVariacaoCambial = 0;
                c.ValorDeOutrosAcrescimos = 0;
                c.ValorDosDescontos = 0;
                c.ValorDosJurosPagos = 0;
                c.ValorDosJurosProvisionados = 0;
                c.ValorPrincipal = 0;
            }
        }

        /// <summary>
        /// This rebuilds the foreign-currency document from a DTO but takes the principal and
        /// interest from the arguments, then recalculates it. Subscribing its OrigemChanged to this
        /// title's PropertyChanged lets it receive later notifications, such as those raised by the
        /// Id setters.
        /// </summary>
        public void CriaDocumentoEmMoedaEstrangeira(DocumentoEmMoedaEstrangeiraDTO documentoDTO, decimal valorPrincipal,
            decimal valorDosJurosProvisionados)
        {
            documentoEmMoedaEstrangeira = new DocumentoEmMoedaEstrangeiraBO
            {
                TipoDeDocumento = "Conta a Pagar",
                ValorPrincipal = valorPrincipal,
                ValorDosJuros = valorDosJurosProvisionados,
                DataDoCambioFinal = documentoDTO.DataDoCambioFinal,
                DataDoCambioInicial = documentoDTO.DataDoCambioInicial,
                IdDocumento = documentoDTO.IdDocumento,
                IdMoeda = documentoDTO.IdMoeda,
                IdSituacaoDoCambio = documentoDTO.SituacaoDoCambio.Id,
                TaxaDeCambioFinal = documentoDTO.TaxaDeCambioFinal,
                TaxaDeCambioInicial = documentoDTO.TaxaDeCambioInicial,
                TimeStamp = documentoDTO.TimeStamp,
                ValorDaVariacaoCambialDoPrincipal = documentoDTO.ValorDaVariacaoCambialDoPrincipal,
                ValorDaVariacaoCambialDosJuros = documentoDTO.ValorDaVariacaoCambialDosJuros,
                ValorDaVariacaoCambialTotal = documentoDTO.ValorDaVariacaoCambialTotal,
                ValorDosJurosAoCambioFinal = documentoDTO.ValorDosJurosAoCambioFinal,
                ValorDosJurosAoCambioInicial = documentoDTO.ValorDosJurosAoCambioInicial,
                ValorPrincipalAoCambioFinal = documentoDTO.ValorPrincipalAoCambioFinal,
                ValorPrincipalAoCambioInicial = documentoDTO.ValorPrincipalAoCambioInicial,
                ValorTotal = documentoDTO.ValorTotal,
                ValorTotalAoCambioFinal = documentoDTO.ValorTotalAoCambioFinal,
                ValorTotalAoCambioInicial = documentoDTO.ValorTotalAoCambioInicial
            };

            documentoEmMoedaEstrangeira.Calcula();
            this.PropertyChanged += documentoEmMoedaEstrangeira.OrigemChanged;
        }

        /// <summary>
        /// This revalues the open foreign amounts at a new rate, updates the title's variation and
        /// Valor, and returns the entry for the part not yet realized. DocumentoEmMoedaEstrangeira
        /// must exist, since it is used at once.
        /// </summary>
        public LancamentoContabilBO AtualizaVariacaoCambialARealizar(DateTime dataDeReferencia, decimal taxaDeCambio, LancamentoContabilBO provisaoVcOriginal)
        {
            DocumentoEmMoedaEstrangeira.TaxaDeCambioFinal = taxaDeCambio;
            DocumentoEmMoedaEstrangeira.DataDoCambioFinal = dataDeReferencia;

            DocumentoEmMoedaEstrangeira.Calcula();

            // Example: an initial rate of 5.00, a final rate of 5.20 and foreign principal 1000
            // with 400 paid give 600 × 0.20 = 120. Unpaid foreign interest of 50 adds 10, so 130
            // is left to realize.
            var diferencaDeCambio = DocumentoEmMoedaEstrangeira.TaxaDeCambioFinal - DocumentoEmMoedaEstrangeira.TaxaDeCambioInicial;
            var principalEstrangeiroNaoBaixado = DocumentoEmMoedaEstrangeira.ValorPrincipal - ValorPrincipalEmMoedaEstrangeiraPago;

            // Any paid foreign interest above zero counts the whole interest as settled, so
            // interest is revalued only while none has been paid.
            var jurosEstrangeiroNaoBaixado = ValorDosJurosEmMoedaEstrangeiraPago > 0
                                            ? 0
                                            : DocumentoEmMoedaEstrangeira.ValorDosJuros;
            this.ValorDaVariacaoCambialDoPrincipalARealizar = decimal.Round(principalEstrangeiroNaoBaixado * diferencaDeCambio, 2);
            this.ValorDaVariacaoCambialDosJurosARealizar = decimal.Round(jurosEstrangeiroNaoBaixado * diferencaDeCambio, 2);

            // The realized part plus the new amount to realize replaces ValorDaVariacaoCambial,
            // and Valor is rebuilt from all its parts.
            this.ValorDaVariacaoCambial = this.ValorDaVariacaoCambialPaga + this.ValorDaVariacaoCambialARealizar;
            this.Valor = this.ValorPrincipal + this.ValorDaMulta +
                         this.ValorDosJurosPagos + this.ValorDosJurosProvisionados +
                         this.ValorDeOutrosAcrescimos - this.ValorDosDescontos + this.ValorDaVariacaoCambial;

            // Both parameterized accounts are looked up, and must exist, before the Previsao
            // check, so an account that cannot be found throws even for a forecast.
            var contaDespesasARealizar = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL");
            if (contaDespesasARealizar == null) throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");
            contaDespesasARealizar.Repositorio = contaDespesasARealizar.Repositorio ?? repositorio;

            var contaReceitasARealizar = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL");
            if (contaReceitasARealizar == null) throw new Exception("Conta contábil de receitas de variação cambial a realizar não encontrada!");
            contaReceitasARealizar.Repositorio = contaReceitasARealizar.Repositorio ?? repositorio;

            // A forecast still has its amounts updated above but gets no accounting entry.
            if (Tipo == "Previsao") return null;

            // Without an earlier entry a new one is generated, and with one its lines are
            // rewritten in place.
            return provisaoVcOriginal == null
                ? GeraProvisaoDeVariacaoCambial()
                : AjustaProvisaoDeVariacaoCambial();

            // This builds a new two-line entry. totalVB includes the interest part only when
            // CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR is on, so in the example above it is 130
            // with that parameter and 120 without it.
            LancamentoContabilBO GeraProvisaoDeVariacaoCambial()
            {
                // The largest provision's accounting entry is the source, and 0 is used when there
                // are no provisions.
                var lcOrigem = ProvisoesContabeis.Any()
                    ? ProvisoesContabeis.OrderByDescending(p => p.Valor).First().IdLancamento
                    : 0;
                var provisaoDeVariacaoCambial = repositorio.LancamentosContabeis.Consulta(lcOrigem);
                provisaoDeVariacaoCambial.Repositorio = provisaoDeVariacaoCambial.Repositorio ?? repositorio;

                // The first credit line tied to a supplier supplies the account for the
                // counterpart line.
                var provisaoCpf = provisaoDeVariacaoCambial.Creditos.FirstOrDefault(p => p.IdClienteFornecedor > 0);

                var totalVB = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR")
                    ? ValorDaVariacaoCambialARealizar
                    : ValorDaVariacaoCambialDoPrincipalARealizar;

                var lancamento = new LancamentoContabilBO
                {
                    DataReferencia = DateTime.Today,
                    Historico = "VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A PAGAR A " + this.Fornecedor.Nome + " " + NumeroDocumento,
                    IdAnoAgricola = IdAnoAgricola,
                    IdEmpresa = IdEmpresa,
                    IdOrigem = Id,
                    NumeroDocumento = NumeroDocumento,
                    Origem = "Variação cambial de conta a pagar",
                    Repositorio = repositorio,
                    Valor = Math.Abs(totalVB)
                };

                // The direction follows the sign of totalVB, and the amount is its absolute value.
                var baixaDVC = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = totalVB > 0 ? contaDespesasARealizar.Id : contaReceitasARealizar.Id,
                    ValorCredito = totalVB < 0 ? Math.Abs(totalVB) : default(decimal?),
                    ValorDebito = totalVB > 0 ? Math.Abs(totalVB) : default(decimal?)
                };
                lancamento.AdicionaPartida(baixaDVC);

                var baixaCredito = new LancamentoContabilBO.Partida
                {
                    IdClienteFornecedor = IdFornecedor,
                    ValorCredito = totalVB > 0 ? Math.Abs(totalVB) : default(decimal?),
                    ValorDebito = totalVB < 0 ? Math.Abs(totalVB) : default(decimal?)
                };

                // The supplier line's account falls back in order: the source entry's supplier
                // credit, the contract's credit account, the supplier's own account, the
                // CONTA_CONTABIL_FORNECEDORES parameter, and 0 when none is set.
                if (provisaoCpf != null) baixaCredito.IdContaContabil = provisaoCpf.IdContaContabil;
                else if (ContratoDeFinanciamento?.IdContaCredito != null)
                    baixaCredito.IdContaContabil = ContratoDeFinanciamento.IdContaCredito.Value;
                else if (Fornecedor?.IdContaFornecedor != null)
                    baixaCredito.IdContaContabil = Fornecedor.IdContaFornecedor.Value;
                else
                    baixaCredito.IdContaContabil = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_FORNECEDORES")?.Id ?? 0;

                lancamento.AdicionaPartida(baixaCredito);
                return lancamento;
            }

            // This rewrites the given entry in place instead of creating one. The entry must
            // already hold a line for this supplier and a line without a supplier, or it throws.
            LancamentoContabilBO AjustaProvisaoDeVariacaoCambial()
            {
                var totalVB = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR")
                    ? ValorDaVariacaoCambialARealizar
                    : ValorDaVariacaoCambialDoPrincipalARealizar;

                provisaoVcOriginal.DataReferencia = DateTime.Today;
                provisaoVcOriginal.Valor = Math.Abs(totalVB);

                var baixaCredito = provisaoVcOriginal.Partidas.FirstOrDefault(p => p.IdClienteFornecedor == IdFornecedor);
                if (baixaCredito == null) throw new Exception($"Partida do fornecedor da conta a pagar {Id} não encontrada!");

                // The direction follows the sign of ValorDaVariacaoCambialARealizar, which
                // includes the interest part, while the amount is the absolute value of totalVB.
                if (ValorDaVariacaoCambialARealizar > 0)
                {
                    baixaCredito.ValorCredito = Math.Abs(totalVB);
                    baixaCredito.ValorDebito = default(decimal?);
                }
                else
                {
                    baixaCredito.ValorCredito = default(decimal?);
                    baixaCredito.ValorDebito = Math.Abs(totalVB);
                }

                // The line without a supplier is the variation line. Its account switches between
                // expenses and revenues to realize with the sign, and its amount mirrors the
                // supplier line.
                var dVC = provisaoVcOriginal.Partidas.FirstOrDefault(p => p.IdClienteFornecedor == null || p.IdClienteFornecedor == 0);
                if (dVC == null) throw new Exception($"Partida da variação cambial da conta a pagar {Id} não encontrada!");

                if (ValorDaVariacaoCambialARealizar > 0)
                {
                    dVC.IdContaContabil = contaDespesasARealizar.Id;
                    dVC.ValorCredito = default;
                    dVC.ValorDebito = Math.Abs(totalVB);
                }
                else
                {
                    dVC.IdContaContabil = contaReceitasARealizar.Id;
                    dVC.ValorCredito = Math.Abs(totalVB);
                    dVC.ValorDebito = default;
                }

                // The returned object is provisaoVcOriginal itself, now dated today and carrying
                // the new amounts.
                return provisaoVcOriginal;
            }
        }
        #endregion
    }
}
