/*
 * Keeps a material requisition's header fields, its material items and its linked service orders.
 * It lazily loads the related storage location, cost center, crop fields and stock movements
 * through the shared repositorio field. It also turns withdrawal and return DTOs first into stock
 * movements and then into accounting entries. Atualiza copies a DTO into the header and rebuilds
 * both child lists. GeraBaixasDeEstoque or GeraEntradasEmEstoque builds the movements, and the
 * matching Contabiliza method takes those movements with the same DTO and pairs them by item and
 * lot. Child Item and Ordem objects subscribe to the requisition's PropertyChanged event, so later
 * Id and Repositorio changes reach them.
 */
using Constants.Enums;

namespace Domain.Estoques
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using DataTransfer.DTO;
    using Domain.Administracao;
    using Domain.ContabilidadeGerencial;
    using Domain.ControleAgricola;
    using Domain.PlanejamentoAgricola;

    public class RequisicaoDeMaterialBO : BasicBO
    {
        #region Campos privados

        /// <summary>
        /// Backing id for LocalDeArmazenagem; the lazy getter queries the repository with this
        /// value.
        /// </summary>
        private int idLocalDeArmazenagem;
        /// <summary>
        /// Nullable on purpose. When it is null, CentroDeCusto returns null and both accounting
        /// methods split values across Lavouras instead of using one cost center.
        /// </summary>
        private int? idCentroDeCusto;

        /// <summary>
        /// Cache for LocalDeArmazenagem. The IdLocalDeArmazenagem setter clears it, so a changed id
        /// reloads on the next read.
        /// </summary>
        private LocalDeArmazenagemBO localDeArmazenagem;
        /// <summary>
        /// Cache for CentroDeCusto, cleared by the IdCentroDeCusto setter.
        /// </summary>
        private CentroDeCustoBO centroDeCusto;
        /// <summary>
        /// Filled on the first read of Lavouras from the orders present at that moment. Nothing in
        /// this class clears it afterwards.
        /// </summary>
        private List<LavouraBO> lavouras;
        /// <summary>
        /// Cache for MovimentosDeEstoque, loaded once by origin name and this Id and then kept.
        /// </summary>
        private List<MovimentoDeEstoqueBO> movimentosDeEstoque;

        // Campos para serem representados por propriedades automaticas
        #region Campos para representar propriedades automatizadas

        private string _nomeRequisitante;
        private string _numeroOS;
        private int? _idAprovador;
        private int _idAnoAgricola;
        private DateTime _dataDeEmissao;
        private string _situacao;
        private string _observacao;
        private string _origem;

        #endregion Campos para representar propriedades automatizadas

        #endregion Campos privados

        #region Propriedades (auto)

        #region Propriedades para representar propriedades automatizadas

        public int IdLocalDeArmazenagem
        {
            get
            {
                return this.idLocalDeArmazenagem;
            }

            set
            {
                // Equal values return early, so no PropertyChanged fires and the cached location
                // survives.
                if (this.idLocalDeArmazenagem == value)
                {
                    return;
                }

                this.idLocalDeArmazenagem = value;
                // Both the navigation label and the id label are raised, so listeners keyed on
                // either one see the change.
                this.OnPropertyChanged(JsonLabels.LocalDeArmazenagem);
                this.OnPropertyChanged(JsonLabels.IdLocalDeArmazenagem);
                // Dropping the cache makes the next LocalDeArmazenagem read query the repository
                // for the new id.
                this.localDeArmazenagem = null;
            }
        }

        public int? IdCentroDeCusto
        {
            get
            {
                return this.idCentroDeCusto;
            }

            set
            {
                if (this.idCentroDeCusto == value)
                {
                    return;
                }

                this.idCentroDeCusto = value;
                this.OnPropertyChanged(JsonLabels.CentroDeCusto);
                this.OnPropertyChanged(JsonLabels.IdCentroDeCusto);
                // Clearing the cache means CentroDeCusto either reloads for the new id or returns
                // null when the id was set to null.
                this.centroDeCusto = null;
            }
        }

        /// <summary>
        /// This and the simple properties below share one pattern. The setter returns early on an
        /// equal value (strings compare by content), and otherwise stores the value and raises
        /// PropertyChanged under its JsonLabels name.
        /// </summary>
        public string NomeRequisitante
        {
            get
            {
                return this._nomeRequisitante;
            }

            set
            {
                if (this._nomeRequisitante == value)
                {
                    return;
                }

                this._nomeRequisitante = value;
                this.OnPropertyChanged(JsonLabels.NomeRequisitante);
            }
        }

        public string NumeroOS
        {
            get
            {
                return this._numeroOS;
            }

            set
            {
                if (this._numeroOS == value)
                {
                    return;
                }

                this._numeroOS = value;
                this.OnPropertyChanged(JsonLabels.NumeroOS);
            }
        }

        public int? IdAprovador
        {
            get
            {
                return this._idAprovador;
            }

            set
            {
                if (this._idAprovador == value)
                {
                    return;
                }

                this._idAprovador = value;
                this.OnPropertyChanged(JsonLabels.IdAprovador);
            }
        }

        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }

            set
            {
                if (this._idAnoAgricola == value)
                {
                    return;
                }

                this._idAnoAgricola = value;
                this.OnPropertyChanged(JsonLabels.IdAnoAgricola);
            }
        }

        public DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }

            set
            {
                if (this._dataDeEmissao == value)
                {
                    return;
                }

                this._dataDeEmissao = value;
                this.OnPropertyChanged(JsonLabels.DataDeEmissao);
            }
        }

        public string Situacao
        {
            get
            {
                return this._situacao;
            }

            set
            {
                if (this._situacao == value)
                {
                    return;
                }

                this._situacao = value;
                this.OnPropertyChanged(JsonLabels.Situacao);
            }
        }

        public string Observacao
        {
            get
            {
                return this._observacao;
            }

            set
            {
                if (this._observacao == value)
                {
                    return;
                }

                this._observacao = value;
                this.OnPropertyChanged(JsonLabels.Observacao);
            }
        }

        public string Origem
        {
            get
            {
                return this._origem;
            }

            set
            {
                if (this._origem == value)
                {
                    return;
                }

                this._origem = value;
                this.OnPropertyChanged(JsonLabels.Origem);
            }
        }

        #endregion Propriedades para representar propriedades automatizadas

        #endregion Propriedades (auto)

        #region Propriedades (manuais)

        /// <summary>
        /// Read-only and lazy. The first read queries by idLocalDeArmazenagem and caches the
        /// result, and a missing location throws instead of returning null. Both accounting methods
        /// read IdEmpresa through it.
        /// </summary>
        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (this.localDeArmazenagem != null)
                {
                    return this.localDeArmazenagem;
                }

                this.localDeArmazenagem = this.repositorio.LocaisDeArmazenagem.ConsultaLocal(this.idLocalDeArmazenagem);

                if (this.localDeArmazenagem == null)
                {
                    throw new Exception(string.Format("Local de armazenagem {0} não encontrado!", this.idLocalDeArmazenagem));
                }

                // The requisition's repository is given to the loaded location only when it has
                // none of its own, so an existing one is kept.
                this.localDeArmazenagem.Repositorio = this.localDeArmazenagem.Repositorio ?? this.repositorio;

                return this.localDeArmazenagem;
            }
        }

        public CentroDeCustoBO CentroDeCusto
        {
            get
            {
                if (this.centroDeCusto != null)
                {
                    return this.centroDeCusto;
                }

                // With no id there is nothing to load. Null is returned without caching, so every
                // such read skips the repository.
                if (!this.idCentroDeCusto.HasValue)
                {
                    return null;
                }

                this.centroDeCusto = this.repositorio.CentrosDeCustos.Consulta(this.idCentroDeCusto.Value);

                if (this.centroDeCusto == null)
                {
                    // A set id that the repository cannot resolve throws, which separates "no cost
                    // center" from "unknown cost center".
                    throw new Exception(string.Format("Centro de custo {0} não encontrado!", this.idCentroDeCusto.Value));
                }

                this.centroDeCusto.Repositorio = this.centroDeCusto.Repositorio ?? this.repositorio;

                return this.centroDeCusto;
            }
        }

        /// <summary>
        /// Built from the service orders, not from a stored list. Each Ordem resolves its
        /// OrdemDeServico, which may query and throw when not found. The crop-field ids of all
        /// orders are then gathered into one list for a single repository call.
        /// </summary>
        public List<LavouraBO> Lavouras
        {
            get
            {
                if (this.lavouras != null)
                {
                    return this.lavouras;
                }

                var idLavouras = new List<int>();

                foreach (var ordem in this.Ordens)
                {
                    // An id that appears in several orders is added once per order, because no
                    // Distinct is applied here.
                    idLavouras.AddRange(ordem.OrdemDeServico.Lavouras.Select(l => l.IdLavoura));
                }

                // With no orders, or orders without crop fields, an empty list is used without
                // querying. The accounting split later sees a total area of zero and throws.
                this.lavouras = idLavouras.Any() ? this.repositorio.Lavouras.ListaLavouras(idLavouras) : new List<LavouraBO>();
                this.repositorio.Associa(this.lavouras);

                return this.lavouras;
            }
        }

        /// <summary>
        /// Loads the movements whose origin is "RequisicaoDeMateriais" and whose origin id is this
        /// Id. These are the same two values the generated movements carry. The result is cached
        /// after the first read.
        /// </summary>
        public List<MovimentoDeEstoqueBO> MovimentosDeEstoque
        {
            get
            {
                if (this.movimentosDeEstoque != null)
                {
                    return this.movimentosDeEstoque;
                }

                this.movimentosDeEstoque = this.repositorio.MovimentosDeEstoque.ListaMovimentos("RequisicaoDeMateriais", this.Id);
                this.repositorio.Associa(this.movimentosDeEstoque);

                return this.movimentosDeEstoque;
            }
        }

        /// <summary>
        /// Itens de material da requisição
        /// </summary>
        /// <returns>Lista</returns>
        public List<Item> Itens { get; private set; } = new List<Item>();

        /// <summary>
        /// Private setter: orders enter through AdicionaOrdem so that each one gets wired to the
        /// requisition's events.
        /// </summary>
        public List<Ordem> Ordens { get; private set; } = new List<Ordem>();

        #endregion Propriedades (manuais)

        /// <summary>
        /// Adiciona um item à requisição
        /// </summary>
        /// <param name="item">Item para adicao</param>
        public void AdicionaItem(Item item)
        {
            this.Itens.Add(item);

            // The item takes the current Id now and follows later Id and Repositorio changes
            // through the subscription below.
            item.IdRequisicaoDeMaterial = this.Id;
            item.Repositorio = this.repositorio;
            // Adding the same item twice puts it in the list twice and subscribes its handler
            // twice.
            this.PropertyChanged += new PropertyChangedEventHandler(item.RequisicaoChanged);
        }

        /// <summary>
        /// Mirrors AdicionaItem for service orders: it adds the order, stamps this Id and
        /// repository, and subscribes the order's RequisicaoChanged.
        /// </summary>
        public void AdicionaOrdem(Ordem ordem)
        {
            this.Ordens.Add(ordem);

            ordem.IdRequisicaoDeMaterial = this.Id;
            ordem.Repositorio = this.repositorio;
            this.PropertyChanged += new PropertyChangedEventHandler(ordem.RequisicaoChanged);
        }

        /// <summary>
        /// Adds each item through AdicionaItem, so every one is stamped and subscribed.
        /// </summary>
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                this.AdicionaItem(item);
            }
        }

        /// <summary>
        /// Adds each order through AdicionaOrdem, so every one is stamped and subscribed.
        /// </summary>
        public void AdicionaOrdens(IEnumerable<Ordem> ordens)
        {
            foreach (var ordem in ordens)
            {
                this.AdicionaOrdem(ordem);
            }
        }

        /// <summary>
        /// Remove um item da requisição
        /// </summary>
        /// <param name="item">Item para remocao</param>
        public void RemoveItem(Item item)
        {
            // A new delegate for the same instance method and target compares equal to the one
            // subscribed, so this removes one matching subscription.
            this.PropertyChanged -= new PropertyChangedEventHandler(item.RequisicaoChanged);
            this.Itens.Remove(item);
        }

        /// <summary>
        /// Unsubscribes the order first, then removes its first occurrence from Ordens.
        /// </summary>
        public void RemoveOrdem(Ordem ordem)
        {
            this.PropertyChanged -= new PropertyChangedEventHandler(ordem.RequisicaoChanged);
            this.Ordens.Remove(ordem);
        }

        public void RemoveItens()
        {
            // A copy is iterated because RemoveItem changes Itens, and enumerating the live list
            // while removing would throw InvalidOperationException.
            var itens = this.Itens.ToList();
            foreach (var item in itens)
            {
                this.RemoveItem(item);
            }
        }

        public void RemoveOrdens()
        {
            // Same copy-then-remove approach as RemoveItens, for the same reason.
            var ordens = this.Ordens.ToList();
            foreach (var ordem in ordens)
            {
                this.RemoveOrdem(ordem);
            }
        }

        /// <summary>
        /// Header values go through the property setters, so only changed values raise
        /// PropertyChanged, and a changed location or cost-center id clears its cache. Items and
        /// orders are not merged: all current children are unsubscribed and dropped, and new ones
        /// are built from the DTO.
        /// </summary>
        public void Atualiza(RequisicaoDeMaterialDTO requisicaoDTO)
        {
            this.DataDeEmissao = requisicaoDTO.DataDeEmissao;
            this.IdAnoAgricola = requisicaoDTO.IdAnoAgricola;
            this.IdAprovador = requisicaoDTO.IdAprovador;
            this.IdCentroDeCusto = requisicaoDTO.IdCentroDeCusto;
            this.IdLocalDeArmazenagem = requisicaoDTO.IdLocalDeArmazenagem;
            this.NomeRequisitante = requisicaoDTO.NomeRequisitante;
            this.NumeroOS = requisicaoDTO.NumeroOS;
            this.Observacao = requisicaoDTO.Observacao;
            this.Origem = requisicaoDTO.Origem;
            this.Situacao = requisicaoDTO.Situacao;
            this.TimeStamp = requisicaoDTO.TimeStamp;

            // Atualiza itens
            this.RemoveItens();

            // IdLote comes from the nested Lote object and is null when the DTO line has no lot.
            foreach (RequisicaoDeMaterialDTO.Item itemDTO in requisicaoDTO.Itens)
            {
                var item = new Item
                {
                    Destino = itemDTO.Destino,
                    Especialidade = itemDTO.Especialidade,
                    Id = itemDTO.Id,
                    IdContaDebito = itemDTO.IdContaDebito,
                    IdItemDeEstoque = itemDTO.IdItemDeEstoque,
                    IdItemDeImobilizado = itemDTO.IdItemDeImobilizado,
                    IdLote = itemDTO.Lote?.Id,
                    IdRequisicaoDeMaterial = itemDTO.IdRequisicaoDeMaterial,
                    IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida,
                    LeituraHorimetro = itemDTO.LeituraHorimetro,
                    Quantidade = itemDTO.Quantidade
                };

                // AdicionaItem overwrites the IdRequisicaoDeMaterial copied from the DTO with
                // this.Id and subscribes the new item.
                this.AdicionaItem(item);
            }

            // Atualiza ordens
            this.RemoveOrdens();

            // Orders are rebuilt the same way as items: fresh instances from the DTO, then
            // AdicionaOrdem stamps this Id.
            foreach (RequisicaoDeMaterialDTO.Ordem ordemDTO in requisicaoDTO.Ordens)
            {
                var ordem = new Ordem
                {
                    Id = ordemDTO.Id,
                    IdOrdemDeServico = ordemDTO.IdOrdemDeServico,
                    IdRequisicaoDeMaterial = ordemDTO.IdRequisicaoDeMaterial
                };

                this.AdicionaOrdem(ordem);
            }
        }

        /// <summary>
        /// Gera as baixas de estoque dos movimentos da requisição
        /// </summary>
        /// <param name="retiradaDTO">DTO contendo os dados da retirada</param>
        /// <returns>Retorna uma lista com os movimentos de baixa gerados</returns>
        public List<MovimentoDeEstoqueBO> GeraBaixasDeEstoque(RetiradaDeMaterialDTO retiradaDTO)
        {
            // Builds one SAIDA movement per nonzero DTO line, priced from the current balance. The
            // movements are only returned; they are not added to MovimentosDeEstoque here.
            var movimentos = new List<MovimentoDeEstoqueBO>();

            // Distinct item ids allow a single balance query for all lines.
            var itensId = retiradaDTO.Movimentos.Select(m => m.IdItem).Distinct().ToList();
            // Balances are read at this requisition's location as of DateTime.Today, not as of the
            // withdrawal date in retiradaDTO.Data.
            var saldos = this.repositorio.SaldosDeEstoque.ListaSaldos(this.IdLocalDeArmazenagem, itensId, DateTime.Today);
            // Anonymous types compare by value, so a lookup with a new anonymous key of the same
            // shape finds the entry. Two balances with the same item and lot would make
            // ToDictionary throw ArgumentException.
            var dicSaldos = saldos.ToDictionary(
                s => new
                {
                    IdItem = s.IdItem,
                    IdLote = s.IdLote
                });

            // Its Id is stamped on every movement. A null result fails as soon as a nonzero line
            // is reached.
            var usuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();

            //
            // Na nova funcionalidade, as baixas são geradas com data da retirada, portanto não existe o bloqueio
            // do fechamento de estoque neste ponto.
            //

            foreach (var movimentoDTO in retiradaDTO.Movimentos.Where(m => m.Quantidade != 0))
            {
                // Zero-quantity lines are filtered out above and produce no movement. Negative
                // quantities are not filtered.
                var item = this.repositorio.ItensDeEstoque.Consulta(movimentoDTO.IdItem);
                if (item == null)
                {
                    throw new Exception("Item de estoque " + movimentoDTO.NomeDoItem + " não encontrado!");
                }

                // Gives the item this repository only when it has none of its own.
                item.Repositorio = item.Repositorio ?? this.repositorio;

                SaldoDeEstoqueBO saldo = null;
                // Items without a matching item-and-lot balance get a new SaldoDeEstoqueBO, and
                // their cost and value are taken from it.
                if (dicSaldos.ContainsKey(new { IdItem = movimentoDTO.IdItem, IdLote = movimentoDTO.Lote?.Id }))
                {
                    saldo = dicSaldos[new { IdItem = movimentoDTO.IdItem, IdLote = movimentoDTO.Lote?.Id }];
                }
                else
                {
                    saldo = new SaldoDeEstoqueBO(); // Saldo vazio
                }

                // Valor takes the whole balance value when the withdrawal reaches or exceeds the
                // balance quantity, and otherwise quantity times average cost rounded to 2 places.
                // Example: balance 10 units worth 125.00 at 12.5 each. Withdrawing 4 gives 50.00,
                // while withdrawing 10 or 12 gives 125.00. Origin "RequisicaoDeMateriais" with
                // IdOrigem = this.Id matches the query in MovimentosDeEstoque.
                var movimento = new MovimentoDeEstoqueBO()
                {
                    CustoMedio = saldo.CustoMedio,
                    DataEHora = DateTime.Now,
                    DataReferencia = retiradaDTO.Data,
                    Historico = string.Format("RETIRADA CFME REQUISIÇÃO NR. {0}", retiradaDTO.IdRequisicaoDeMaterial),
                    IdItem = movimentoDTO.IdItem,
                    IdLocal = this.IdLocalDeArmazenagem,
                    IdOrigem = this.Id,
                    IdPesagem = movimentoDTO.IdPesagem,
                    IdUnidadeDeMedida = item.IdUnidade,
                    IdUnidadeDeVolume = item.IdUnidade,
                    IdUsuario = usuario.Id,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = movimentoDTO.Quantidade,
                    IdLote = movimentoDTO.Lote?.Id,
                    Origem = "RequisicaoDeMateriais",
                    Quantidade = movimentoDTO.Quantidade,
                    Repositorio = this.repositorio,
                    Valor = movimentoDTO.Quantidade >= saldo.Quantidade ? saldo.Valor : decimal.Round(movimentoDTO.Quantidade * saldo.CustoMedio, 2)
                };

                // One movement per nonzero line. The Contabiliza method later pairs them with DTO
                // lines by item and lot.
                movimentos.Add(movimento);
            }

            return movimentos;
        }

        /// <summary>
        /// Gera as entradas no estoque dos movimentos da devolução da requisição
        /// </summary>
        /// <param name="devolucaoDTO">DTO contendo os dados da devolução</param>
        /// <returns>Retorna uma lista com os movimentos de entrada gerados</returns>
        public List<MovimentoDeEstoqueBO> GeraEntradasEmEstoque(DevolucaoDeMaterialDTO devolucaoDTO)
        {
            // Builds one ENTRADA movement per nonzero return line, priced at the average cost of
            // what is still out under this requisition.
            var movimentos = new List<MovimentoDeEstoqueBO>();

            // The session user's Id is stamped on every movement, as in GeraBaixasDeEstoque.
            var usuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();

            //
            // Na nova funcionalidade, as entradas são geradas com data da devolução, portanto não existe o bloqueio
            // do fechamento de estoque neste ponto.
            //

            foreach (var movimentoDTO in devolucaoDTO.Movimentos.Where(m => m.Quantidade != 0))
            {
                // Each return line reloads its stock item and throws when the repository does not
                // find it.
                var item = this.repositorio.ItensDeEstoque.Consulta(movimentoDTO.IdItem);
                if (item == null)
                {
                    throw new Exception("Item de estoque " + movimentoDTO.NomeDoItem + " não encontrado!");
                }

                item.Repositorio = item.Repositorio ?? this.repositorio;

                // Uses the cached MovimentosDeEstoque and filters by item only, so movements of
                // every lot of the item count together.
                var movimentosDeRetirada = this.MovimentosDeEstoque.Where(m => m.IdItem == movimentoDTO.IdItem).ToList();
                if (!movimentosDeRetirada.Any())
                {
                    throw new Exception("Material " + item.Nome + " sem movimento!");
                }

                // SAIDA counts as withdrawn and any other nature as given back. Example: 10
                // withdrawn and 3 returned earlier leaves a net 7.
                var quantidadeRetirada = movimentosDeRetirada.Sum(m => m.Natureza == "SAIDA" ? m.Quantidade : -m.Quantidade);
                var valorRetirada = movimentosDeRetirada.Sum(m => m.Natureza == "SAIDA" ? m.Valor : -m.Valor);

                // With net 7, a return of 7 passes and a return of 8 throws. A net of zero or less
                // also throws, which keeps the division below from seeing zero.
                if (quantidadeRetirada <= 0 || movimentoDTO.Quantidade > quantidadeRetirada)
                {
                    throw new Exception("Devolução do material " + item.Nome + " excede a quantidade retirada");
                }

                // Example: 10 units withdrawn for 125.00, with 3 returned for 37.50, leaves 7
                // units and 87.50, which is 12.5 per unit. Returning 2 units then gives Valor
                // 25.00.
                var custoMedio = valorRetirada / quantidadeRetirada;

                // CustoMedio is stored rounded to 4 places, but Valor uses the unrounded cost.
                // Example: 100.00 over 3 units stores 33.3333, and 1 unit is valued at 33.33.
                var movimento = new MovimentoDeEstoqueBO()
                {
                    CustoMedio = decimal.Round(custoMedio, 4),
                    DataEHora = DateTime.Now,
                    DataReferencia = devolucaoDTO.Data,
                    Historico = string.Format("DEVOLUÇÃO CFME REQUISIÇÃO NR. {0}", this.Id),
                    IdItem = movimentoDTO.IdItem,
                    IdLocal = this.IdLocalDeArmazenagem,
                    IdOrigem = this.Id,
                    IdPesagem = movimentoDTO.IdPesagem,
                    IdUnidadeDeMedida = item.IdUnidade,
                    IdUnidadeDeVolume = item.IdUnidade,
                    IdUsuario = usuario.Id,
                    Multiplo = 1,
                    Natureza = "ENTRADA",
                    NumeroDeVolumes = movimentoDTO.Quantidade,
                    IdLote = movimentoDTO.Lote?.Id,
                    Origem = "RequisicaoDeMateriais",
                    Quantidade = movimentoDTO.Quantidade,
                    Repositorio = this.repositorio,
                    Valor = decimal.Round(movimentoDTO.Quantidade * custoMedio, 2)
                };

                movimentos.Add(movimento);
            }

            return movimentos;
        }

        /// <summary>
        /// Gera os lançamentos contábeis de um conjunto de baixas de estoque de uma requisição
        /// </summary>
        /// <param name="retirada">a retirada em questão</param>
        /// <param name="baixasDeEstoque">as saídas já geradas</param>
        /// <returns>Retorna uma lista com os lançamentos contábeis gerados</returns>
        public List<LancamentoContabilBO> ContabilizaBaixasDeEstoque(RetiradaDeMaterialDTO retirada, IEnumerable<MovimentoDeEstoqueBO> baixasDeEstoque)
        {
            // Pairs each nonzero DTO line with its movement by item and lot and builds one entry
            // per line. Each entry debits the requisition's cost center, or the crop fields split
            // by area, and credits the stock group's ledger account.
            var lancamentos = new List<LancamentoContabilBO>();

            // Keyed by item and lot. Two movements with the same key make ToDictionary throw,
            // which is what happens when the DTO has two nonzero lines for the same item and lot.
            var dicBaixas = baixasDeEstoque.ToDictionary(
                m => new
                {
                    IdItem = m.IdItem,
                    IdLote = m.IdLote
                });

            foreach (var movimentoDTO in retirada.Movimentos.Where(m => m.Quantidade != 0))
            {
                // Every nonzero DTO line needs a movement with the same item and lot, so the
                // movements should be those GeraBaixasDeEstoque built from this same DTO.
                if (!dicBaixas.ContainsKey(new { IdItem = movimentoDTO.IdItem, IdLote = movimentoDTO.Lote?.Id }))
                {
                    throw new Exception("Movimento de estoque de " + movimentoDTO.NomeDoItem + " não encontrado!");
                }

                var baixa = dicBaixas[new { IdItem = movimentoDTO.IdItem, IdLote = movimentoDTO.Lote?.Id }];

                var item = this.repositorio.ItensDeEstoque.Consulta(movimentoDTO.IdItem);
                if (item == null)
                {
                    throw new Exception("Item de estoque " + movimentoDTO.NomeDoItem + " não encontrado!");
                }

                // Items whose stock group has no IdCustoDespesa are rejected before any entry is
                // built.
                if (!item.GrupoDeEstoque.IdCustoDespesa.HasValue)
                {
                    throw new Exception("Conta de custo/despesa não definida para o grupo " + item.GrupoDeEstoque.Nome + "!");
                }

                // IdOrigem links the entry to the movement's Id. The "#,000" format pads to at
                // least three digits with the current culture's group separator, so 7 becomes
                // "007". Reading LocalDeArmazenagem may query the repository and throw.
                var lancamento = new LancamentoContabilBO
                {
                    IdOrigem = baixa.Id,
                    Origem = "MovimentoDeEstoque",
                    DataReferencia = retirada.Data,
                    Historico = string.Format("RETIRADA DE {0:#,##0.####} {1} DE {2} CFME REQUISIÇÃO NR. {3}", movimentoDTO.Quantidade, movimentoDTO.NomeDaUnidade, movimentoDTO.NomeDoItem, this.Id),
                    IdAnoAgricola = this.IdAnoAgricola,
                    IdEmpresa = this.LocalDeArmazenagem.IdEmpresa,
                    NumeroDocumento = retirada.IdRequisicaoDeMaterial.ToString("#,000"),
                    Repositorio = this.repositorio,
                    Valor = baixa.Valor
                };

                // The entry is listed before its partidas are added. The list holds the same
                // object, so the partidas added below show up in it.
                lancamentos.Add(lancamento);

                // With a cost center, one debit carries the full value to that center and its
                // business unit. The debit account comes from the DTO line's IdContaDebito.
                if (this.IdCentroDeCusto.HasValue)
                {
                    var partidaDeDebito = new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = movimentoDTO.IdContaDebito,
                        IdCentroDeCustos = this.IdCentroDeCusto,
                        IdUnidadeDeNegocios = this.CentroDeCusto.IdUnidade,
                        ValorDebito = baixa.Valor
                    };

                    lancamento.AdicionaPartida(partidaDeDebito);
                }
                else
                {
                    // Distribui entre as lavouras
                    var areaTotal = this.Lavouras.Sum(l => l.Area);
                    // Having no crop fields also gives zero here, so the split is stopped before
                    // any division by zero.
                    if (areaTotal == 0)
                    {
                        throw new Exception("Área total das lavouras igual a zero!");
                    }

                    foreach (var lavoura in this.Lavouras)
                    {
                        // Each share is area over total area. Example: three fields of equal area
                        // and a value of 100.00 give 33.33 each, which is 0.01 short of the total.
                        var parcela = lavoura.Area / areaTotal;

                        var partidaDeDebito = new LancamentoContabilBO.Partida()
                        {
                            IdContaContabil = movimentoDTO.IdContaDebito,
                            IdCentroDeCustos = lavoura.IdCentroDeCusto,
                            IdUnidadeDeNegocios = lavoura.CentroDeCusto.IdUnidade,
                            Quantidade = decimal.Round(baixa.Quantidade * parcela, 2),
                            ValorDebito = decimal.Round(baixa.Valor * parcela, 2)
                        };

                        lancamento.AdicionaPartida(partidaDeDebito);
                    }

                    // Only the crop-field debits are in Partidas at this point, because the credit
                    // is added afterwards. AjustaDebitos therefore gets the split debits and the
                    // entry's total value.
                    lancamento.AjustaDebitos(lancamento.Partidas.ToList(), lancamento.Valor.Value);
                }

                // The credit has no cost center and always carries the full movement value.
                var partidaDeCredito = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = item.GrupoDeEstoque.IdContaContabil,
                    ValorCredito = baixa.Valor
                };

                lancamento.AdicionaPartida(partidaDeCredito);

                // Valida runs once all partidas are in place. If it throws, the whole method fails
                // and no list is returned.
                lancamento.Valida();
            }

            return lancamentos;
        }

        /// <summary>
        /// Gera os lançamentos contábeis de uma devolução de estoque de uma requisição
        /// </summary>
        /// <param name="devolucao">a devolução em questão</param>
        /// <param name="entradasEmEstoque">as movimentações efetuadas no estoque</param>
        /// <returns>Retorna uma lista com os lançamentos contábeis gerados</returns>
        public List<LancamentoContabilBO> ContabilizaEntradasEmEstoque(DevolucaoDeMaterialDTO devolucao, IEnumerable<MovimentoDeEstoqueBO> entradasEmEstoque)
        {
            // Mirror of ContabilizaBaixasDeEstoque with the sides swapped. The stock group's
            // account is debited, and the cost center or the crop fields are credited on the DTO
            // line's IdContaDebito.
            var lancamentos = new List<LancamentoContabilBO>();

            // Same item-and-lot keying as in ContabilizaBaixasDeEstoque, so duplicate keys throw
            // here as well.
            var dicDevolucoes = entradasEmEstoque.ToDictionary(
                m => new
                {
                    IdItem = m.IdItem,
                    IdLote = m.IdLote
                });

            foreach (var movimentoDTO in devolucao.Movimentos.Where(m => m.Quantidade != 0))
            {
                // Every nonzero return line needs a movement with the same item and lot.
                if (!dicDevolucoes.ContainsKey(new { IdItem = movimentoDTO.IdItem, IdLote = movimentoDTO.Lote?.Id }))
                {
                    throw new Exception("Movimento de estoque de " + movimentoDTO.NomeDoItem + " não encontrado!");
                }

                var devolucaoDeMaterial = dicDevolucoes[new { IdItem = movimentoDTO.IdItem, IdLote = movimentoDTO.Lote?.Id }];

                var item = this.repositorio.ItensDeEstoque.Consulta(movimentoDTO.IdItem);
                if (item == null)
                {
                    throw new Exception("Item de estoque " + movimentoDTO.NomeDoItem + " não encontrado!");
                }

                if (!item.GrupoDeEstoque.IdCustoDespesa.HasValue)
                {
                    throw new Exception("Conta de custo/despesa não definida para o grupo " + item.GrupoDeEstoque.Nome + "!");
                }

                // NumeroDocumento is taken from this.Id here, while the withdrawal entry uses the
                // DTO's IdRequisicaoDeMaterial.
                var lancamento = new LancamentoContabilBO
                {
                    IdOrigem = devolucaoDeMaterial.Id,
                    Origem = "MovimentoDeEstoque",
                    DataReferencia = devolucao.Data,
                    Historico = string.Format("DEVOLUÇÃO DE {0:#,##0.####} {1} DE {2} CFME REQUISIÇÃO NR. {3}", movimentoDTO.Quantidade, movimentoDTO.NomeDaUnidade, movimentoDTO.NomeDoItem, this.Id),
                    IdAnoAgricola = this.IdAnoAgricola,
                    IdEmpresa = this.LocalDeArmazenagem.IdEmpresa,
                    NumeroDocumento = this.Id.ToString("#,000"),
                    Repositorio = this.repositorio,
                    Valor = devolucaoDeMaterial.Valor
                };

                lancamentos.Add(lancamento);

                // With a cost center, one credit carries the full value to it; otherwise the value
                // is split by area.
                if (this.IdCentroDeCusto.HasValue)
                {
                    var partidaDeCredito = new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = movimentoDTO.IdContaDebito,
                        IdCentroDeCustos = this.IdCentroDeCusto,
                        IdUnidadeDeNegocios = this.CentroDeCusto.IdUnidade,
                        ValorCredito = devolucaoDeMaterial.Valor
                    };

                    lancamento.AdicionaPartida(partidaDeCredito);
                }
                else
                {
                    // Distribui entre as lavouras
                    var areaTotal = this.Lavouras.Sum(l => l.Area);
                    // Zero total area, including having no crop fields, throws before the shares
                    // are computed.
                    if (areaTotal == 0)
                    {
                        throw new Exception("Área total das lavouras igual a zero!");
                    }

                    foreach (var lavoura in this.Lavouras)
                    {
                        // Same area shares as the withdrawal split. Quantity and value are each
                        // rounded to 2 places per field.
                        var parcela = lavoura.Area / areaTotal;

                        var partidaDeCredito = new LancamentoContabilBO.Partida()
                        {
                            IdContaContabil = movimentoDTO.IdContaDebito,
                            IdCentroDeCustos = lavoura.IdCentroDeCusto,
                            IdUnidadeDeNegocios = lavoura.CentroDeCusto.IdUnidade,
                            Quantidade = decimal.Round(devolucaoDeMaterial.Quantidade * parcela, 2),
                            ValorCredito = decimal.Round(devolucaoDeMaterial.Valor * parcela, 2)
                        };

                        lancamento.AdicionaPartida(partidaDeCredito);
                    }

                    // Only the split credits are present when AjustaCreditos runs, because the
                    // stock debit is added afterwards.
                    lancamento.AjustaCreditos(lancamento.Partidas.ToList(), lancamento.Valor.Value);
                }

                var partidaDeDebito = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = item.GrupoDeEstoque.IdContaContabil,
                    ValorDebito = devolucaoDeMaterial.Valor
                };

                // The stock account debit always carries the full movement value.
                lancamento.AdicionaPartida(partidaDeDebito);

                // Valida runs after both sides are added; a failure aborts the whole method.
                lancamento.Valida();
            }

            return lancamentos;
        }

        #region Classe 'Item'

        /// <summary>
        /// Classe que representa um item de requisição de material
        /// </summary>
        public class Item : BasicBO
        {
            #region Fields

            // Campos para serem representados por propriedades automaticas
            private int _idRequisicaoDeMaterial;
            private int _idItemDeEstoque;
            private int? idLote;
            private int _idUnidadeDeMedida;
            private decimal _quantidade;
            private string _destino;
            private int? _idItemDeImobilizado;
            private decimal _leituraHorimetro;
            private string _especialidade;
            private int? _idContaDebito;

            /// <summary>
            /// Cache for Lote, cleared by the IdLote setter.
            /// </summary>
            private LoteDeEstoqueBO lote;

            #endregion Fields

            #region Propriedades (automaticas)

            /// <summary>
            /// Set by the parent's AdicionaItem and kept in step through RequisicaoChanged.
            /// </summary>
            public int IdRequisicaoDeMaterial
            {
                get
                {
                    return this._idRequisicaoDeMaterial;
                }

                set
                {
                    if (this._idRequisicaoDeMaterial == value)
                    {
                        return;
                    }

                    this._idRequisicaoDeMaterial = value;
                    this.OnPropertyChanged(JsonLabels.IdRequisicaoDeMaterial);
                }
            }

            public int IdItemDeEstoque
            {
                get
                {
                    return this._idItemDeEstoque;
                }

                set
                {
                    if (this._idItemDeEstoque == value)
                    {
                        return;
                    }

                    this._idItemDeEstoque = value;
                    this.OnPropertyChanged(JsonLabels.IdItemDeEstoque);
                }
            }

            public int? IdLote
            {
                get
                {
                    return this.idLote;
                }

                set
                {
                    if (this.idLote == value)
                    {
                        return;
                    }

                    this.idLote = value;
                    this.OnPropertyChanged(JsonLabels.Lote);
                    this.OnPropertyChanged(JsonLabels.IdLote);
                    // Clearing the cache makes the next Lote read query for the new lot id.
                    this.lote = null;
                }
            }

            public int IdUnidadeDeMedida
            {
                get
                {
                    return this._idUnidadeDeMedida;
                }

                set
                {
                    if (this._idUnidadeDeMedida == value)
                    {
                        return;
                    }

                    this._idUnidadeDeMedida = value;
                    this.OnPropertyChanged(JsonLabels.IdUnidadeDeMedida);
                }
            }

            public decimal Quantidade
            {
                get
                {
                    return this._quantidade;
                }

                set
                {
                    if (this._quantidade == value)
                    {
                        return;
                    }

                    this._quantidade = value;
                    this.OnPropertyChanged(JsonLabels.Quantidade);
                }
            }

            public string Destino
            {
                get
                {
                    return this._destino;
                }

                set
                {
                    if (this._destino == value)
                    {
                        return;
                    }

                    this._destino = value;
                    this.OnPropertyChanged(JsonLabels.Destino);
                }
            }

            public int? IdItemDeImobilizado
            {
                get
                {
                    return this._idItemDeImobilizado;
                }

                set
                {
                    if (this._idItemDeImobilizado == value)
                    {
                        return;
                    }

                    this._idItemDeImobilizado = value;
                    this.OnPropertyChanged(JsonLabels.IdItemDeImobilizado);
                }
            }

            public decimal LeituraHorimetro
            {
                get
                {
                    return this._leituraHorimetro;
                }

                set
                {
                    if (this._leituraHorimetro == value)
                    {
                        return;
                    }

                    this._leituraHorimetro = value;
                    this.OnPropertyChanged(JsonLabels.LeituraHorimetro);
                }
            }

            public string Especialidade
            {
                get
                {
                    return this._especialidade;
                }

                set
                {
                    if (this._especialidade == value)
                    {
                        return;
                    }

                    this._especialidade = value;
                    this.OnPropertyChanged(JsonLabels.Especialidade);
                }
            }

            public int? IdContaDebito
            {
                get
                {
                    return this._idContaDebito;
                }

                set
                {
                    if (this._idContaDebito == value)
                    {
                        return;
                    }

                    this._idContaDebito = value;
                    this.OnPropertyChanged(JsonLabels.IdContaDebito);
                }
            }

            #endregion Propriedades (automaticas)

            #region Propriedades (manuais)

            /// <summary>
            /// Lazy. Null lot id returns null without querying; otherwise the lot is loaded once,
            /// cached, and given this repository when it has none.
            /// </summary>
            public LoteDeEstoqueBO Lote
            {
                get
                {
                    if (this.lote != null)
                    {
                        return this.lote;
                    }

                    if (!this.idLote.HasValue)
                    {
                        return null;
                    }

                    this.lote = this.repositorio.LotesDeEstoque.ConsultaLote(this.idLote.Value);
                    this.lote.Repositorio = this.lote.Repositorio ?? this.repositorio;

                    return this.lote;
                }
            }

            #endregion Propriedades (manuais)

            #region Métodos

            /// <summary>
            /// Handler subscribed to the owning requisition. It reacts only when the event names
            /// "Id" or "Repositorio", and ignores every other name. The sender must be a
            /// RequisicaoDeMaterialBO, or the as-cast yields null and the member access throws.
            /// </summary>
            public void RequisicaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // Copies the parent's new Id into the foreign key, so an item added before
                        // the requisition's Id changed ends up with the current one.
                        this.IdRequisicaoDeMaterial = (sender as RequisicaoDeMaterialBO).Id;
                        break;

                    case "Repositorio":
                        // Writes the field directly, so no Repositorio notification is raised by
                        // this item itself.
                        this.repositorio = (sender as RequisicaoDeMaterialBO).Repositorio;
                        break;
                }
            }

            #endregion Métodos
        }

        #endregion Classe 'Item'

        #region Classe 'Ordem'

        /// <summary>
        /// Classe que representa uma ordem de serviço de requisição de material
        /// </summary>
        public class Ordem : BasicBO
        {
            #region Campos privados

            private int idOrdemDeServico;
            /// <summary>
            /// Cache for OrdemDeServico, cleared by the IdOrdemDeServico setter.
            /// </summary>
            private OrdemDeServicoBO ordemDeServico;

            // Campos para serem representados por propriedades automaticas
            #region Campos para representar propriedades automatizadas

            private int _idRequisicaoDeMaterial;

            #endregion Campos para representar propriedades automatizadas

            #endregion Campos privados

            #region Propriedades (auto)

            /// <summary>
            /// Set by the parent's AdicionaOrdem and kept in step through RequisicaoChanged.
            /// </summary>
            public int IdRequisicaoDeMaterial
            {
                get
                {
                    return this._idRequisicaoDeMaterial;
                }

                set
                {
                    if (this._idRequisicaoDeMaterial == value)
                    {
                        return;
                    }

                    this._idRequisicaoDeMaterial = value;
                    this.OnPropertyChanged(JsonLabels.IdRequisicaoDeMaterial);
                }
            }

            public int IdOrdemDeServico
            {
                get
                {
                    return this.idOrdemDeServico;
                }

                set
                {
                    if (this.idOrdemDeServico == value)
                    {
                        return;
                    }

                    this.idOrdemDeServico = value;
                    this.OnPropertyChanged(JsonLabels.OrdemDeServico);
                    this.OnPropertyChanged(JsonLabels.IdOrdemDeServico);
                    // Clearing the cache makes the next OrdemDeServico read load the new order.
                    this.ordemDeServico = null;
                }
            }

            #endregion Propriedades (auto)

            #region Propriedades (manuais)

            /// <summary>
            /// Lazy and cached. A missing order throws, which also surfaces through the parent's
            /// Lavouras getter that walks every order.
            /// </summary>
            public OrdemDeServicoBO OrdemDeServico
            {
                get
                {
                    if (this.ordemDeServico != null)
                    {
                        return this.ordemDeServico;
                    }

                    this.ordemDeServico = this.repositorio.OrdensDeServicos.ConsultaOrdem(
                            this.idOrdemDeServico);

                    if (this.ordemDeServico == null)
                    {
                        throw new Exception(string.Format("Ordem de serviço {0} não encontrada!", this.idOrdemDeServico));
                    }

                    this.ordemDeServico.Repositorio =
                            this.ordemDeServico.Repositorio ?? this.repositorio;

                    return this.ordemDeServico;
                }
            }

            #endregion Propriedades (manuais)

            #region Métodos

            /// <summary>
            /// Same handler logic as Item.RequisicaoChanged: only "Id" and "Repositorio" are acted
            /// on, and the sender must be the owning requisition.
            /// </summary>
            public void RequisicaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdRequisicaoDeMaterial = (sender as RequisicaoDeMaterialBO).Id;
                        break;

                    case "Repositorio":
                        this.repositorio = (sender as RequisicaoDeMaterialBO).Repositorio;
                        break;
                }
            }

            #endregion Métodos
        }

        #endregion Classe 'Ordem'
    }
}
