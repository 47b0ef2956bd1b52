/*
 * Holds the stored fields of an outgoing invoice and loads its related records on demand through
 * the repository. Each id setter ignores an unchanged value; otherwise it stores the id, raises
 * change notifications for the id and for the properties built from it, and drops the cached
 * object. The matching getter then queries the repository again on its next read. Navigation
 * getters cache the first successful lookup and give the loaded object this object's repository
 * when it has none. They throw when a required or non-null id finds nothing. Apropriacoes and the
 * item filters build a new list from Itens on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra;
using Constants;
using Constants.VO;
using Domain.Financeiro;
using Domain.Estoques;
using Domain.ContabilidadeGerencial;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Infra.Utils;

namespace Domain.Vendas
{
    public partial class NotaFiscalDeSaidaBO : BasicBO
    {
        /// <summary>
        /// Backing fields for the persisted ids and flags. The setters below keep each id in step
        /// with the cached object in the fields that follow.
        /// </summary>
        private int idEmpresa;
        private int idTipo;
        private int idNaturezaDeOperacao;
        private int idCliente;
        private int? idAnoAgricola;
        private int? idInscricaoEstadual;
        private int? idUnidadeDaFederacaoDoReboque;
        private int? idUnidadeDaFederacaoDoVeiculo;
        private int? idPedido;
        private int? idPesagem;
        private bool dispensaConfirmacao;
        private int isSaida;
        private int? finalidade;
        private int? isConsumidorFinal;

        /// <summary>
        /// Cached related objects, where null means not loaded yet. Each is filled by its getter
        /// and cleared by the setter of its id, so the cache never outlives a change of id.
        /// </summary>
        private EmpresaBO empresa;
        private TipoDeNotaFiscalDeSaidaVO tipo;
        private NaturezaDeOperacaoBO naturezaDeOperacao;
        private ClienteFornecedorBO cliente;
        private AnoAgricolaBO anoAgricola;
        private InscricaoEstadualBO inscricaoEstadual;
        private UnidadeDaFederacaoBO unidadeDaFederacaoDoVeiculo;
        private UnidadeDaFederacaoBO unidadeDaFederacaoDoReboque;
        private PedidoDeVendaBO pedido;
        private ConfirmacaoDeEntregaBO confirmacaoDeEntrega;
        private PesagemBO pesagem;
        private ContaContabilBO contaCmvGeral;
        private List<FaturaBO> faturas;

        [Persist(Field = "data_carregamento")]
        [Atualizavel]
        [JsonConverter(typeof(MeuJsonConverter))]
        public DateTime? DataDeCarregamento { get; set; }

        [Persist(Field = "data_emissao")]
        [Atualizavel]
        [JsonConverter(typeof(MeuJsonConverter))]
        public DateTime DataDeEmissao { get; set; }

        [Persist(Field = "data_saida")]
        [Atualizavel]
        [JsonConverter(typeof(MeuJsonConverter))]
        public DateTime DataDeSaida { get; set; }

        [Persist(Field = "numero_nota_fiscal")]
        [Atualizavel]
        public string NumeroNotaFiscal { get; set; }

        [Persist(Field = "serie_nota_fiscal")]
        [Atualizavel]
        public string SerieNotaFiscal { get; set; }

        [Persist(Field = "id_empresa")]
        [Atualizavel]
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                // Assigning the same id returns early, so no notification is raised and the loaded
                // EmpresaBO stays cached.
                if (idEmpresa == value) return;

                idEmpresa = value;
                // Both the navigation property and the id are announced, because bound readers of
                // Empresa depend on this id as well. The cache is cleared only after these calls.
                // If Notificar runs handlers synchronously, a handler that reads Empresa at this
                // point still gets the previous object.
                Notificar("Empresa");
                Notificar("IdEmpresa");

                // Clearing the cache makes the next read of Empresa query the repository with the
                // new id instead of returning the old company.
                empresa = null;
            }
        }

        [Persist(Field = "id_cliente")]
        [Atualizavel]
        public int IdCliente
        {
            get { return idCliente; }
            set
            {
                if (idCliente == value) return;

                idCliente = value;
                Notificar("Cliente");
                Notificar("IdCliente");

                // Same pattern as IdEmpresa: after a change the next read of Cliente reloads it,
                // and that read throws if the new id has no record.
                cliente = null;
            }
        }

        [Persist(Field = "valor_total_dos_produtos")]
        [Atualizavel]
        public decimal ValorTotalDosProdutos { get; set; }

        [Persist(Field = "valor_acrescimos_e_descontos")]
        [Atualizavel]
        public decimal ValorAcrescimosEDescontos { get; set; }

        [Persist(Field = "valor_liquido")]
        [Atualizavel]
        public decimal ValorLiquido { get; set; }

        [Persist(Field = "chave_de_acesso_impressao")]
        [Atualizavel]
        public string ChaveDeAcesso { get; set; }

        [Persist(Field = "id_natureza_de_operacao")]
        [Atualizavel]
        public int IdNaturezaDeOperacao
        {
            get { return idNaturezaDeOperacao; }
            set
            {
                if (idNaturezaDeOperacao == value) return;

                idNaturezaDeOperacao = value;
                Notificar("NaturezaDeOperacao");
                Notificar("IdNaturezaDeOperacao");

                // NaturezaDeOperacao is required, so after this reset an id with no record makes
                // the next getter call throw rather than return null.
                naturezaDeOperacao = null;
            }
        }

        [Persist(Field = "observacoes")]
        [Atualizavel]
        public string Observacoes { get; set; }

        [Persist(Field = "id_ano_agricola")]
        [Atualizavel]
        public int? IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                if (idAnoAgricola == value) return;

                idAnoAgricola = value;
                Notificar("AnoAgricola");
                Notificar("IdAnoAgricola");

                // The id may be set to null. The getter then returns null, because the cache was
                // emptied here and the null check on the id comes next.
                anoAgricola = null;
            }
        }

        [Persist(Field = "id_inscricao_estadual")]
        [Atualizavel]
        public int? IdInscricaoEstadual
        {
            get { return idInscricaoEstadual; }
            set
            {
                if (idInscricaoEstadual == value) return;

                idInscricaoEstadual = value;
                Notificar("InscricaoEstadual");
                Notificar("IdInscricaoEstadual");

                inscricaoEstadual = null;
            }
        }

        [Persist(Field = "id_pesagem")]
        [Atualizavel]
        public int? IdPesagem
        {
            get { return idPesagem; }
            set
            {
                if (idPesagem == value) return;

                idPesagem = value;
                Notificar("Pesagem");
                Notificar("IdPesagem");

                pesagem = null;
            }
        }

        [Persist(Field = "id_tipo")]
        [Atualizavel]
        public int IdTipo
        {
            get { return idTipo; }
            set
            {
                if (idTipo == value) return;

                idTipo = value;
                Notificar("Tipo");
                // IsNotaFiscalFatura is notified too, because it is derived from the type selected
                // by this id.
                Notificar("IsNotaFiscalFatura");
                Notificar("IdTipo");

                tipo = null;
            }
        }

        /// <summary>
        /// Changing this flag announces ConfirmacaoDeEntrega but leaves confirmacaoDeEntrega
        /// intact. Once an object is loaded, the getter keeps returning it even after the flag
        /// becomes true, because the getter checks its cache before it checks the flag.
        /// </summary>
        [Persist(Field = "dispensa_confirmacao")]
        [Atualizavel]
        public bool DispensaConfirmacao
        {
            get { return dispensaConfirmacao; }
            set
            {
                if (dispensaConfirmacao == value) return;

                dispensaConfirmacao = value;
                Notificar("ConfirmacaoDeEntrega");
                Notificar("DispensaConfirmacao");
            }
        }

        [Persist(Field = "arquivo_xml")]
        [Atualizavel]
        public string ArquivoXml { get; set; }

        /// <summary>
        /// These three SEFAZ values have no Persist attribute, unlike the fields around them, so no
        /// column is bound to them here.
        /// </summary>
        [Atualizavel]
        public string NumeroReciboSefaz { get; set; }

        [Atualizavel]
        public string CodigoSituacaoSefaz { get; set; }

        [Atualizavel]
        public string MotivoRejeicaoSefaz { get; set; }

        /// <summary>
        /// The stored value is an int kept in isSaida. IsSaida and IsEntrada are notified because
        /// both are read from this same number.
        /// </summary>
        [Persist(Field = "is_saida")]
        [Atualizavel]
        public int TipoDeNotaFiscal
        {
            get { return isSaida; }
            set
            {
                if (isSaida == value) return;

                isSaida = value;
                Notificar("IsSaida");
                Notificar("IsEntrada");
                Notificar("TipoDeNotaFiscal");
            }
        }

        [Persist(Field = "finalidade")]
        [Atualizavel]
        public int? Finalidade
        {
            get { return finalidade; }
            set
            {
                if (finalidade == value) return;

                finalidade = value;
                // Finalidade drives the devolution checks, so each setter call that changes it
                // also notifies IsDevolucao and IsDevolucaoDeAtivoImobilizado.
                Notificar("IsDevolucao");
                Notificar("IsDevolucaoDeAtivoImobilizado");
                Notificar("Finalidade");
            }
        }

        [Persist(Field = "consumidor_final")]
        [Atualizavel]
        public int? IsConsumidorFinal
        {
            // Nullable int rather than bool, so null, zero and any other number stay distinct
            // values.
            get { return isConsumidorFinal; }
            set
            {
                if (isConsumidorFinal == value) return;

                isConsumidorFinal = value;
                Notificar("IsConsumidorFinal");
            }
        }

        [Persist(Field = "informacoes_adicionais_fisco")]
        [Atualizavel]
        public string InformacoesAdicionaisFisco { get; set; }

        [Persist(Field = "informacoes_complementares")]
        [Atualizavel]
        public string InformacoesComplementares { get; set; }

        [Persist(Field = "id_transportadora")]
        [Atualizavel]
        public int? IdTransportadora { get; set; }

        [Persist(Field = "veiculo_placa")]
        [Atualizavel]
        public string PlacaDoVeiculo { get; set; }

        [Persist(Field = "veiculo_uf")]
        [Atualizavel]
        public int? IdUnidadeDaFederacaoDoVeiculo
        {
            get { return idUnidadeDaFederacaoDoVeiculo; }
            set
            {
                if (idUnidadeDaFederacaoDoVeiculo == value) return;

                idUnidadeDaFederacaoDoVeiculo = value;
                Notificar("UnidadeDaFederacaoDoVeiculo");
                Notificar("IdUnidadeDaFederacaoDoVeiculo");

                unidadeDaFederacaoDoVeiculo = null;
            }
        }

        [Persist(Field = "reboque_placa")]
        [Atualizavel]
        public string PlacaDoReboque { get; set; }

        [Persist(Field = "reboque_uf")]
        [Atualizavel]
        public int? IdUnidadeDaFederacaoDoReboque
        {
            get { return idUnidadeDaFederacaoDoReboque; }
            set
            {
                if (idUnidadeDaFederacaoDoReboque == value) return;

                idUnidadeDaFederacaoDoReboque = value;
                Notificar("UnidadeDaFederacaoDoReboque");
                Notificar("IdUnidadeDaFederacaoDoReboque");

                unidadeDaFederacaoDoReboque = null;
            }
        }

        [Persist(Field = "modalidade_frete")]
        [Atualizavel]
        public int? ModalidadeFrete { get; set; }

        [Persist(Field = "situacao_nfe")]
        [Atualizavel]
        public string SituacaoNFe { get; set; }

        [Persist(Field = "id_pedido")]
        [Atualizavel]
        public int? IdPedido
        {
            get { return idPedido; }
            set
            {
                if (idPedido == value) return;

                idPedido = value;
                Notificar("Pedido");
                Notificar("IdPedido");

                pedido = null;
            }
        }

        [Persist(Field = "id_local_de_entrega")]
        [Atualizavel]
        public int? IdLocalDeEntrega { get; set; }

        public EmpresaBO Empresa
        {
            get
            {
                // Returns the cached company without querying again. Only a change of IdEmpresa
                // empties this cache.
                if (empresa != null) return empresa;

                // When IdEmpresa was never set, the lookup runs with the default id 0. If that
                // finds nothing, the message reads "Empresa 0 não encontrado".
                empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);

                if (empresa == null)
                    throw new Exception(string.Format("Empresa {0} não encontrado", idEmpresa));

                // A repository already attached to the loaded object is kept. Otherwise it
                // receives this object's repository, so its own lazy getters can query through the
                // same source.
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }

        public TipoDeNotaFiscalDeSaidaVO Tipo
        {
            get
            {
                // Tipo is resolved through the static TipoDeNotaFiscalDeSaidaVO.Tipo lookup, not
                // through the repository, so no Repositorio is assigned to it.
                if (tipo != null) return tipo;

                tipo = TipoDeNotaFiscalDeSaidaVO.Tipo(idTipo);
                if (tipo == null) throw new Exception("Tipo de nota não encontrado!");

                return tipo;
            }
        }

        public NaturezaDeOperacaoBO NaturezaDeOperacao
        {
            get
            {
                if (naturezaDeOperacao != null) return naturezaDeOperacao;

                // Unlike the nullable links, this id is always queried, even when it is the
                // default 0. Not finding a record is an error here, not an empty result.
                naturezaDeOperacao = repositorio.NaturezasDeOperacoes.Consulta(idNaturezaDeOperacao);
                if (naturezaDeOperacao == null) throw new Exception("Natureza de operação não encontrada!");

                naturezaDeOperacao.Repositorio = naturezaDeOperacao.Repositorio ?? repositorio;
                return naturezaDeOperacao;
            }
        }

        public ClienteFornecedorBO Cliente
        {
            get
            {
                if (cliente != null) return cliente;

                cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
                if (cliente == null) throw new Exception("Cliente não encontrado");

                cliente.Repositorio = cliente.Repositorio ?? repositorio;
                return cliente;
            }
        }

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                // The cache is checked before the id. This returns null for a null id only because
                // the IdAnoAgricola setter emptied the cache when the id was cleared.
                if (anoAgricola != null) return anoAgricola;

                if (idAnoAgricola == null) return null;
                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola.Value);

                if (anoAgricola == null)
                    throw new Exception("Ano agrícola não encontrada!");

                anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;
                return anoAgricola;
            }
        }

        public InscricaoEstadualBO InscricaoEstadual
        {
            get
            {
                // Here the id is checked before the cache, so a null IdInscricaoEstadual returns
                // null even if an object were still cached.
                if (idInscricaoEstadual == null) return null;
                if (inscricaoEstadual != null) return inscricaoEstadual;

                inscricaoEstadual = repositorio.InscricoesEstaduais.Consulta(idInscricaoEstadual.Value);

                if (inscricaoEstadual == null)
                    throw new Exception("Inscrição estadual não encontrada!");

                inscricaoEstadual.Repositorio = inscricaoEstadual.Repositorio ?? repositorio;
                return inscricaoEstadual;
            }
        }

        public UnidadeDaFederacaoBO UnidadeDaFederacaoDoVeiculo
        {
            get
            {
                if (unidadeDaFederacaoDoVeiculo != null) return unidadeDaFederacaoDoVeiculo;

                // Optional link: a null UF id yields null without a query. A non-null id that
                // matches nothing throws.
                if (idUnidadeDaFederacaoDoVeiculo == null) return null;

                unidadeDaFederacaoDoVeiculo = repositorio.UnidadesDaFederacao.ConsultaUnidade(idUnidadeDaFederacaoDoVeiculo.Value);
                if (unidadeDaFederacaoDoVeiculo == null) throw new Exception("Unidade da federação do veículo não encontrada!");

                unidadeDaFederacaoDoVeiculo.Repositorio = unidadeDaFederacaoDoVeiculo.Repositorio ?? repositorio;
                return unidadeDaFederacaoDoVeiculo;
            }
        }

        public UnidadeDaFederacaoBO UnidadeDaFederacaoDoReboque
        {
            get
            {
                if (unidadeDaFederacaoDoReboque != null) return unidadeDaFederacaoDoReboque;

                if (idUnidadeDaFederacaoDoReboque == null) return null;

                unidadeDaFederacaoDoReboque = repositorio.UnidadesDaFederacao.ConsultaUnidade(idUnidadeDaFederacaoDoReboque.Value);
                if (unidadeDaFederacaoDoReboque == null) throw new Exception("Unidade da federação do reboque não encontrada!");

                unidadeDaFederacaoDoReboque.Repositorio = unidadeDaFederacaoDoReboque.Repositorio ?? repositorio;
                return unidadeDaFederacaoDoReboque;
            }
        }

        public PedidoDeVendaBO Pedido
        {
            get
            {
                if (pedido != null) return pedido;
                // The exception message includes the requested id, for example "Pedido de venda 42
                // não encontrado!" when id 42 has no record.
                if (idPedido == null) return null;

                pedido = repositorio.PedidosDeVenda.ConsultaPedido(idPedido.Value);
                if (pedido == null) throw new Exception($"Pedido de venda {idPedido} não encontrado!");

                pedido.Repositorio = pedido.Repositorio ?? repositorio;
                return pedido;
            }
        }

        public ConfirmacaoDeEntregaBO ConfirmacaoDeEntrega
        {
            get
            {
                if (confirmacaoDeEntrega != null) return confirmacaoDeEntrega;
                // When confirmation is waived and nothing is cached yet, this returns null without
                // querying.
                if (DispensaConfirmacao) return null;

                // Looked up by this invoice's own Id, not by a stored foreign key. A null result
                // is neither cached nor treated as an error, so every later read repeats the query
                // until a confirmation exists.
                confirmacaoDeEntrega = repositorio.ConfirmacoesDeEntrega.ConsultaConfirmacaoDaNota(this.Id);

                if (confirmacaoDeEntrega != null)
                    confirmacaoDeEntrega.Repositorio = confirmacaoDeEntrega.Repositorio ?? repositorio;

                return confirmacaoDeEntrega;
            }
        }

        public List<ConfirmacaoDeEntregaBO.ApropriacaoPorContrato> Apropriacoes
        {
            get
            {
                // A new list is built on every read, so adding to the result does not change the
                // invoice.
                var listaDeApropriacoes = new List<ConfirmacaoDeEntregaBO.ApropriacaoPorContrato>();

                foreach (var item in Itens)
                {
                    // Items with no confirmation item, or whose confirmation item has no contract
                    // appropriations, add nothing. Only the appropriations of the remaining items
                    // are concatenated, in item order.
                    if (item.ItemDeConfirmacaoDeEntrega == null || !item.ItemDeConfirmacaoDeEntrega.ApropriacoesAContratos.Any()) continue;
                    if (!item.ItemDeConfirmacaoDeEntrega.ApropriacoesAContratos.Any()) continue;

                    listaDeApropriacoes.AddRange(item.ItemDeConfirmacaoDeEntrega.ApropriacoesAContratos);
                }

                return listaDeApropriacoes;
            }
        }

        public PesagemBO Pesagem
        {
            get
            {
                if (pesagem != null) return pesagem;

                if (idPesagem == null) return null;

                // Uses the IdPesagem property rather than the field. Both hold the same value
                // here, and it is non-null after the check above.
                pesagem = repositorio.Pesagens.ConsultaPesagem(IdPesagem.Value);

                if (pesagem == null)
                    throw new Exception("Pesagem não encontrada!");

                pesagem.Repositorio = pesagem.Repositorio ?? repositorio;
                return pesagem;
            }
        }

        public ContaContabilBO ContaCmvGeral
        {
            get
            {
                if (contaCmvGeral != null) return contaCmvGeral;

                // The account comes from a parameter key rather than from a field on the invoice.
                // Every invoice instance loads it once on first read and caches its own copy.
                contaCmvGeral = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CMV");
                if (contaCmvGeral == null) throw new Exception("Conta contábil para débito do CMV não encontrada!");

                contaCmvGeral.Repositorio = contaCmvGeral.Repositorio ?? repositorio;
                return contaCmvGeral;
            }
        }

        public List<FaturaBO> Faturas
        {
            get
            {
                if (faturas != null) return faturas;

                // Faturas are queried by this invoice's Id on first read. The result is returned
                // without a null check, and a null result is not cached, so a later read queries
                // again.
                faturas = repositorio.Faturas.ListaFaturasDeNotaFiscalDeSaida(this.Id);

                return faturas;
            }
        }

        public decimal ValorTotalDasDuplicatas
        {
            get
            {
                decimal valorTotalDasDuplicatas;
                // Any exception while reading or summing Duplicatas is swallowed and the total
                // becomes zero. For example, duplicates of 100.00 and 250.50 give 350.50, while a
                // failure gives 0.
                try
                {
                    valorTotalDasDuplicatas = Duplicatas.Select(d => d.ValorPrincipal).Sum();
                }
                catch
                {
                    valorTotalDasDuplicatas = decimal.Zero;
                }

                return valorTotalDasDuplicatas;
            }
        }

        /// <summary>
        /// Both filters re-evaluate Itens on each read and return a new list. The lavoura filter
        /// skips items whose LavourasDeOrigem is null or empty.
        /// </summary>
        public List<Item> ItensComIndicacaoDeLocalDeArmazenagem { get { return Itens.Where(i => i.IdLocalDeArmazenagem != null).ToList(); } }

        public List<Item> ItensComIndicacaoDeLavouraDeOrigem { get { return Itens.Where(i => (i.LavourasDeOrigem != null) && i.LavourasDeOrigem.Any()).ToList(); } }
    }
}
