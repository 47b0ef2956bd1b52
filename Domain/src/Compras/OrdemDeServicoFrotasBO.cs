/*
 * Models a fleet-maintenance service order and its supplier quotes, and turns them into purchasing
 * and financial records. Property setters raise change notifications, and quotes added through
 * AdicionaOrcamento subscribe to them so that their IdOrdem and Repositorio follow the order. The
 * client, public body, purchase order, integration origin and system parameters are looked up
 * lazily through Repositorio, which must be set before any of them is read. The main flows check
 * uploaded attachments, read a parts NF-e into a checked purchase invoice through a nested
 * builder, build a purchase order from one quote, and build receivables and an integration event
 * when the order is billed. None of these flows saves what it builds; each returns the objects to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra;
using Infra.Service;
using Infra.NFe;
using Infra.TypeExtension;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Frotas;
using Domain.Vendas;
using Newtonsoft.Json;

namespace Domain.Compras
{
    /// <summary>
    /// Inherits NotifyPropertyChanged, PropertyChanged, Id and Repositorio, which are used
    /// throughout. Every setter in this class returns early when the value is unchanged, so
    /// subscribers only see real changes.
    /// </summary>
    public class OrdemDeServicoFrotasBO : BasicBO
    {
        /// <summary>
        /// One supplier quote inside the order, with its parts, services and total values and the
        /// supplier's CNPJ. AnexaDocumento, LancaNotaFiscalDePecas and both rebate builders read
        /// the first quote in Orcamentos as the main one.
        /// </summary>
        public class Orcamento : BasicBO
        {
            #region Propriedades
            /// <summary>
            /// Null when the quote has no supplier. Fornecedor then returns null, and
            /// CriaFaturavelDoRebate throws "Fornecedor não cadastrado!".
            /// </summary>
            private int? idFornecedor;
            /// <summary>
            /// Written by the Fornecedor getter and set to null by the IdFornecedor setter, but the
            /// getter never returns it without querying again.
            /// </summary>
            private ClienteFornecedorBO fornecedor;
            private int idCliente;
            private int idOrdem;
            private int numeroDaOS;
            private int? medicao;
            private int numeroDoOrcamento;
            private string cnpjDoFornecedor;
            private decimal valorDasPecas;
            private decimal valorDosServicos;
            /// <summary>
            /// Stored as given; nothing in this class derives it from the parts and services values
            /// or checks it against them.
            /// </summary>
            private decimal valorTotal;
            /// <summary>
            /// The order's SequenciaDeOrcamento returns the highest of these values across all
            /// quotes.
            /// </summary>
            private int sequencia;
            private string urlNotaFiscalPecas;
            private string urlNotaFiscalServicos;

            /// <summary>
            /// Set on its own, apart from the order's IdCliente; nothing here keeps the two values
            /// equal.
            /// </summary>
            public int IdCliente
            {
                get => idCliente;
                set
                {
                    if (idCliente == value) return;
                    idCliente = value;
                    NotifyPropertyChanged("IdCliente");
                }
            }
            public int IdOrdem
            {
                get => idOrdem;
                set
                {
                    if (idOrdem == value) return;
                    idOrdem = value;
                    NotifyPropertyChanged("IdOrdem");
                }
            }
            public int NumeroDaOS
            {
                get => numeroDaOS;
                set
                {
                    if (numeroDaOS == value) return;
                    numeroDaOS = value;
                    NotifyPropertyChanged("NumeroDaOS");
                }
            }
            public int? Medicao
            {
                get => medicao;
                set
                {
                    if (medicao == value) return;
                    medicao = value;
                    NotifyPropertyChanged("Medicao");
                }
            }
            public int NumeroDoOrcamento
            {
                get => numeroDoOrcamento;
                set
                {
                    if (numeroDoOrcamento == value) return;
                    numeroDoOrcamento = value;
                    NotifyPropertyChanged("NumeroDoOrcamento");
                }
            }
            public int? IdFornecedor
            {
                get => idFornecedor;
                set
                {
                    if (idFornecedor == value) return;
                    idFornecedor = value;
                    // The change notification for Fornecedor is raised before the cached supplier
                    // is cleared.
                    NotifyPropertyChanged("Fornecedor");
                    NotifyPropertyChanged("IdFornecedor");
                    fornecedor = null;
                }
            }
            public string CnpjDoFornecedor
            {
                get => cnpjDoFornecedor;
                set
                {
                    if (cnpjDoFornecedor == value) return;
                    cnpjDoFornecedor = value;
                    NotifyPropertyChanged("CnpjDoFornecedor");
                }
            }
            public decimal ValorDasPecas
            {
                get => valorDasPecas;
                set
                {
                    if (valorDasPecas == value) return;
                    valorDasPecas = value;
                    NotifyPropertyChanged("ValorDasPecas");
                }
            }
            public decimal ValorDosServicos
            {
                get => valorDosServicos;
                set
                {
                    if (valorDosServicos == value) return;
                    valorDosServicos = value;
                    NotifyPropertyChanged("ValorDosServicos");
                }
            }
            public decimal ValorTotal
            {
                get => valorTotal;
                set
                {
                    if (valorTotal == value) return;
                    valorTotal = value;
                    NotifyPropertyChanged("ValorTotal");
                }
            }
            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value) return;
                    sequencia = value;
                    NotifyPropertyChanged("Sequencia");
                }
            }
            public string UrlNotaFiscalPecas
            {
                get => urlNotaFiscalPecas;
                set
                {
                    if (urlNotaFiscalPecas == value) return;
                    urlNotaFiscalPecas = value;
                    NotifyPropertyChanged("UrlNotaFiscalPecas");
                }
            }
            public string UrlNotaFiscalServicos
            {
                get => urlNotaFiscalServicos;
                set
                {
                    if (urlNotaFiscalServicos == value) return;
                    urlNotaFiscalServicos = value;
                    NotifyPropertyChanged("UrlNotaFiscalServicos");
                }
            }
            /// <summary>
            /// Unlike the other lookups, this is queried again on every read; the cached field is
            /// not reused.
            /// </summary>
            public ClienteFornecedorBO Fornecedor
            {
                // Every read runs a repository query, so code that reads Fornecedor several times,
                // such as CriaOrdemDeCompra, queries once per read.
                get
                {
                    // A quote with no supplier yields null rather than an exception, so any caller
                    // that then reads a member of the result needs a supplier to be set.
                    if (idFornecedor == null) return null;

                    // The cast cannot fail, because the null check above has already returned.
                    fornecedor = Repositorio.ClientesFornecedores.Consulta((int)idFornecedor);

                    if (fornecedor == null) throw new Exception("Fornecedor não encontrado!");

                    // A supplier that already has its own Repositorio keeps it. Otherwise it takes
                    // this quote's, so its own lookups can run.
                    fornecedor.Repositorio = fornecedor.Repositorio ?? Repositorio;

                    return fornecedor;
                }
            }
            #endregion

            /// <summary>
            /// Keeps the quote's IdOrdem and Repositorio in step with the parent order. It is
            /// subscribed in AdicionaOrcamento.
            /// </summary>
            public void OrdemDeServicoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Only the "Id" and "Repositorio" cases read ordem. Any other property name is
                // ignored, so a sender of another type causes no error for those names.
                var ordem = sender as OrdemDeServicoFrotasBO;
                
                switch (e.PropertyName)
                {
                    // Copies the order's Id every time it changes, so a quote added before the
                    // order has its Id still ends up pointing at that order.
                    case "Id":
                        IdOrdem = ordem.Id;
                        break;

                    // Orders created before the quote is added are not copied here;
                    // AdicionaOrcamento sets Repositorio directly.
                    case "Repositorio":
                        Repositorio = ordem.Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// Holds what AtribuiSituacaoFaturada builds. FaturavelDoRebate is null unless the first
        /// quote's supplier posts its rebates by billing.
        /// </summary>
        public class ResultadoDeAtribuicaoDeSituacaoFaturada
        {
            public EventoDeIntegracaoFrotasBO Evento { get; set; }
            public FaturavelBO FaturavelPrincipal { get; set; }
            public FaturavelBO FaturavelDoRebate { get; set; }
        }

        /// <summary>
        /// Holds the event and the authorization file built by AtribuiSituacaoFaturadaSemCustos.
        /// </summary>
        public class ResultadoDeAtribuicaoDeSituacaoFaturadaSemCustos
        {
            public EventoDeIntegracaoFrotasBO Evento { get; set; }
            public ArquivoBO ArquivoDeAutorizacao { get; set; }
        }

        /// <summary>
        /// Cache for IdUsuarioAnonimo. Zero means it has not been loaded yet.
        /// </summary>
        private int idUsuarioAnonimo;
        /// <summary>
        /// Cache for IdPastaAnexos. It follows the same zero-means-unloaded rule.
        /// </summary>
        private int idPastaAnexos;
        /// <summary>
        /// These four caches are filled on the first read of the matching property and are kept for
        /// the object's lifetime. No setter in this class clears any of them.
        /// </summary>
        private ClienteFornecedorBO cliente;
        private ClienteFornecedorBO orgaoDoEmpenho;
        private OrdemDeCompraBO ordemDeCompra;
        private OrigemDeIntegracaoBO origemDaIntegracao;
        private int idCliente;
        private string cnpjDoCliente;
        private string cnpjDoOrgaoDoEmpenho;
        private string numeroDaNotaDeEmpenho;
        private string numeroDaDotacao;
        private int numeroDaOS;
        private int? medicao;
        private int? numeroDoOrcamento;
        /// <summary>
        /// Serves as the purchase order's elaboration date, and so as the base of its instalment
        /// due dates. It is also the creation date of the main receivable and of the receivable
        /// from CriaFaturavelDeRebate.
        /// </summary>
        private DateTime dataDeFaturamento;
        private decimal valorTotal;
        private decimal valorDasPecas;
        private decimal valorDosServicos;
        private string situacaoOS;
        private string nomeOrgao;
        private string nomeDepartamento;
        private string nomeUnidade;
        private string nomeCentroDeCusto;
        private string placaOuIdentificacao;
        private int sequencia;
        /// <summary>
        /// CriaOrdemDeCompra copies these two values into ValorNaoReembolsavel of the matching
        /// item. They play no part in the item's purchase value.
        /// </summary>
        private decimal valorDescontoContratualPecas;
        private decimal valorDescontoContratualServicos;
        /// <summary>
        /// Percentages are held as whole numbers, for example 3 for 3%. Every use divides them by
        /// 100.
        /// </summary>
        private decimal percentagemDeRebatePecas;
        private decimal percentagemDeRebateServicos;
        private string formaDePagamento;

        /// <summary>
        /// The owning company of receivables and invoices comes from OrdemDeCompra, not from this
        /// client id.
        /// </summary>
        public int IdCliente
        {
            get => idCliente;
            set
            {
                if (idCliente == value) return;
                idCliente = value;
                // Dependent lookups are notified, but their cached values (cliente,
                // origemDaIntegracao) are not cleared, so after a change they may still return the
                // previous client's data.
                NotifyPropertyChanged("Cliente");
                NotifyPropertyChanged("OrigemDaIntegracao");
                NotifyPropertyChanged("IdTipoDeEntrada");
                NotifyPropertyChanged("IdCliente");
            }
        }
        public string CnpjDoCliente
        {
            get => cnpjDoCliente;
            set
            {
                // The ordinal comparison treats a change of letter case alone as a change, so it
                // still raises the notification.
                if (string.Equals(cnpjDoCliente, value, StringComparison.Ordinal)) return;
                cnpjDoCliente = value;
                NotifyPropertyChanged("CnpjDoCliente");
            }
        }
        /// <summary>
        /// Used as the key for the OrgaoDoEmpenho lookup. LancaNotaFiscalDePecas also checks it as
        /// the required invoice addressee for reimbursable expenses.
        /// </summary>
        public string CnpjDoOrgaoDoEmpenho
        {
            get => cnpjDoOrgaoDoEmpenho;
            set
            {
                if (string.Equals(cnpjDoOrgaoDoEmpenho, value, StringComparison.Ordinal)) return;
                cnpjDoOrgaoDoEmpenho = value;
                // OrgaoDoEmpenho is notified, but the cached orgaoDoEmpenho is kept, so a read
                // after this change still returns the body found by the earlier CNPJ.
                NotifyPropertyChanged("OrgaoDoEmpenho");
                NotifyPropertyChanged("CnpjDoOrgaoDoEmpenho");
            }
        }
        public string NumeroDaNotaDeEmpenho
        {
            get => numeroDaNotaDeEmpenho;
            set
            {
                if (string.Equals(numeroDaNotaDeEmpenho, value, StringComparison.Ordinal)) return;
                numeroDaNotaDeEmpenho = value;
                NotifyPropertyChanged("NumeroDaNotaDeEmpenho");
            }
        }
        public string NumeroDaDotacao
        {
            get => numeroDaDotacao;
            set
            {
                if (string.Equals(numeroDaDotacao, value, StringComparison.Ordinal)) return;
                numeroDaDotacao = value;
                NotifyPropertyChanged("NumeroDaDotacao");
            }
        }
        /// <summary>
        /// The OS number goes into receivable descriptions, file names and the purchase order's
        /// NumeroDoPedido. Its plain decimal text must also appear in the parts invoice's
        /// additional information.
        /// </summary>
        public int NumeroDaOS
        {
            get => numeroDaOS;
            set
            {
                if (numeroDaOS == value) return;
                numeroDaOS = value;
                NotifyPropertyChanged("NumeroDaOS");
            }
        }
        public int? Medicao
        {
            get => medicao;
            set
            {
                if (medicao == value) return;
                medicao = value;
                NotifyPropertyChanged("Medicao");
            }
        }
        public int? NumeroDoOrcamento
        {
            get => numeroDoOrcamento;
            set
            {
                if (numeroDoOrcamento == value) return;
                numeroDoOrcamento = value;
                NotifyPropertyChanged("NumeroDoOrcamento");
            }
        }
        public DateTime DataDeFaturamento
        {
            get => dataDeFaturamento;
            set
            {
                if (dataDeFaturamento == value) return;
                dataDeFaturamento = value;
                NotifyPropertyChanged("DataDeFaturamento");
            }
        }
        public decimal ValorTotal
        {
            get => valorTotal;
            set
            {
                if (valorTotal == value) return;
                valorTotal = value;
                NotifyPropertyChanged("ValorTotal");
            }
        }
        public decimal ValorDasPecas
        {
            get => valorDasPecas;
            set
            {
                if (valorDasPecas == value) return;
                valorDasPecas = value;
                NotifyPropertyChanged("ValorDasPecas");
            }
        }
        public decimal ValorDosServicos
        {
            get => valorDosServicos;
            set
            {
                if (valorDosServicos == value) return;
                valorDosServicos = value;
                NotifyPropertyChanged("ValorDosServicos");
            }
        }
        public string SituacaoOS
        {
            get => situacaoOS;
            set
            {
                if (situacaoOS == value) return;
                situacaoOS = value;
                NotifyPropertyChanged("SituacaoOS");
            }
        }
        public string NomeOrgao
        {
            get => nomeOrgao;
            set
            {
                if (nomeOrgao == value) return;
                nomeOrgao = value;
                NotifyPropertyChanged("NomeOrgao");
            }
        }
        public string NomeDepartamento
        {
            get => nomeDepartamento;
            set
            {
                if (nomeDepartamento == value) return;
                nomeDepartamento = value;
                NotifyPropertyChanged("NomeDepartamento");
            }
        }
        public string NomeUnidade
        {
            get => nomeUnidade;
            set
            {
                if (nomeUnidade == value) return;
                nomeUnidade = value;
                NotifyPropertyChanged("NomeUnidade");
            }
        }
        public string NomeCentroDeCusto
        {
            get => nomeCentroDeCusto;
            set
            {
                if (nomeCentroDeCusto == value) return;
                nomeCentroDeCusto = value;
                NotifyPropertyChanged("NomeCentroDeCusto");
            }
        }
        public string PlacaOuIdentificacao
        {
            get => placaOuIdentificacao;
            set
            {
                if (placaOuIdentificacao == value) return;
                placaOuIdentificacao = value;
                NotifyPropertyChanged("PlacaOuIdentificacao");
            }
        }
        public int Sequencia
        {
            get => sequencia;
            set
            {
                if (sequencia == value) return;
                sequencia = value;
                NotifyPropertyChanged("Sequencia");
            }
        }
        public decimal ValorDescontoContratualPecas
        {
            get => valorDescontoContratualPecas;
            set
            {
                if (valorDescontoContratualPecas == value) return;
                valorDescontoContratualPecas = value;
                NotifyPropertyChanged("ValorDescontoContratualPecas");
            }
        }
        public decimal ValorDescontoContratualServicos
        {
            get => valorDescontoContratualServicos;
            set
            {
                if (valorDescontoContratualServicos == value) return;
                valorDescontoContratualServicos = value;
                NotifyPropertyChanged("ValorDescontoContratualServicos");
            }
        }
        public decimal PercentagemDeRebatePecas
        {
            get => percentagemDeRebatePecas;
            set
            {
                if (percentagemDeRebatePecas == value) return;
                percentagemDeRebatePecas = value;
                NotifyPropertyChanged("PercentagemDeRebatePecas");
            }
        }
        public decimal PercentagemDeRebateServicos
        {
            get => percentagemDeRebateServicos;
            set
            {
                if (percentagemDeRebateServicos == value) return;
                percentagemDeRebateServicos = value;
                NotifyPropertyChanged("PercentagemDeRebateServicos");
            }
        }
        public string FormaDePagamento
        {
            get => formaDePagamento;
            set
            {
                if (formaDePagamento == value) return;
                formaDePagamento = value;
                NotifyPropertyChanged("FormaDePagamento");
            }
        }

        /// <summary>
        /// Returns the highest Sequencia among the quotes, or 0 when there are none. Example:
        /// quotes with 1, 3 and 2 give 3.
        /// </summary>
        public int SequenciaDeOrcamento
        {
            get
            {
                if (Orcamentos == null || !Orcamentos.Any()) return 0;

                return Orcamentos.Max(o => o.Sequencia);
            }
        }

        /// <summary>
        /// Loaded by IdCliente on first read. Only criaArquivoDeAutorizacaoDeEncerramentoSemCustos
        /// reads it here, for the client's trade name.
        /// </summary>
        public ClienteFornecedorBO Cliente
        {
            get
            {
                if (cliente != null) return cliente;

                cliente = Repositorio.ClientesFornecedores.Consulta(IdCliente);

                // An unknown id throws instead of returning null, so callers never receive a null
                // client.
                if (cliente == null) throw new Exception("Cliente não encontrado!");

                cliente.Repositorio = cliente.Repositorio ?? Repositorio;

                return cliente;
            }
        }

        /// <summary>
        /// This public body is the debtor of the main receivable and of the one from CriaFaturavel.
        /// </summary>
        public ClienteFornecedorBO OrgaoDoEmpenho
        {
            get
            {
                if (orgaoDoEmpenho != null) return orgaoDoEmpenho;

                // Looked up by CNPJ rather than by id. A null or unmatched CNPJ leads to the
                // exception below, unless the repository call fails first.
                orgaoDoEmpenho = Repositorio.ClientesFornecedores.ConsultaPeloCnpj(CnpjDoOrgaoDoEmpenho);

                if (orgaoDoEmpenho == null) throw new Exception("Órgão do empenho não encontrado!");

                orgaoDoEmpenho.Repositorio = orgaoDoEmpenho.Repositorio ?? Repositorio;

                return orgaoDoEmpenho;
            }
        }

        /// <summary>
        /// The purchase order supplies the company for invoices and receivables, and the parts item
        /// whose discount LancaNotaFiscalDePecas prorates.
        /// </summary>
        public OrdemDeCompraBO OrdemDeCompra
        {
            get
            {
                if (ordemDeCompra != null) return ordemDeCompra;

                // The purchase order is found by the origin text and this order's Id. The text
                // must match the Origem written in CriaOrdemDeCompra and AnexaDocumento.
                ordemDeCompra = Repositorio.OrdensDeCompras.Consulta("Ordem de Serviço DORNEVO", Id);

                if (ordemDeCompra == null) throw new Exception("Ordem de compra não encontrada!");

                // Repositorio is overwritten here without a check, whereas Cliente and
                // OrgaoDoEmpenho keep one they already have.
                ordemDeCompra.Repositorio = Repositorio;

                return ordemDeCompra;
            }
        }

        /// <summary>
        /// Equal to Orcamentos.First(), but with a domain message when there is no quote. "First"
        /// means the order in which quotes were added.
        /// </summary>
        public Orcamento PrimeiroOrcamento
        {
            get
            {
                if (Orcamentos == null || !Orcamentos.Any())
                    throw new Exception("Orçamento não encontrado!");

                return Orcamentos.First();
            }
        }
        
        /// <summary>
        /// The integration origin supplies the contractual discounts, the due-date rule and day
        /// count, the rebate receivable's client, and the entry type.
        /// </summary>
        public OrigemDeIntegracaoBO OrigemDaIntegracao
        {
            get
            {
                if (origemDaIntegracao != null) return origemDaIntegracao;

                // Resolved from IdCliente. It is cached like Cliente, so a later IdCliente change
                // does not reload it.
                origemDaIntegracao = Repositorio.OrigensDeIntegracao.ConsultaOrigemRelacionadaAoCliente(IdCliente);

                if (origemDaIntegracao == null) throw new Exception("Órgão do empenho não encontrado!");

                // As with OrdemDeCompra, Repositorio is always replaced with this order's.
                origemDaIntegracao.Repositorio = Repositorio;

                return origemDaIntegracao;
            }
        }

        /// <summary>
        /// Supplies the user recorded on attachments built by AnexaDocumento.
        /// </summary>
        public int IdUsuarioAnonimo
        {
            get
            {
                // The value is cached only when positive; zero means the parameter is missing and
                // throws on every read.
                if (idUsuarioAnonimo > 0) return idUsuarioAnonimo;

                // A parameter read as an integer. A missing value is taken to come back as zero,
                // which the check below rejects.
                idUsuarioAnonimo = Repositorio.ParametrosDeSistema.ValorDeParametroAsInt(
                    "ID_USUARIO_ANONIMO");

                if (idUsuarioAnonimo == 0) throw new Exception("Cadastro do usuário não encontrado!");

                return idUsuarioAnonimo;
            }
        }

        /// <summary>
        /// Supplies the folder of every file record built in this class.
        /// </summary>
        private int IdPastaAnexos
        {
            get
            {
                // Same caching rule as IdUsuarioAnonimo: only a positive value is kept, so a zero
                // is looked up again on every read.
                if (idPastaAnexos > 0) return idPastaAnexos;

                idPastaAnexos = Repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_PASTA_ANEXOS");

                if (idPastaAnexos == 0) throw new Exception("Pasta de anexos não definida!");

                return idPastaAnexos;
            }
        }

        /// <summary>
        /// Falls back to fleet-management purchase when there is no integration origin for the
        /// client or it has no entry type. Any exception, including a failed lookup, leads to this
        /// fallback.
        /// </summary>
        private int IdTipoDeEntrada
        {
            // Each read goes through OrigemDaIntegracao. A failed lookup is therefore retried on
            // every read, and LancaNotaFiscalDePecas reads this property three times.
            get
            {
                try
                {
                    return OrigemDaIntegracao.IdTipoDeEntrada.Value;
                }
                catch (Exception)
                {
                    return TipoDeEntradaVO.CompraGestaoDeFrotas.Id;
                }
            }
        }

        /// <summary>
        /// The list itself is get-only, but its contents can change. Use AdicionaOrcamento and
        /// RemoveOrcamento so that each event subscription stays paired with its list entry.
        /// </summary>
        public List<Orcamento> Orcamentos { get; } = new List<Orcamento>();

        /// <summary>
        /// Subscribes the quote to this order's changes. Removing it must go through
        /// RemoveOrcamento so the handler is detached.
        /// </summary>
        public void AdicionaOrcamento(Orcamento orcamento)
        {
            // Adding the same quote twice lists it twice and subscribes its handler twice, so
            // removing it completely then takes two RemoveOrcamento calls.
            Orcamentos.Add(orcamento);
            // Set directly because the handler subscribed next only hears later changes of
            // Repositorio, not the current value.
            orcamento.Repositorio = Repositorio;
            
            PropertyChanged += orcamento.OrdemDeServicoChanged;
        }

        /// <summary>
        /// Quotes are added in enumeration order, and that order decides which one becomes
        /// PrimeiroOrcamento.
        /// </summary>
        public void AdicionaOrcamentos(IEnumerable<Orcamento> orcamentos)
        {
            foreach (Orcamento orcamento in orcamentos)
            {
                AdicionaOrcamento(orcamento);
            }
        }

        /// <summary>
        /// Unsubscribing a quote that was never added has no effect, and List.Remove then returns
        /// false without throwing.
        /// </summary>
        public void RemoveOrcamento(Orcamento orcamento)
        {
            // The handler is detached before removal, so the quote stops following this order's Id
            // and Repositorio.
            PropertyChanged -= orcamento.OrdemDeServicoChanged;
            Orcamentos.Remove(orcamento);
        }

        public void RemoveOrcamentos()
        {
            // A copy is iterated because RemoveOrcamento changes the list.
            var orcamentosParaRemocao = Orcamentos.ToList();

            foreach (Orcamento orcamento in orcamentosParaRemocao)
            {
                RemoveOrcamento(orcamento);
            }
        }

        /// <summary>
        /// Validates a multipart upload by its attachment type and builds the file record, named
        /// after the first quote's supplier. The record is only returned, not stored.
        /// </summary>
        public ArquivoBO AnexaDocumento(Infra.Service.MultipartParser.StreamContent documento)
        {
            // The multipart field name selects the attachment type. An unknown name gives null,
            // and the next line throws with that name.
            TipoDeAnexoDeOrdemDeServicoJMKVO tipoDeAnexo = TipoDeAnexoDeOrdemDeServicoJMKVO.Tipo(documento.PropertyName);

            if (tipoDeAnexo == null) throw new Exception("Tipo " + documento.PropertyName + " não conhecido!");
           
            // Only the services XML and bank slips may be omitted. Every other type throws when no
            // file name is given.
            bool anexoObrigatorio = tipoDeAnexo != TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDeServicosXml &&
                                    tipoDeAnexo != TipoDeAnexoDeOrdemDeServicoJMKVO.BoletosBancarios;

            // A null or empty file name counts as "not attached". Optional types return null here,
            // so callers must accept a null result.
            if (string.IsNullOrEmpty(documento.FileName))
            {
                if (anexoObrigatorio) throw new Exception("Arquivo " + tipoDeAnexo.Descricao + " não anexado!"); 
                return null;
            }

            // Each check below inspects the file's bytes, so a wrong extension on a valid file
            // does not cause a rejection.
            var fileTypeChecker = new FileTypeChecker();
            
            // Unlike the services XML, the parts XML is checked at any size.
            if (tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDePecasXml)
            {
                if (!fileTypeChecker.IsXml(documento.Data))
                    throw new Exception(documento.FileName + " não é um arquivo XML válido!");
            }

            // A services XML of 20 bytes or less is accepted without content checks, so an empty
            // placeholder passes.
            if (tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDeServicosXml &&
                documento.Data != null && documento.Data.Length > 20)
            {
                if (!fileTypeChecker.IsXml(documento.Data))
                    throw new Exception(documento.FileName + " não é um arquivo XML válido!");
            }

            // These three invoice types must be PDF. Images are not accepted for them.
            if (tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDePecasPdf ||
                tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDeServicosPdf ||
                tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalComplementar)
            {
                if (!fileTypeChecker.IsPdf(documento.Data))
                    throw new Exception(documento.FileName + " não é um arquivo PDF válido!");
            }

            // Service requests, service authorizations and bank slips, handled here and in the
            // next two blocks, each accept either a PDF or an image.
            if (tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.RequisicaoDeServicosExternos)
            {
                if (!fileTypeChecker.IsPdf(documento.Data) && !fileTypeChecker.IsImage(documento.Data))
                    throw new Exception(documento.FileName + " não é um arquivo PDF ou de imagem válido!");
            }

            if (tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.AutorizacaoDeServico)
            {
                if (!fileTypeChecker.IsPdf(documento.Data) && !fileTypeChecker.IsImage(documento.Data))
                    throw new Exception(documento.FileName + " não é um arquivo PDF ou de imagem válido!");
            }

            if (tipoDeAnexo == TipoDeAnexoDeOrdemDeServicoJMKVO.BoletosBancarios)
            {
                if (!fileTypeChecker.IsPdf(documento.Data) && !fileTypeChecker.IsImage(documento.Data))
                    throw new Exception(documento.FileName + " não é um arquivo PDF ou de imagem válido!");
            }

            // The limit is 2,048,000 bytes, not 2 MiB (2,097,152). This check comes after the type
            // checks, so a large file of the wrong type reports a type error.
            if (documento.Data != null && documento.Data.Length > 2048000)
                throw new Exception("O arquivo " + documento.FileName + " é maior que o limite permitido (Limite: 2MB)");
            
            // The quote check runs last, after every file check, so an order without quotes still
            // reports file errors first.
            if (Orcamentos == null || !Orcamentos.Any())
                throw new Exception("Orçamento não encontrado!");

            // The file name uses the first quote's supplier. A quote without IdFornecedor makes
            // Fornecedor null, and building the name then throws NullReferenceException.
            Orcamento orcamento = Orcamentos.First();

            // Tamanho is in whole kibibytes by integer division: 1,500 bytes give 1 and 900 bytes
            // give 0. The extension gets a leading dot. Origem and IdOrigem carry the same text
            // and Id that OrdemDeCompra searches by. Reading IdPastaAnexos and IdUsuarioAnonimo
            // can throw if either parameter is missing.
            var arquivo = new ArquivoBO
            {
                ArquivadoEm = DateTime.Now,
                Dados = documento.Data,
                Extensao = "." + documento.FileExtension,
                IdPasta = IdPastaAnexos,
                IdTipoDeDocumento = tipoDeAnexo.IdTipoDeDocumento,
                IdUsuario = IdUsuarioAnonimo,
                Nome = $"{orcamento.Fornecedor.Nome} - OS {NumeroDaOS} - {tipoDeAnexo.Descricao}",
                Tamanho = documento.Data.Length / 1024,
                Origem = "Ordem de Serviço DORNEVO",
                IdOrigem = Id
            };

            return arquivo;
        }

        /// <summary>
        /// Reads a parts NF-e XML into a purchase invoice and checks it against the order: emitter,
        /// addressee, parts value, OS number and vehicle plate. It throws on the first mismatch.
        /// The result is not saved here.
        /// </summary>
        public NotaFiscalDeCompraBO LancaNotaFiscalDePecas(ArquivoBO arquivo)
        {
            object objNFe;

            try
            {
                // The runtime type of the deserialized object identifies the NF-e layout version.
                // Any parse error is rethrown with only its message, and the original exception is
                // not kept as the inner exception.
                objNFe = new NFeDeserializer().Deserialize(new System.IO.MemoryStream(arquivo.Dados));
            }
            catch (Exception ex)
            {
                throw new Exception("Falha na leitura da NF de peças XML.\nCausa: " + ex.Message + "!");
            }

            // The same Type value drives the version check and the choice of builder overloads
            // below.
            Type tipoDeNFe = objNFe.GetType();

            var verificadorDeVersao = new VerificadorDeVersaoDeNFe();

            // Checked before any field is read, so an unsupported layout fails with its type name
            // in the message.
            if (!verificadorDeVersao.IsVersaoSuportada(tipoDeNFe))
                throw new Exception($"XML versão {tipoDeNFe} não suportada!");

            // Emitter and addressee are read into layout-independent DTOs, so the CNPJ checks
            // below need no version branch.
            EmitenteDeNotaFiscalDTO emitente = new EmitenteDeNotaFiscalFactory().CriaEmitente(objNFe);
            DestinatarioDeNotaFiscalDTO destinatario = new DestinatarioDeNotaFiscalFactory().CriaDestinatario(objNFe);

            // The emitter's CNPJ is compared with the first quote only, as an exact string. The
            // quote's CNPJ must be stored unformatted to match.
            if (emitente.CnpjCpf != Orcamentos.First().CnpjDoFornecedor)
                throw new Exception("O CNPJ do emitente da NF de peças não corresponde ao CNPJ que consta na OS!");
            
            // For reimbursable expenses the invoice must be addressed to the public body of the
            // commitment. Otherwise it must be addressed to the company of the purchase order.
            if ((IdTipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas.Id) &&
                (destinatario.CnpjCpf != CnpjDoOrgaoDoEmpenho))
                throw new Exception("Destinatário da NF de peças incorreto!");
            
            if ((IdTipoDeEntrada != TipoDeEntradaVO.DespesasReembolsaveisGestaoDeFrotas.Id) &&
                (destinatario.CnpjCpf != OrdemDeCompra.Empresa.CnpjCpfSemFormatacao))
                throw new Exception("Destinatário da NF de peças incorreto!");

            // IdFornecedor.Value throws InvalidOperationException when the first quote has no
            // supplier. IdEmpresa comes from the purchase order's company, which must exist by
            // this point.
            var notaFiscal = new NotaFiscalDeCompraBO
            {
                Repositorio = Repositorio,
                IdTipoDeEntrada = IdTipoDeEntrada,
                IdFornecedor = Orcamentos.First().IdFornecedor.Value,
                IdEmpresa = OrdemDeCompra.Empresa.Id
            };

            // The builder writes straight into notaFiscal, and it reads this order for the
            // purchase order and the parts value.
            var notaBuilder = new NotaFiscalDeFornecedorBuilder(this, notaFiscal);
           
            // For 2.00 the net value is loaded before the general data, and then the parts item is
            // added as for the other versions. The sums below come from that item and are
            // checked against ValorDasPecas.
            if (tipoDeNFe == typeof(nfe200.TNFeInfNFe))
            {
                nfe200.TNFeInfNFe nfe = objNFe as nfe200.TNFeInfNFe;
            
                notaBuilder.CarregaValorLiquidoDaNota(nfe);
                notaBuilder.CarregaDadosGerais(nfe);
                notaBuilder.CarregaItemPecas();
            }
            else if (tipoDeNFe == typeof(nfe310.TNFeInfNFe))
            {
                nfe310.TNFeInfNFe nfe = objNFe as nfe310.TNFeInfNFe;
            
                notaBuilder.CarregaDadosGerais(nfe);
                notaBuilder.CarregaValorLiquidoDaNota(nfe);
                notaBuilder.CarregaItemPecas();
            }
            else
            {
                // Any type that passed the version check and is neither 2.00 nor 3.10 is treated
                // as 4.00. A new supported version would fall through to here, and the cast to
                // null would fail.
                nfe400.TNFeInfNFe nfe = objNFe as nfe400.TNFeInfNFe;

                notaBuilder.CarregaDadosGerais(nfe);
                notaBuilder.CarregaValorLiquidoDaNota(nfe);
                notaBuilder.CarregaItemPecas();
            }

            // Retentions are merged after the parts item exists, using the tax names that the
            // constants mark as withheld.
            notaBuilder.CarregaRetencoes();

            // These overwrite the ValorLiquido set by the builder with the totals of the items, so
            // the net value now reflects the discount.
            notaFiscal.ValorTotalDosProdutos = notaFiscal.Itens.Sum(i => i.Valor);
            notaFiscal.ValorLiquido = notaFiscal.Itens.Sum(i => i.ValorLiquido);

            // The agricultural year is looked up by entry date, which is always today, not by the
            // issue date.
            var anoAgricola = Repositorio.AnosAgricolas.ConsultaAno(notaFiscal.DataDeEntrada);
            if(anoAgricola==null) throw new Exception(
                        $"Ano {notaFiscal.DataDeEntrada.Year} não cadastrado!");
                        
            // The agricultural year is assigned only after the builder has set DataDeEntrada.
            notaFiscal.IdAnoAgricola = anoAgricola.Id;

            // The comparison is exact, to the cent, between the sum of the items (gross of
            // discount) and the parts value on the order.
            if (notaFiscal.ValorTotalDosProdutos != ValorDasPecas)
                throw new Exception("O valor da NF de peças não corresponde ao valor que consta na OS!");
            
            // Both checks below search the text in the invoice's InformacoesComplementares, which
            // is null when the XML has no infAdic.
            var observacaoDeNFParser = new ObservacoesDeNotaFiscalParser();
            
            // The OS number is searched as its plain decimal text, for example "1234".
            if (!observacaoDeNFParser.ContemNumeroDaOrdemDeServico(
                notaFiscal.InformacoesComplementares, 
                NumeroDaOS.ToString()))
                    throw new Exception("A NF de peças não contém o número da OS!");

            // The plate check is skipped when the order has no plate or identification. The OS
            // number check above always runs.
            if (!String.IsNullOrEmpty(PlacaOuIdentificacao) && 
                !observacaoDeNFParser.ContemPlacaDoVeiculo(
                notaFiscal.InformacoesComplementares,
                PlacaOuIdentificacao))
                    throw new Exception("A NF de peças não contém a placa do veículo!");

            return notaFiscal;
        }

        /// <summary>
        /// Fills one purchase invoice from a parsed NF-e. There is an overload per layout because
        /// each version has its own generated types. The bodies are the same except for the
        /// issue-date field.
        /// </summary>
        private class NotaFiscalDeFornecedorBuilder
        {
            private readonly OrdemDeServicoFrotasBO ordem;
            private readonly NotaFiscalDeCompraBO nota;

            /// <summary>
            /// Keeps references only. Every Carrega method mutates the given nota in place.
            /// </summary>
            public NotaFiscalDeFornecedorBuilder(OrdemDeServicoFrotasBO ordem, NotaFiscalDeCompraBO nota)
            {
                this.ordem = ordem;
                this.nota = nota;
            }

            /// <summary>
            /// Reads the header of a 2.00 NF-e. The values and items are left to the other methods.
            /// </summary>
            public void CarregaDadosGerais(nfe200.TNFeInfNFe nfe)
            {
                // Only production-environment invoices (tpAmb 1) are accepted.
                if (nfe.ide.tpAmb != nfe200.TAmb._1)
                    throw new Exception("Nota fiscal emitida em ambiente de homologação não pode ser importada!");

                // Origin and destination are swapped according to tpNF, so both are given from the
                // point of view of the purchase.
                nota.TipoDeOperacao = nfe.ide.tpNF == nfe200.TNFeInfNFeIdeTpNF.Item0 ? "ENTRADA" : "SAÍDA";
                // In this layout dEmi holds the date alone, so the value is kept whole.
                nota.DataDeEmissao = Convert.ToDateTime(nfe.ide.dEmi);
                // The entry date is the day of import, not a value from the XML.
                // LancaNotaFiscalDePecas looks up the agricultural year with it.
                nota.DataDeEntrada = DateTime.Today;
                // nNF is text in the XML, and Convert.ToInt32 throws if it is not a whole number
                // within int range.
                nota.NumeroNotaFiscal = Convert.ToInt32(nfe.ide.nNF);
                nota.SerieNotaFiscal = nfe.ide.serie;
                nota.SiglaDoEstadoDeDestino = nota.TipoDeOperacao == "ENTRADA" ? nfe.emit.enderEmit.UF.ToString() : nfe.dest.enderDest.UF.ToString();
                nota.SiglaDoEstadoDeOrigem = nota.TipoDeOperacao == "ENTRADA" ? nfe.dest.enderDest.UF.ToString() : nfe.emit.enderEmit.UF.ToString();
                // The Id attribute starts with a 3-character prefix followed by the 44-digit
                // access key. A shorter Id throws.
                nota.ChaveDeAcesso = nfe.Id.Substring(3, 44);
                nota.NaturezaDaOperacao = nfe.ide.natOp;
                nota.InformacoesComplementares = nfe.infAdic == null ? null : nfe.infAdic.infCpl;

                // The due date comes from the only duplicata when there is exactly one. With none,
                // several, or a missing date, it falls back to the issue date.
                int numeroDeParcelas = nfe.cobr == null || nfe.cobr.dup == null ? 0 : nfe.cobr.dup.Length;

                nota.DataDeVencimento =
                    numeroDeParcelas != 0 && numeroDeParcelas <= 1 && nfe.cobr.dup[0].dVenc != null
                        ? Convert.ToDateTime(nfe.cobr.dup[0].dVenc)
                        : nota.DataDeEmissao;
            }

            /// <summary>
            /// Same steps as the 2.00 overload, using the 3.10 generated types.
            /// </summary>
            public void CarregaDadosGerais(nfe310.TNFeInfNFe nfe)
            {
                if (nfe.ide.tpAmb != nfe310.TAmb._1)
                    throw new Exception("Nota fiscal emitida em ambiente de homologação não pode ser importada!");

                nota.TipoDeOperacao = nfe.ide.tpNF == nfe310.TNFeInfNFeIdeTpNF.Item0 ? "ENTRADA" : "SAÍDA";
                // Versions 3.10 and 4.00 carry date and time in dhEmi; only the date is kept.
                // Version 2.00 uses dEmi.
                nota.DataDeEmissao = Convert.ToDateTime(nfe.ide.dhEmi).Date;
                // As in every layout, the entry date is today.
                nota.DataDeEntrada = DateTime.Today;
                nota.NumeroNotaFiscal = Convert.ToInt32(nfe.ide.nNF);
                nota.SerieNotaFiscal = nfe.ide.serie;
                nota.SiglaDoEstadoDeDestino = nota.TipoDeOperacao == "ENTRADA" ? nfe.emit.enderEmit.UF.ToString() : nfe.dest.enderDest.UF.ToString();
                nota.SiglaDoEstadoDeOrigem = nota.TipoDeOperacao == "ENTRADA" ? nfe.dest.enderDest.UF.ToString() : nfe.emit.enderEmit.UF.ToString();
                // Same split of Id as in the 2.00 overload: the 3-character prefix is skipped and
                // 44 characters are kept.
                nota.ChaveDeAcesso = nfe.Id.Substring(3, 44);
                nota.NaturezaDaOperacao = nfe.ide.natOp;
                nota.InformacoesComplementares = nfe.infAdic == null ? null : nfe.infAdic.infCpl;

                int numeroDeParcelas = nfe.cobr == null || nfe.cobr.dup == null ? 0 : nfe.cobr.dup.Length;

                nota.DataDeVencimento =
                    numeroDeParcelas != 0 && numeroDeParcelas <= 1 && nfe.cobr.dup[0].dVenc != null
                        ? Convert.ToDateTime(nfe.cobr.dup[0].dVenc)
                        : nota.DataDeEmissao;
            }

            /// <summary>
            /// Same steps as the 3.10 overload, using the 4.00 generated types, including keeping
            /// only the date of dhEmi.
            /// </summary>
            public void CarregaDadosGerais(nfe400.TNFeInfNFe nfe)
            {
                if (nfe.ide.tpAmb != nfe400.TAmb._1)
                    throw new Exception("Nota fiscal emitida em ambiente de homologação não pode ser importada!");

                nota.TipoDeOperacao = nfe.ide.tpNF == nfe400.TNFeInfNFeIdeTpNF.Item0 ? "ENTRADA" : "SAÍDA";
                nota.DataDeEmissao = Convert.ToDateTime(nfe.ide.dhEmi).Date;
                // The entry date is today here too, so invoices imported on the same day share one
                // agricultural-year lookup date.
                nota.DataDeEntrada = DateTime.Today;
                nota.NumeroNotaFiscal = Convert.ToInt32(nfe.ide.nNF);
                nota.SerieNotaFiscal = nfe.ide.serie;
                nota.SiglaDoEstadoDeDestino = nota.TipoDeOperacao == "ENTRADA" ? nfe.emit.enderEmit.UF.ToString() : nfe.dest.enderDest.UF.ToString();
                nota.SiglaDoEstadoDeOrigem = nota.TipoDeOperacao == "ENTRADA" ? nfe.dest.enderDest.UF.ToString() : nfe.emit.enderEmit.UF.ToString();
                nota.ChaveDeAcesso = nfe.Id.Substring(3, 44);
                nota.NaturezaDaOperacao = nfe.ide.natOp;
                nota.InformacoesComplementares = nfe.infAdic == null ? null : nfe.infAdic.infCpl;

                int numeroDeParcelas = nfe.cobr == null || nfe.cobr.dup == null ? 0 : nfe.cobr.dup.Length;
                
                nota.DataDeVencimento =
                    numeroDeParcelas != 0 && numeroDeParcelas <= 1 && nfe.cobr.dup[0].dVenc != null
                        ? Convert.ToDateTime(nfe.cobr.dup[0].dVenc)
                        : nota.DataDeEmissao;
            }

            /// <summary>
            /// Delegates to the invoice, passing the tax names that the constants mark as subject
            /// to withholding.
            /// </summary>
            public void CarregaRetencoes()
            {
                nota.MergeRetencoes(Constants.Constants.NomeDeImposto.NomesDeImpostosComRetencao);
            }

            /// <summary>
            /// Resets and accumulates ValorLiquido, so calling it twice does not double the amount.
            /// An invoice with no det entries would throw here.
            /// </summary>
            public void CarregaValorLiquidoDaNota(nfe200.TNFeInfNFe nfe)
            {
                nota.ValorLiquido = 0m;

                foreach (var itemDaNota in nfe.det)
                {
                    // The XML uses a dot as the decimal separator; it is replaced by a comma
                    // before Convert.ToDecimal, which relies on a comma-decimal current culture.
                    // Under a dot-decimal culture this parsing would produce wrong values.
                    var valorProdutos = Convert.ToDecimal(itemDaNota.prod.vProd.Replace(".", ","));
                    var valorFrete = itemDaNota.prod.vFrete == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vFrete.Replace(".", ","));
                    var valorSeguro = itemDaNota.prod.vSeg == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vSeg.Replace(".", ","));
                    var valorOutros = itemDaNota.prod.vOutro == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vOutro.Replace(".", ","));
                    var valorDesconto = itemDaNota.prod.vDesc == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vDesc.Replace(".", ","));
                    // Per item: product value plus freight, insurance and other charges, minus the
                    // discount. Example: 100 + 10 + 0 + 5 - 15 = 100. Taxes are not included.
                    var valorLiquido = valorFrete + valorSeguro + valorOutros - valorDesconto;
                    // valorBruto is what gets added, so nota.ValorLiquido ends up as the sum of
                    // all item totals with their charges and discounts. Example: items of 100 and
                    // 50 with no adjustments give 150.
                    var valorBruto = valorProdutos + valorLiquido;

                    nota.ValorLiquido += valorBruto;
                }
            }

            /// <summary>
            /// Identical arithmetic for the 3.10 layout.
            /// </summary>
            public void CarregaValorLiquidoDaNota(nfe310.TNFeInfNFe nfe)
            {
                nota.ValorLiquido = 0m;

                foreach (var itemDaNota in nfe.det)
                {
                    // Same comma-decimal parsing assumption as in the 2.00 overload.
                    var valorProdutos = Convert.ToDecimal(itemDaNota.prod.vProd.Replace(".", ","));
                    var valorFrete = itemDaNota.prod.vFrete == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vFrete.Replace(".", ","));
                    var valorSeguro = itemDaNota.prod.vSeg == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vSeg.Replace(".", ","));
                    var valorOutros = itemDaNota.prod.vOutro == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vOutro.Replace(".", ","));
                    var valorDesconto = itemDaNota.prod.vDesc == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vDesc.Replace(".", ","));
                    var valorLiquido = valorFrete + valorSeguro + valorOutros - valorDesconto;
                    var valorBruto = valorProdutos + valorLiquido;

                    nota.ValorLiquido += valorBruto;
                }
            }

            /// <summary>
            /// Identical arithmetic for the 4.00 layout.
            /// </summary>
            public void CarregaValorLiquidoDaNota(nfe400.TNFeInfNFe nfe)
            {
                nota.ValorLiquido = 0m;

                foreach (var itemDaNota in nfe.det)
                {
                    // Same parsing and per-item sum as in the other overloads.
                    var valorProdutos = Convert.ToDecimal(itemDaNota.prod.vProd.Replace(".", ","));
                    var valorFrete = itemDaNota.prod.vFrete == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vFrete.Replace(".", ","));
                    var valorSeguro = itemDaNota.prod.vSeg == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vSeg.Replace(".", ","));
                    var valorOutros = itemDaNota.prod.vOutro == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vOutro.Replace(".", ","));
                    var valorDesconto = itemDaNota.prod.vDesc == null ? 0m : Convert.ToDecimal(itemDaNota.prod.vDesc.Replace(".", ","));
                    var valorLiquido = valorFrete + valorSeguro + valorOutros - valorDesconto;
                    var valorBruto = valorProdutos + valorLiquido;

                    nota.ValorLiquido += valorBruto;
                }
            }

            /// <summary>
            /// Adds the single parts line, quantity 1, for the invoice's full net value. It must
            /// run after CarregaValorLiquidoDaNota, because it reads nota.ValorLiquido.
            /// </summary>
            public void CarregaItemPecas()
            {
                // The stock item for parts comes from a system parameter, and zero is taken to
                // mean it is not configured.
                var idItemPecas = nota.Repositorio.ParametrosDeSistema.ValorDeParametroAsInt(
                    "DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");

                if (idItemPecas == 0) throw new Exception("Item de estoque não parametrizado!");

                // The stock item provides the name and unit of the invoice line.
                ItemDeEstoqueBO itemDeEstoquePecas = nota.Repositorio.ItensDeEstoque.Consulta(idItemPecas);
                
                if (itemDeEstoquePecas == null) throw new Exception("Item de estoque não encontrado!");

                // The purchase-order item is matched by stock item id. If several items share that
                // id, the first one is used.
                OrdemDeCompraBO.ItemBO itemDaOrdemDeCompra = ordem.OrdemDeCompra.Itens.FirstOrDefault(i => i.IdItemDeEstoque == idItemPecas);
                
                if (itemDaOrdemDeCompra == null) throw new Exception("Item da ordem de compra não encontrado!");
                
                // The contractual discount on the purchase-order item is prorated by the ratio of
                // the invoice's net value to the parts value on the order. Example: discount
                // 50.00, order parts 1000.00, invoice 1000.00 gives 50.00; an invoice of 500.00
                // gives 25.00. A zero parts value skips the division.
                var valorDesconto = ordem.ValorDasPecas == 0
                    ? 0m
                    : Decimal.Round(
                        nota.ValorLiquido * itemDaOrdemDeCompra.Desconto / ordem.ValorDasPecas, 2);

                // Quantity 1 with a unit price equal to the invoice's whole net value. Example:
                // ValorLiquido 1000.00 and discount 50.00 give Valor 1000.00,
                // ValorAcrescimosEDescontos -50.00, and ValorLiquido and ValorFinalLiquido 950.00.
                var item = new NotaFiscalDeCompraBO.Item
                {
                    Destino = "Consumo",
                    Especificacoes = itemDeEstoquePecas.Nome,
                    IdCliente = ordem.IdCliente,
                    IdItem = idItemPecas,
                    IdItemDeOrdemDeCompra = itemDaOrdemDeCompra.Id,
                    IdOrdemDeCompra = itemDaOrdemDeCompra.IdOrdem,
                    IdUnidade = itemDeEstoquePecas.IdUnidade,
                    NumeroDoPedido = ordem.NumeroDaOS.ToString(),
                    Quantidade = 1,
                    ValorUnitario = nota.ValorLiquido,
                    Valor = nota.ValorLiquido,
                    ValorDesconto = valorDesconto,
                    ValorAcrescimosEDescontos = -valorDesconto,
                    ValorLiquido = nota.ValorLiquido - valorDesconto,
                    ValorFinalLiquido = nota.ValorLiquido - valorDesconto,
                };

                // The item is added to nota.Itens, which LancaNotaFiscalDePecas then sums for the
                // product and net totals.
                nota.AdicionaItem(item);
            }
        }

        /// <summary>
        /// Moves the order to "Faturada" and returns the main receivable, an optional rebate
        /// receivable and the integration event. Saving them is left to the caller.
        /// </summary>
        public ResultadoDeAtribuicaoDeSituacaoFaturada AtribuiSituacaoFaturada(int idUsuario)
        {
            // Only orders in "Enviado para Financeiro" can be billed. The status changes before
            // the receivables are created, so if any creation below throws, the object is left
            // already marked "Faturada".
            if (SituacaoOS != "Enviado para Financeiro")
                throw new Exception(
                    "Para esta operação, selecione apenas ordens de serviços que estejam na situação Enviado para Financeiro!");

            SituacaoOS = "Faturada";

            // Object initializer assignments run in textual order: the main receivable first, then
            // the rebate choice, which queries the supplier, and then the event. A failure in a
            // later step therefore discards the objects built before it.
            return new ResultadoDeAtribuicaoDeSituacaoFaturada
            {
                FaturavelPrincipal = CriaFaturavelPrincipal(),
                FaturavelDoRebate =
                    PrimeiroOrcamento.Fornecedor.FormaDeLancamentoDosRebates == Constants.Constants.FormasDeLancamentoDeRebates.Faturamento
                        ? CriaFaturavelDoRebate()
                        : null,
                Evento = criaEventoOrdemDeServicoFaturada(idUsuario)
            };
        }

        /// <summary>
        /// Moves the order to "Sem Custo" and returns an integration event plus the authorization
        /// file taken from the DTO.
        /// </summary>
        public ResultadoDeAtribuicaoDeSituacaoFaturadaSemCustos AtribuiSituacaoFaturadaSemCustos(
            int idUsuario, EncerramentoDeOrdemDeServicoFrotasSemCustosDTO encerramento)
        {
            // Any status other than "Sem Custo" may be closed without costs, including one already
            // billed.
            if (SituacaoOS == "Sem Custo")
                throw new Exception("Ordem já encerrada sem custos!");

            SituacaoOS = "Sem Custo";

            // SituacaoOS has already changed above, so if the file parameter is missing and the
            // file step throws, this object stays "Sem Custo".
            return new ResultadoDeAtribuicaoDeSituacaoFaturadaSemCustos
            {
                Evento = criaEventoOrdemDeServicoFaturadaSemCustos(idUsuario),
                ArquivoDeAutorizacao = criaArquivoDeAutorizacaoDeEncerramentoSemCustos(idUsuario, encerramento)
            };
        }

        /// <summary>
        /// Both arguments are stored as rebate percentages, not as the contractual discount fields.
        /// Example: with ValorDasPecas 0 and 5 passed, PercentagemDeRebatePecas becomes 0.
        /// </summary>
        public void AtualizaPercentagensDeDesconto(decimal percentagemDeDescontoPecas, decimal percentagemDeDescontoServicos)
        {
            // Rebate percentages are forced to zero when the matching value is zero, so
            // CriaOrdemDeCompra falls back to the supplier's percentage for that part.
            PercentagemDeRebatePecas = ValorDasPecas == 0m ? 0m : percentagemDeDescontoPecas;
            PercentagemDeRebateServicos = ValorDosServicos == 0m ? 0m : percentagemDeDescontoServicos;
        }

        /// <summary>
        /// Builds the receivable charged to the public body for the order's values, less the
        /// origin's contractual discounts.
        /// </summary>
        private FaturavelBO CriaFaturavelPrincipal()
        {
            // The contractual discount is a percentage of gross. Example: 1000.00 of parts at 10%
            // gives 100.00 off, so ValorMateriais is 900.00.
            var descontoMaterial = OrigemDaIntegracao.DescontoContratualPecas == 0
                ? 0m
                : Decimal.Round(ValorDasPecas * (OrigemDaIntegracao.DescontoContratualPecas / 100), 2);

            var descontoServico = OrigemDaIntegracao.DescontoContratualServicos == 0
                ? 0m
                : Decimal.Round(ValorDosServicos * (OrigemDaIntegracao.DescontoContratualServicos / 100), 2);

            // Builds descriptions such as "OS 120 Medição 3 Orçamento 7". An absent value drops
            // its part together with the leading space.
            string medicao = !Medicao.HasValue ? string.Empty : $" Medição {Medicao}";
            string orcamento = !NumeroDoOrcamento.HasValue ? string.Empty : $" Orçamento {NumeroDoOrcamento}";

            // With "Dias corridos" the due date is today plus calendar days. Any other method
            // value counts business days through MyDate. Example: parts 1000.00 at 10% and
            // services 500.00 at 0% give ValorMateriais 900.00, ValorServicos 500.00 and
            // ValorTotal 1400.00. DataDeCriacao is the billing date, while the due date counts
            // from today.
            var faturavel = new FaturavelBO
            {
                DataDeVencimento = OrigemDaIntegracao.MetodoDeCalculoVencimentoFaturas == "Dias corridos"
                    ? DateTime.Today.AddDays(OrigemDaIntegracao.DiasVencimentoFaturas)
                    : new MyDate().AdicionaDiasUteis(DateTime.Today, OrigemDaIntegracao.DiasVencimentoFaturas),
                Descricao = $"OS {NumeroDaOS}{medicao}{orcamento}",
                IdCliente = IdCliente,
                IdEmpresa = OrdemDeCompra.IdEmpresa,
                IdOrigem = Id,
                Origem = "Ordem de serviço",
                Situacao = "Aguardando encaminhamento",
                IdSacado = OrgaoDoEmpenho.Id,
                ValorMateriais = ValorDasPecas - descontoMaterial,
                ValorServicos = ValorDosServicos - descontoServico,
                ValorTotal = ValorDasPecas + ValorDosServicos - descontoMaterial - descontoServico,
                NumeroDaNotaDeEmpenho = NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = NumeroDaDotacao,
                NomeDoDepartamento = NomeDepartamento,
                NomeDaUnidade = NomeUnidade,
                NomeDoCentroDeCustos = NomeCentroDeCusto,
                PlacaOuIdentificacao = PlacaOuIdentificacao,
                DataDeCriacao = DataDeFaturamento.Date
            };

            return faturavel;
        }

        /// <summary>
        /// Same arithmetic as CriaFaturavelPrincipal, but the origin is passed in rather than
        /// looked up. The client comes from the origin, IdEmpresa is a fixed value, and the
        /// receivable gets this order's Repositorio.
        /// </summary>
        public FaturavelBO CriaFaturavel(OrigemDeIntegracaoBO origem)
        {
            // A zero percentage skips the multiplication and gives exactly 0. Any other value is
            // rounded to cents, as in CriaFaturavelPrincipal.
            var descontoMaterial = origem.DescontoContratualPecas == 0
                ? 0m
                : Decimal.Round(ValorDasPecas * (origem.DescontoContratualPecas / 100), 2);

            var descontoServico = origem.DescontoContratualServicos == 0
                ? 0m
                : Decimal.Round(ValorDosServicos * (origem.DescontoContratualServicos / 100), 2);

            string medicao = !Medicao.HasValue ? string.Empty : $" Medição {Medicao}";
            string orcamento = !NumeroDoOrcamento.HasValue ? string.Empty : $" Orçamento {NumeroDoOrcamento}";

            // Unlike CriaFaturavelPrincipal, this also sets Repositorio on the receivable.
            var faturavel = new FaturavelBO
            {
                DataDeCriacao = DataDeFaturamento.Date,
                DataDeVencimento = origem.MetodoDeCalculoVencimentoFaturas == "Dias corridos"
                    ? DateTime.Today.AddDays(origem.DiasVencimentoFaturas)
                    : new MyDate().AdicionaDiasUteis(DateTime.Today, origem.DiasVencimentoFaturas),
                Descricao = $"OS {NumeroDaOS}{medicao}{orcamento}",
                IdCliente = origem.IdCliente,
                IdEmpresa = 1,
                IdOrigem = Id,
                IdSacado = OrgaoDoEmpenho.Id,
                NumeroDaDotacao = NumeroDaDotacao,
                NumeroDaNotaDeEmpenho = NumeroDaNotaDeEmpenho,
                NomeDaUnidade = NomeUnidade,
                NomeDoCentroDeCustos = NomeCentroDeCusto,
                NomeDoDepartamento = NomeDepartamento,
                Origem = "Ordem de serviço",
                PlacaOuIdentificacao = PlacaOuIdentificacao,
                Repositorio = Repositorio,
                Situacao = "Aguardando encaminhamento",
                ValorMateriais = ValorDasPecas - descontoMaterial,
                ValorServicos = ValorDosServicos - descontoServico,
                ValorTotal = ValorDasPecas + ValorDosServicos - descontoMaterial - descontoServico
            };

            return faturavel;
        }

        /// <summary>
        /// Builds the receivable that bills the first quote's supplier for the rebate.
        /// </summary>
        private FaturavelBO CriaFaturavelDoRebate()
        {
            // Checked first, because IdSacado below needs the supplier id.
            if (!PrimeiroOrcamento.IdFornecedor.HasValue) throw new Exception("Fornecedor não cadastrado!");

            // The rebate is based on the first quote's values and the order's percentages.
            // Example: 2000.00 at 3% gives 60.00.
            var materiais = Decimal.Round(
                PrimeiroOrcamento.ValorDasPecas * (PercentagemDeRebatePecas / 100), 2);

            // Each part is rounded to cents on its own, and ValorTotal is the sum of the two
            // rounded parts.
            var servicos = Decimal.Round(
                PrimeiroOrcamento.ValorDosServicos * (PercentagemDeRebateServicos / 100), 2);

            // The receivable's client is the integration origin's client, and both its creation
            // and due dates are today rather than the billing date.
            string medicao = !Medicao.HasValue ? string.Empty : $" Medição {Medicao}";
            string orcamento = !NumeroDoOrcamento.HasValue ? string.Empty : $" Orçamento {NumeroDoOrcamento}";

            // The supplier is the debtor here, not the public body, and the receivable is due
            // today.
            var faturavel = new FaturavelBO
            {
                DataDeVencimento = DateTime.Today,
                Descricao = $"Rebate sobre a OS {NumeroDaOS}{medicao}{orcamento}",
                IdCliente = OrigemDaIntegracao.IdCliente,
                IdEmpresa = OrdemDeCompra.IdEmpresa,
                IdOrigem = Id,
                Origem = "Rebate",
                Situacao = "Aguardando encaminhamento",
                IdSacado = PrimeiroOrcamento.IdFornecedor.Value,
                NumeroDaNotaDeEmpenho = NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = NumeroDaDotacao,
                ValorMateriais = materiais,
                ValorServicos = servicos,
                ValorTotal = materiais + servicos,
                NomeDoDepartamento = NomeDepartamento,
                NomeDaUnidade = NomeUnidade,
                NomeDoCentroDeCustos = NomeCentroDeCusto,
                PlacaOuIdentificacao = PlacaOuIdentificacao,
                DataDeCriacao = DateTime.Today
            };

            return faturavel;
        }

        /// <summary>
        /// Public variant that takes the origin and company as arguments and sets Repositorio on
        /// the receivable.
        /// </summary>
        public FaturavelBO CriaFaturavelDeRebate(OrigemDeIntegracaoBO origem, int idEmpresa)
        {
            // Unlike CriaFaturavelDoRebate, this uses the order's totals and the supplier's
            // registered percentages.
            var materiais = Decimal.Round(
                ValorDasPecas * (PrimeiroOrcamento.Fornecedor.PercentagemDeRebateMateriais / 100), 2);

            // The first quote's supplier is queried twice here, once per percentage, because
            // Fornecedor runs a query on every read. IdFornecedor.Value below throws when the
            // quote has no supplier.
            var servicos = Decimal.Round(
                ValorDosServicos * (PrimeiroOrcamento.Fornecedor.PercentagemDeRebateServicos / 100), 2);

            string medicao = !Medicao.HasValue ? string.Empty : $" Medição {Medicao}";
            string orcamento = !NumeroDoOrcamento.HasValue ? string.Empty : $" Orçamento {NumeroDoOrcamento}";

            // DataDeCriacao is the billing date, while the due date is today, unlike
            // CriaFaturavelDoRebate, which uses today for both.
            var faturavel = new FaturavelBO
            {
                DataDeCriacao = DataDeFaturamento.Date,
                DataDeVencimento = DateTime.Today,
                Descricao = $"Rebate sobre a OS {NumeroDaOS}{medicao}{orcamento}",
                IdCliente = origem.IdCliente,
                IdEmpresa = idEmpresa,
                IdSacado = PrimeiroOrcamento.IdFornecedor.Value,
                IdOrigem = Id,
                NomeDaUnidade = NomeUnidade,
                NomeDoCentroDeCustos = NomeCentroDeCusto,
                NomeDoDepartamento = NomeDepartamento,
                NumeroDaNotaDeEmpenho = NumeroDaNotaDeEmpenho,
                NumeroDaDotacao = NumeroDaDotacao,
                Origem = "Rebate",
                PlacaOuIdentificacao = PlacaOuIdentificacao,
                Repositorio = Repositorio,
                Situacao = "Aguardando encaminhamento",
                ValorMateriais = materiais,
                ValorServicos = servicos,
                ValorTotal = materiais + servicos
            };

            return faturavel;
        }

        /// <summary>
        /// Builds the purchase order for one quote: one item for parts and one for services, then
        /// instalments taken from prazosDePagamento. The quote's supplier must be registered,
        /// because orcamento.Fornecedor is read whenever an item is added.
        /// </summary>
        public OrdemDeCompraBO CriaOrdemDeCompra(OrigemDeIntegracaoBO origem, Orcamento orcamento, int idEmpresa,
            ItemDeEstoqueBO itemDeEstoquePecas, ItemDeEstoqueBO itemDeEstoqueServicos,
            List<PrazoDePagamentoDTO> prazosDePagamento)
        {
            // NumeroDoPedido carries the OS number, and Origem with IdOrigem carries the same text
            // and Id that OrdemDeCompra searches by. QuantidadeDeItens is fixed at 1 whether one
            // or two items are added. GetValueOrDefault gives supplier id 0 when the quote has
            // none.
            var aOrdemDeCompra = new OrdemDeCompraBO
            {
                CondicaoDePagamento = "Vide previsão financeira",
                DataDeElaboracao = DataDeFaturamento,
                FormaDePagamento = "Não especificado",
                IdCiente = origem.IdCliente,
                IdEmpresa = idEmpresa,
                IdFornecedor = orcamento.IdFornecedor.GetValueOrDefault(),
                IdMoeda = 1,
                IdOrigem = Id,
                NumeroDoPedido = NumeroDaOS.ToString(),
                Origem = "Ordem de Serviço DORNEVO",
                Paga = false,
                PrazoDeEntrega = PlacaOuIdentificacao,
                QuantidadeDeItens = 1,
                Repositorio = Repositorio,
                Situacao = 1,
                TipoDeOrdem = "Compra",
                Titulo = NomeCentroDeCusto
            };

            // An item is added only for a positive amount, so an order with no parts and no
            // services ends up with no items and a zero total.
            if (orcamento.ValorDasPecas > 0m)
            {
                // A percentage set on the order takes precedence; the supplier's registered rebate
                // percentage is used only when the order's value is zero or less. Example: 2000.00
                // of parts at 5% gives 100.00.
                var descontoMaterial = PercentagemDeRebatePecas > 0m
                    ? Decimal.Round(orcamento.ValorDasPecas * (PercentagemDeRebatePecas / 100m), 2)
                    : Decimal.Round(orcamento.ValorDasPecas * (orcamento.Fornecedor.PercentagemDeRebateMateriais / 100), 2);

                // The rebate reduces the purchase amount only when the supplier's rebates are
                // posted as a discount. Otherwise the item keeps its gross value, and the rebate
                // is billed separately by CriaFaturavelDoRebate.
                var desconto = orcamento.Fornecedor.FormaDeLancamentoDosRebates ==
                               Constants.Constants.FormasDeLancamentoDeRebates.Desconto
                                   ? descontoMaterial
                                   : 0m;

                // Example: parts 2000.00 with a 100.00 rebate taken as a discount give ValorBruto
                // 2000.00 and ValorDaCompra 1900.00. When rebates are billed instead,
                // ValorDaCompra stays 2000.00.
                var itemMateriais = new OrdemDeCompraBO.ItemBO
                {
                    Desconto = desconto,
                    Destino = "Consumo",
                    IdItemDeEstoque = itemDeEstoquePecas.Id,
                    IdUnidadeDeMedida = itemDeEstoquePecas.IdUnidade,
                    NomeDoItem = itemDeEstoquePecas.Nome,
                    Observacoes = string.Empty,
                    PrecoUnitario = orcamento.ValorDasPecas,
                    Prioridade = "Normal",
                    Quantidade = 1m,
                    Referencia = orcamento.NumeroDoOrcamento.ToString(),
                    ValorBruto = orcamento.ValorDasPecas,
                    ValorDaCompra = orcamento.ValorDasPecas - desconto,
                    ValorUnitarioMedio = orcamento.ValorDasPecas - desconto,
                    ValorNaoReembolsavel = ValorDescontoContratualPecas
                };

                // Total and ValorAtualEmMoedaCorrente add up the net purchase value of each item
                // added.
                aOrdemDeCompra.AdicionaItem(itemMateriais);
                aOrdemDeCompra.Total += itemMateriais.ValorDaCompra;
                aOrdemDeCompra.ValorAtualEmMoedaCorrente += itemMateriais.ValorDaCompra;
            }

            // Services follow the same rule as parts: the order's percentage first, then the
            // supplier's, and a discount only when rebates are posted as a discount.
            if (orcamento.ValorDosServicos > 0m)
            {
                // Example: services 800.00 at 2.5% give 20.00.
                var descontoServico = PercentagemDeRebateServicos > 0m
                    ? Decimal.Round(orcamento.ValorDosServicos * (PercentagemDeRebateServicos / 100m), 2)
                    : Decimal.Round(orcamento.ValorDosServicos * (orcamento.Fornecedor.PercentagemDeRebateServicos / 100), 2);

                var desconto = orcamento.Fornecedor.FormaDeLancamentoDosRebates ==
                               Constants.Constants.FormasDeLancamentoDeRebates.Desconto
                                   ? descontoServico
                                   : 0m;

                // The services item uses the services stock item and the contractual services
                // value as its non-reimbursable amount.
                var itemServicos = new OrdemDeCompraBO.ItemBO
                {
                    Desconto = desconto,
                    Destino = "Consumo",
                    IdItemDeEstoque = itemDeEstoqueServicos.Id,
                    IdUnidadeDeMedida = itemDeEstoqueServicos.IdUnidade,
                    NomeDoItem = itemDeEstoqueServicos.Nome,
                    Observacoes = string.Empty,
                    PrecoUnitario = orcamento.ValorDosServicos,
                    Prioridade = "Normal",
                    Quantidade = 1m,
                    Referencia = orcamento.NumeroDoOrcamento.ToString(),
                    ValorBruto = orcamento.ValorDosServicos,
                    ValorDaCompra = orcamento.ValorDosServicos - desconto,
                    ValorUnitarioMedio = orcamento.ValorDosServicos - desconto,
                    ValorNaoReembolsavel = ValorDescontoContratualServicos
                };

                aOrdemDeCompra.AdicionaItem(itemServicos);
                aOrdemDeCompra.Total += itemServicos.ValorDaCompra;
                aOrdemDeCompra.ValorAtualEmMoedaCorrente += itemServicos.ValorDaCompra;
            }

            // These sums are recomputed from the items, overwriting the running value of
            // ValorAtualEmMoedaCorrente built up above; the result is the same, so either step can
            // be removed without changing totals.
            aOrdemDeCompra.ValorBruto = aOrdemDeCompra.Itens.Sum(i => i.ValorBruto);
            aOrdemDeCompra.ValorAtualEmMoedaCorrente = aOrdemDeCompra.Itens.Sum(i => i.ValorDaCompra);
            aOrdemDeCompra.ValorLiquidoEmMoedaCorrente = aOrdemDeCompra.Itens.Sum(i => i.ValorDaCompra);

            // Instalments are numbered from 1 in the order of prazosDePagamento.
            var numeroDaParcela = 1;

            foreach (PrazoDePagamentoDTO prazo in prazosDePagamento)
            {
                // The due date counts calendar days from DataDeElaboracao, that is the billing
                // date. Each value is Total times its percentage, rounded to cents. Example: Total
                // 1900.00 at 30% gives 570.00.
                var parcela = new OrdemDeCompraBO.Parcela
                {
                    DataVencimento = aOrdemDeCompra.DataDeElaboracao.AddDays(prazo.Dias),
                    Numero = numeroDaParcela++,
                    Valor = Decimal.Round(aOrdemDeCompra.Total * (prazo.Percentagem / 100), 2)
                };

                aOrdemDeCompra.AdicionaParcela(parcela);
            }

            // Instalments are computed from Total, which holds the sum of ValorDaCompra, meaning
            // amounts net of any rebate taken as a discount, not ValorBruto.
            var totalDasParcelas = aOrdemDeCompra.Parcelas.Sum(p => p.Valor);
            // Percentages that do not add up to 100 are also absorbed here. Example: 50 and 40 on
            // Total 1000.00 give 500.00 and 400.00, resto is 100.00, and the first instalment
            // becomes 600.00.
            var resto = aOrdemDeCompra.Total - totalDasParcelas;

            // Rounding each instalment to 2 decimals can leave the sum a few cents off Total; the
            // difference goes to the first instalment so the instalments add up exactly. Example:
            // Total 100.00 split 33.33/33.33/33.33 gives 99.99, so the first becomes 33.34. This
            // throws if prazosDePagamento is empty and resto is nonzero, because Parcelas.First()
            // has nothing to return.
            if (resto != 0m)
                aOrdemDeCompra.Parcelas.First().Valor += resto;

            return aOrdemDeCompra;
        }

        /// <summary>
        /// Builds the "Faturada" integration event, whose JSON payload carries the order id,
        /// client, OS number and status.
        /// </summary>
        private EventoDeIntegracaoFrotasBO criaEventoOrdemDeServicoFaturada(int idUsuario)
        {
            var ose = new OrdemDeServicoFrotasFaturada();
            ose.IdOrdemDeServico = Id;
            ose.IdCliente = IdCliente;
            ose.NumeroDaOS = NumeroDaOS;
            ose.Situacao = "Faturada";

            var evt = new EventoDeIntegracaoFrotasBO();
            evt.Classe = "OrdemDeServicoFrotasFaturada";
            // Dados holds the payload as JSON, and Classe names the payload type that was
            // serialized.
            evt.Dados = JsonConvert.SerializeObject(ose);
            // Local time of creation, not UTC.
            evt.DataEHoraDaCriacao = DateTime.Now;
            evt.IdOrigem = Id;
            evt.IdUsuario = idUsuario;
            evt.Origem = "OrdemDeServicoDORNEVO";
            evt.Repositorio = Repositorio;

            return evt;
        }

        /// <summary>
        /// Same event shape as the billed case, with the "Sem Custo" payload type and status.
        /// </summary>
        private EventoDeIntegracaoFrotasBO criaEventoOrdemDeServicoFaturadaSemCustos(int idUsuario)
        {
            var ose = new OrdemDeServicoFrotasFaturadaSemCustos
            {
                IdOrdemDeServico = Id,
                IdCliente = IdCliente,
                NumeroDaOS = NumeroDaOS,
                Situacao = "Sem Custo"
            };

            // IdUsuario is the caller's user, as in the billed event.
            var evt = new EventoDeIntegracaoFrotasBO
            {
                Classe = "OrdemDeServicoFrotasFaturadaSemCustos",
                Dados = JsonConvert.SerializeObject(ose),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = idUsuario,
                Origem = "OrdemDeServicoDORNEVO",
                Repositorio = Repositorio
            };

            return evt;
        }

        /// <summary>
        /// Builds the file record for the authorization of closing without costs, from the content
        /// and extension in the DTO. The record is returned, not stored.
        /// </summary>
        private ArquivoBO criaArquivoDeAutorizacaoDeEncerramentoSemCustos(
            int idUsuario, EncerramentoDeOrdemDeServicoFrotasSemCustosDTO encerramento)
        {
            // Zero means the parameter was not configured.
            var idTipoDeDocumento = Repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_TIPO_DOCUMENTO_AUTORIZACAO_OS_SEM_CUSTOS");

            if (idTipoDeDocumento == 0)
                throw new Exception("O tipo de documento de autorização de encerramento de OS sem custos não foi parametrizado!");

            // Here the recorded user is the caller, unlike AnexaDocumento, which records the
            // anonymous user. Tamanho is in whole kibibytes by integer division. The name reads
            // Cliente, which can throw if the client is not found.
            var arquivo = new ArquivoBO
            {
                ArquivadoEm = DateTime.Now,
                Dados = encerramento.ConteudoDoArquivoDeAutorizacao,
                Extensao = "." + encerramento.ExtensaoDoArquivoDeAutorizacao,
                IdPasta = IdPastaAnexos,
                IdTipoDeDocumento = idTipoDeDocumento,
                IdUsuario = idUsuario,
                Nome = $"AUTORIZAÇÃO DE ENCERRAMENTO SEM CUSTOS OS {Cliente.NomeFantasia}-{NumeroDaOS}",
                Tamanho = encerramento.ConteudoDoArquivoDeAutorizacao.Length / 1024,
                Origem = "Ordem de Serviço DORNEVO",
                IdOrigem = Id
            };

            // Folder and document type both come from system parameters, so a missing one throws
            // before this return.
            return arquivo;

        }
    }
}
