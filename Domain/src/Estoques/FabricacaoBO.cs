/*
 * Represents one production run: the item produced, where it is stored, its optional lot, the
 * quantity made, and the list of raw materials consumed. Lookup properties load related objects
 * from the repository on first read and cache them. The matching Id setters drop that cache and
 * raise change notifications. Atualiza fills the object from a DTO and replaces every raw
 * material. CriaMovimentosDeEstoque then builds one outflow per raw material plus a final inflow
 * for the product, and Contabiliza turns those movements into an accounting entry. Raw-material
 * lines listen to this object's PropertyChanged so they follow changes to its Id and repository.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Domain.Estoques
{
    public class FabricacaoBO : BasicBO
    {
        private DateTime data;
        private int idProduto;
        private int idLocalDeArmazenagemDoProduto;
        private int? idLoteDeProduto;
        private ItemDeEstoqueBO produto;
        private LocalDeArmazenagemBO localDeArmazenagemDoProduto;
        private AnoAgricolaBO anoAgricola;
        private LoteDeEstoqueBO loteDeProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroProducao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidadeDeProduto;

        /// <summary>
        /// The agricultural year is looked up by date, so a new date clears the cached AnoAgricola
        /// and notifies both properties; an unchanged value returns early without notifying.
        /// </summary>
        public DateTime Data { get => data; set { if (DateTime.Equals(data, value)) return; data = value; SetPropertyChanged(nameof(AnoAgricola), nameof(Data)); anoAgricola = null; } }
        public string NumeroProducao { get => numeroProducao; set { if (string.Equals(numeroProducao, value, StringComparison.Ordinal)) return; numeroProducao = value; SetPropertyChanged(nameof(NumeroProducao)); } }
        /// <summary>
        /// Same pattern as the other Id setters: notify the dependent lookup property and clear its
        /// cache, so the next read reloads it for the new id.
        /// </summary>
        public int IdProduto { get => idProduto; set { if (idProduto == value) return; idProduto = value; SetPropertyChanged(nameof(Produto), nameof(IdProduto)); produto = null; } }
        public int IdLocalDeArmazenagemDoProduto { get => idLocalDeArmazenagemDoProduto; set { if (idLocalDeArmazenagemDoProduto == value) return; idLocalDeArmazenagemDoProduto = value; SetPropertyChanged(nameof(LocalDeArmazenagemDoProduto), nameof(IdLocalDeArmazenagemDoProduto)); localDeArmazenagemDoProduto = null; } }
        public int? IdLoteDeProduto { get => idLoteDeProduto; set { if (Nullable<int>.Equals(idLoteDeProduto, value)) return; idLoteDeProduto = value; SetPropertyChanged(nameof(LoteDeProduto), nameof(IdLoteDeProduto)); loteDeProduto = null; } }
        public decimal QuantidadeDeProduto { get => quantidadeDeProduto; set { if (decimal.Equals(quantidadeDeProduto, value)) return; quantidadeDeProduto = value; SetPropertyChanged(nameof(QuantidadeDeProduto)); } }

        /// <summary>
        /// Loaded once per idProduto and then cached. If the repository returns null it throws
        /// instead of caching null. The loaded object keeps its own repository if it already has
        /// one; otherwise it gets this object's.
        /// </summary>
        public ItemDeEstoqueBO Produto
        {
            get
            {
                if (produto != null)
                    return produto;

                produto = repositorio.ItensDeEstoque.Consulta(idProduto);
                if (produto == null)
                    throw new Exception("Produto não cadastrado!");

                produto.Repositorio = produto.Repositorio ?? repositorio;
                return produto;
            }
        }

        public LocalDeArmazenagemBO LocalDeArmazenagemDoProduto
        {
            get
            {
                if (localDeArmazenagemDoProduto != null)
                    return localDeArmazenagemDoProduto;

                localDeArmazenagemDoProduto = repositorio.LocaisDeArmazenagem.ConsultaLocal(IdLocalDeArmazenagemDoProduto);
                if (localDeArmazenagemDoProduto == null)
                    throw new Exception("Local de armazenagem do produto não cadastrado!");

                localDeArmazenagemDoProduto.Repositorio = localDeArmazenagemDoProduto.Repositorio ?? repositorio;
                return localDeArmazenagemDoProduto;
            }
        }

        /// <summary>
        /// The lookup uses the data field, and the Data setter resets this cache. So after a date
        /// change, the next read queries the year for the new date.
        /// </summary>
        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                if (anoAgricola != null) return anoAgricola;
                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(data);
                if (anoAgricola == null)
                    throw new Exception("Ano não cadastrado!");

                anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;
                return anoAgricola;
            }
        }

        /// <summary>
        /// With no lot id this returns null and caches nothing, so every read keeps returning null
        /// until IdLoteDeProduto is set.
        /// </summary>
        public LoteDeEstoqueBO LoteDeProduto
        {
            get
            {
                if (loteDeProduto != null)
                    return loteDeProduto;

                if (idLoteDeProduto == null)
                    return null;

                loteDeProduto = repositorio.LotesDeEstoque.ConsultaLote(idLoteDeProduto.Value);
                loteDeProduto.Repositorio = loteDeProduto.Repositorio ?? repositorio;
                return loteDeProduto;
            }
        }
        public List<MateriaPrimaBO> MateriasPrimas { get; } = new List<MateriaPrimaBO>();

        /// <summary>
        /// The line takes this object's current Id and repository. It is then subscribed to
        /// PropertyChanged so later changes to Id or Repositorio reach it. Adding the same instance
        /// twice lists it twice and subscribes its handler twice.
        /// </summary>
        public void AdicionaMateriaPrima(MateriaPrimaBO materiaPrima)
        {
            MateriasPrimas.Add(materiaPrima);
            materiaPrima.IdFabricacao = Id;
            materiaPrima.Repositorio = repositorio;
            PropertyChanged += materiaPrima.FabricacaoChanged;
        }

        public void AdicionaMateriasPrimas(IEnumerable<MateriaPrimaBO> materiasPrimasAAdicionar)
        {
            foreach (var mp in materiasPrimasAAdicionar)
                AdicionaMateriaPrima(mp);
        }

        /// <summary>
        /// The handler is detached as well as the item removed, so a removed line stops following
        /// this object's changes.
        /// </summary>
        public void RemoveMateriaPrima(MateriaPrimaBO materiaPrima)
        {
            PropertyChanged -= materiaPrima.FabricacaoChanged;
            MateriasPrimas.Remove(materiaPrima);
        }

        public void RemoveMateriasPrimas()
        {
            // A copy is taken because RemoveMateriaPrima changes MateriasPrimas. Enumerating the
            // live list while removing from it would throw InvalidOperationException.
            var materiasPrimas = MateriasPrimas.ToList();
            foreach (var mp in materiasPrimas)
                RemoveMateriaPrima(mp);
        }

        /// <summary>
        /// Values go through the property setters, so only fields that actually change clear their
        /// caches and raise notifications. The raw-material list is emptied first and then fully
        /// rebuilt from the DTO.
        /// </summary>
        public void Atualiza(FabricacaoDTO fabricacaoDTO)
        {
            Data = fabricacaoDTO.Data;
            NumeroProducao = fabricacaoDTO.NumeroProducao;
            IdLocalDeArmazenagemDoProduto = fabricacaoDTO.Produto.LocalDeArmazenagem.Id;
            IdProduto = fabricacaoDTO.Produto.ItemDeEstoque.Id;
            // A DTO with no lot leaves IdLoteDeProduto null, which makes LoteDeProduto return
            // null.
            IdLoteDeProduto = fabricacaoDTO.Produto.Lote?.Id;
            QuantidadeDeProduto = fabricacaoDTO.Produto.Quantidade;
            TimeStamp = fabricacaoDTO.TimeStamp;
            RemoveMateriasPrimas();

            foreach (var mpDto in fabricacaoDTO.MateriasPrimas)
            {
                // IdFabricacao is copied from the DTO here, but AdicionaMateriaPrima then
                // overwrites it with this object's Id.
                var mp = new MateriaPrimaBO
                {
                    Id = mpDto.Id,
                    IdFabricacao = mpDto.IdFabricacao,
                    IdItemDeEstoque = mpDto.ItemDeEstoque.Id,
                    IdLocalDeArmazenagem = mpDto.LocalDeArmazenagem.Id,
                    IdLote = mpDto.Lote?.Id,
                    Quantidade = mpDto.Quantidade,
                };
                AdicionaMateriaPrima(mp);
            }
        }

        /// <summary>
        /// Balances for all raw-material location, item and lot keys are fetched in one repository
        /// call, as of the production date. They are indexed by an anonymous-type key for lookup
        /// per line.
        /// </summary>
        public List<MovimentoDeEstoqueBO> CriaMovimentosDeEstoque()
        {
            var localItemLotes = MateriasPrimas.Select(m => new LocalItemLoteDTO { IdLocal = m.IdLocalDeArmazenagem, IdItem = m.IdItemDeEstoque, IdLote = m.Lote?.Id });
            var localItemLotesLista = localItemLotes.ToList();
            // ToDictionary throws ArgumentException if the returned balances contain two entries
            // with the same location, item and lot.
            var saldosFabricacao = repositorio.SaldosDeEstoque.ListaSaldos(localItemLotesLista, data).ToDictionary(s => new { IdLocal = s.IdLocal, IdItem = s.IdItem, IdLote = s.IdLote });

            var movimentosDeEstoque = new List<MovimentoDeEstoqueBO>();
            foreach (var mp in MateriasPrimas)
            {
                // Built with the same property names and order as the dictionary key, so it has
                // the same anonymous type and matches by value. This holds as long as the property
                // types also agree.
                var identificacao = new { IdLocal = mp.IdLocalDeArmazenagem, IdItem = mp.IdItemDeEstoque, IdLote = mp.Lote?.Id };
                // A key with no balance gets a new SaldoDeEstoqueBO, so cost and value come from
                // that object's defaults.
                var saldo = saldosFabricacao.ContainsKey(identificacao) ? saldosFabricacao[identificacao] : new SaldoDeEstoqueBO();
                // Valor has two cases. When a line consumes the whole balance, it takes the
                // balance value exactly, so no rounding residue stays in stock. Otherwise it is
                // quantity times average cost, rounded to two places. Example: balance 3 units
                // worth 10.00 at average cost 3.3333. Consuming 3 gives 10.00; consuming 2 gives
                // round(6.6666) = 6.67.
                var movimentoConsumo = new MovimentoDeEstoqueBO
                {
                    CustoMedio = saldo.CustoMedio,
                    DataEHora = DateTime.Now,
                    DataReferencia = Data,
                    Historico = $"FABRICAÇÃO DE {QuantidadeDeProduto:#,##0.00} {Produto.Unidade.Abreviatura} DE {Produto.Nome}, DESTINO {LocalDeArmazenagemDoProduto.Nome}",
                    IdItem = mp.IdItemDeEstoque,
                    IdLocal = mp.IdLocalDeArmazenagem,
                    IdOrigem = Id,
                    IdUnidadeDeMedida = mp.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = mp.ItemDeEstoque.IdUnidade,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = mp.Quantidade,
                    IdLote = mp.Lote?.Id,
                    Origem = "Fabricação",
                    Quantidade = mp.Quantidade,
                    Repositorio = repositorio,
                    Valor = mp.Quantidade == saldo.Quantidade ? saldo.Valor : decimal.Round(mp.Quantidade * saldo.CustoMedio, 2),
                };
                movimentosDeEstoque.Add(movimentoConsumo);
            }

            // First throws InvalidOperationException when there are no raw materials. Its
            // Historico, which every outflow shares, is reused for the inflow.
            var primeiro = movimentosDeEstoque.First();
            // The product inflow carries the summed value of all outflows. Its average cost is
            // that total over the quantity produced, rounded to four places: outflows 6.67 and
            // 10.00 with 5 units produced give 16.67 / 5 = 3.334. A QuantidadeDeProduto of zero
            // makes the decimal division throw DivideByZeroException.
            var movimentoFabricacao = new MovimentoDeEstoqueBO
            {
                CustoMedio = decimal.Round(movimentosDeEstoque.Sum(m => m.Valor) / QuantidadeDeProduto, 4),
                DataEHora = DateTime.Now,
                DataReferencia = Data,
                Historico = primeiro.Historico,
                IdItem = IdProduto,
                IdLocal = IdLocalDeArmazenagemDoProduto,
                IdOrigem = Id,
                IdUnidadeDeMedida = Produto.IdUnidade,
                IdUnidadeDeVolume = Produto.IdUnidade,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1,
                Natureza = "ENTRADA",
                NumeroDeVolumes = QuantidadeDeProduto,
                IdLote = LoteDeProduto?.Id,
                Origem = "Fabricação",
                Quantidade = QuantidadeDeProduto,
                Repositorio = repositorio,
                Valor = movimentosDeEstoque.Sum(m => m.Valor),
            };
            movimentosDeEstoque.Add(movimentoFabricacao);

            return movimentosDeEstoque;
        }

        /// <summary>
        /// Expects movements shaped like those from CriaMovimentosDeEstoque. Each SAIDA becomes a
        /// credit to its item's stock-group account, and the ENTRADA becomes one debit to the
        /// product's account. Since the inflow value there equals the sum of outflow values, the
        /// debit equals the total credits. With no ENTRADA, reading entrada.Historico throws
        /// NullReferenceException.
        /// </summary>
        public LancamentoContabilBO Contabiliza(IEnumerable<MovimentoDeEstoqueBO> movimentosDeEstoque)
        {
            var saidas = movimentosDeEstoque.Where(m => m.Natureza == "SAIDA").ToList();
            var entrada = movimentosDeEstoque.FirstOrDefault(m => m.Natureza == "ENTRADA");
            var lancamentoContabilBO = new LancamentoContabilBO
            {
                IdOrigem = Id,
                Origem = "Fabricação",
                DataReferencia = Data,
                Historico = entrada.Historico,
                IdAnoAgricola = AnoAgricola.Id,
                IdEmpresa = LocalDeArmazenagemDoProduto.IdEmpresa,
                NumeroDocumento = $"Fabricação {Id}",
                Repositorio = repositorio,
                Valor = entrada.Valor,
            };

            foreach (var saida in saidas)
            {
                var partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = saida.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    ValorCredito = saida.Valor,
                };
                lancamentoContabilBO.AdicionaPartida(partida);
            }

            var partidaFabricacao = new LancamentoContabilBO.Partida
            {
                IdContaContabil = entrada.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorDebito = entrada.Valor,
            };
            lancamentoContabilBO.AdicionaPartida(partidaFabricacao);
            // Validation runs only after every partida has been added, so it sees the complete
            // entry.
            lancamentoContabilBO.Valida();
            return lancamentoContabilBO;
        }

        /// <summary>
        /// One raw-material line of a production run. It uses the same lazy-lookup and
        /// cache-clearing pattern as the outer class. Its handler keeps its parent id and
        /// repository in step with the owning FabricacaoBO.
        /// </summary>
        public class MateriaPrimaBO : BasicBO
        {
            private int idItemDeEstoque;
            private int idLocalDeArmazenagem;
            private int? idLote;
            private ItemDeEstoqueBO itemDeEstoque;
            private LocalDeArmazenagemBO localDeArmazenagem;
            private LoteDeEstoqueBO lote;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idFabricacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidade;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal rendimento;

            public int IdFabricacao { get => idFabricacao; set { if (idFabricacao == value) return; idFabricacao = value; SetPropertyChanged(nameof(IdFabricacao)); } }
            public int IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if (idLocalDeArmazenagem == value) return; idLocalDeArmazenagem = value; SetPropertyChanged(nameof(LocalDeArmazenagem), nameof(IdLocalDeArmazenagem)); localDeArmazenagem = null; } }
            /// <summary>
            /// Changing the item also raises a change for LocalDeArmazenagem, whose not-found
            /// message names the item. Only the item cache is cleared.
            /// </summary>
            public int IdItemDeEstoque { get => idItemDeEstoque; set { if (idItemDeEstoque == value) return; idItemDeEstoque = value; SetPropertyChanged(nameof(ItemDeEstoque), nameof(LocalDeArmazenagem), nameof(IdItemDeEstoque)); itemDeEstoque = null; } }
            public int? IdLote { get => idLote; set { if (Nullable<int>.Equals(idLote, value)) return; idLote = value; SetPropertyChanged(nameof(Lote), nameof(IdLote)); lote = null; } }
            public decimal Quantidade { get => quantidade; set { if (decimal.Equals(quantidade, value)) return; quantidade = value; SetPropertyChanged(nameof(Quantidade)); } }
            public decimal Rendimento { get => rendimento; set { if (decimal.Equals(rendimento, value)) return; rendimento = value; SetPropertyChanged(nameof(Rendimento)); } }

            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                        return itemDeEstoque;

                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
                    if (itemDeEstoque == null)
                        throw new Exception("Item de estoque não cadastrado!");

                    itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                    return itemDeEstoque;
                }
            }

            public LocalDeArmazenagemBO LocalDeArmazenagem
            {
                get
                {
                    if (localDeArmazenagem != null)
                        return localDeArmazenagem;

                    localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem);
                    // Building the message reads ItemDeEstoque, which can throw its own "não
                    // cadastrado" exception before this one.
                    if (localDeArmazenagem == null)
                        throw new Exception($"Local de armazenagem de {ItemDeEstoque.Nome} não cadastrado!");

                    localDeArmazenagem.Repositorio = localDeArmazenagem.Repositorio ?? repositorio;
                    return localDeArmazenagem;
                }
            }

            public LoteDeEstoqueBO Lote
            {
                get
                {
                    if (lote != null)
                        return lote;

                    if (idLote == null)
                        return null;

                    // Unlike the other lookups, the result is not checked for null before its
                    // Repositorio is read.
                    lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);
                    lote.Repositorio = lote.Repositorio ?? repositorio;
                    return lote;
                }
            }

            /// <summary>
            /// Attached by AdicionaMateriaPrima. It reacts only to the parent's Id and Repositorio
            /// changes, copying the new value into this line. Other property names are ignored. The
            /// sender is cast with as, so it must be a FabricacaoBO.
            /// </summary>
            public void FabricacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id): IdFabricacao = (sender as FabricacaoBO).Id; break;
                    case nameof(Repositorio): repositorio = (sender as FabricacaoBO).Repositorio; break;
                }
            }
        }
    }
}
