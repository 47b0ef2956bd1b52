/*
 * Models one weighing and vaccination event on a livestock location. The header holds the date,
 * the livestock location and an optional storage location, a list of inputs (each pointing to a
 * stock item) and a list of per-animal items, where each item holds sub-items giving the quantity
 * of each input applied to that animal. Atualiza rebuilds the header, inputs, items and sub-items
 * from a DTO. The Gera methods then derive records from the items: a weighing herd movement,
 * paired exit and entry movements per transfer destination, and stock exits for the inputs
 * consumed; ContabilizaConsumo turns those stock exits into an accounting entry. The repository is
 * pushed from header to items to sub-items, and the lazy lookups of locations and stock items read
 * it, so it must be set before any of them is read.
 */
namespace Domain.Pecuaria
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using DataTransfer.DTO;
    using Domain.ContabilidadeGerencial;
    using Domain.Estoques;
    using interfaces;

    /// <summary>
    /// Header of the event. Children copy the header Id when they are added, so the Id has to be in
    /// place before AdicionaInsumo, AdicionaItem or Atualiza run.
    /// </summary>
    public class PesagemVacinacaoBO : BasicBO
    {
        /// <summary>
        /// Origin location for weighing and transfers, and the default destination for consumption
        /// on items that have no destination of their own.
        /// </summary>
        private int idLocalDePecuaria;

        /// <summary>
        /// Null means no storage location was given; GeraBaixasDeEstoqueDeInsumos throws in that
        /// case, and LocalDeArmazenagem returns null.
        /// </summary>
        private int? idLocalDeArmazenagem;

        /// <summary>
        /// Cache for LocalDePecuaria, filled on first read and cleared whenever IdLocalDePecuaria
        /// changes.
        /// </summary>
        private LocalDePecuariaBO localDePecuaria;

        /// <summary>
        /// Cache for LocalDeArmazenagem, filled on first read and cleared whenever
        /// IdLocalDeArmazenagem changes.
        /// </summary>
        private LocalDeArmazenagemBO localDeArmazenagem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataRealizacao;

        /// <summary>
        /// Pushes the new repository to each current item, and each item's setter passes it on to
        /// its sub-items. The equality check stops both the cascade and the notification when the
        /// same repository is set again.
        /// </summary>
        public IRepositorio Repositorio
        {
            get
            {
                return repositorio;
            }
            set
            {
                if (object.Equals(this.Repositorio, value))
                    return;
                repositorio = value;
                foreach (Item i in this.Itens)
                    i.Repositorio = value;
                this.OnPropertyChanged(PropertyNames.Repositorio);
            }
        }

        /// <summary>
        /// Used as the date of every movement and accounting entry generated here, and to find the
        /// agricultural year in ContabilizaConsumo.
        /// </summary>
        public DateTime DataRealizacao
        {
            get
            {
                return this.dataRealizacao;
            }
            set
            {
                if (DateTime.Equals(this.dataRealizacao, value))
                    return;
                this.dataRealizacao = value;
                this.OnPropertyChanged(PropertyNames.DataRealizacao);
            }
        }

        /// <summary>
        /// Changing the id drops the cached location, so the next read of LocalDePecuaria loads the
        /// new one. Both property names are raised so that bindings on the object refresh as well
        /// as bindings on the id.
        /// </summary>
        public int IdLocalDePecuaria
        {
            get
            {
                return this.idLocalDePecuaria;
            }
            set
            {
                if (this.idLocalDePecuaria == value)
                    return;
                this.idLocalDePecuaria = value;
                this.localDePecuaria = null;
                this.OnPropertyChanged(PropertyNames.LocalDePecuaria);
                this.OnPropertyChanged(PropertyNames.IdLocalDePecuaria);
            }
        }

        /// <summary>
        /// Same pattern as IdLocalDePecuaria: the cached storage location is discarded and
        /// notifications are raised for both the object and the id.
        /// </summary>
        public int? IdLocalDeArmazenagem
        {
            get
            {
                return this.idLocalDeArmazenagem;
            }
            set
            {
                if (Nullable.Equals(this.idLocalDeArmazenagem, value))
                    return;
                this.idLocalDeArmazenagem = value;
                this.localDeArmazenagem = null;
                this.OnPropertyChanged(PropertyNames.LocalDeArmazenagem);
                this.OnPropertyChanged(PropertyNames.IdLocalDeArmazenagem);
            }
        }

        /// <summary>
        /// Loads the location lazily from the repository and keeps it. It throws when the id
        /// matches no location, and it hands the repository to the loaded object so that the
        /// object's own lookups work. It needs Repositorio to be set beforehand.
        /// </summary>
        public LocalDePecuariaBO LocalDePecuaria
        {
            get
            {
                if (this.localDePecuaria != null)
                    return this.localDePecuaria;
                this.localDePecuaria = this.repositorio.LocaisDePecuaria.Consulta(this.idLocalDePecuaria);
                if (this.localDePecuaria == null)
                    throw new Exception("Local de pecuária não encontrado!");
                this.localDePecuaria.Repositorio = this.repositorio;
                return this.localDePecuaria;
            }
        }

        /// <summary>
        /// Returns null without touching the repository when no id is set. Otherwise it loads and
        /// caches the location in the same way as LocalDePecuaria and throws when the id is not
        /// found.
        /// </summary>
        public LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (this.localDeArmazenagem != null)
                    return this.localDeArmazenagem;
                if (!this.idLocalDeArmazenagem.HasValue)
                    return null;
                this.localDeArmazenagem = this.repositorio.LocaisDeArmazenagem.ConsultaLocal(this.idLocalDeArmazenagem.Value);
                if (this.localDeArmazenagem == null)
                    throw new Exception("Local de armazenagem não encontrado!");
                this.localDeArmazenagem.Repositorio = this.repositorio;
                return this.localDeArmazenagem;
            }
        }

        /// <summary>
        /// Inputs used in the event. Their order matters, because Atualiza pairs each DTO sub-item
        /// with an input by position.
        /// </summary>
        public List<Insumo> Insumos { get; } = new List<Insumo>();

        /// <summary>
        /// Animal lines. Add them through AdicionaItem or AdicionaItens so that the header Id and
        /// the repository get stamped on them.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();

        /// <summary>
        /// Items that stay in place and have a positive weight. For example, an item with no
        /// destination and weight 0 is skipped, and an item with destination 7 and weight 450
        /// counts only as a transfer. A new list is built on every read.
        /// </summary>
        public List<Item> ItensDePesagem
        {
            get
            {
                return this.Itens.Where((i) => (!i.IdLocalDeDestino.HasValue && i.Peso > 0)).ToList();
            }
        }

        /// <summary>
        /// Every item that has a destination, whatever its weight. These items drive
        /// GeraTransferenciasDeAnimais and also redirect their consumption in calculaConsumos.
        /// </summary>
        public List<Item> ItensDeTransferencia
        {
            get
            {
                return this.Itens.Where((i) => (i.IdLocalDeDestino.HasValue)).ToList();
            }
        }

        /// <summary>
        /// Items with a non-empty bull name. This filter is independent of the other two, so one
        /// item can appear here and also in the weighing or transfer list.
        /// </summary>
        public List<Item> ItensDeCobertura
        {
            get
            {
                return this.Itens.Where((i) => (!string.IsNullOrEmpty(i.NomeDoTouro))).ToList();
            }
        }

        /// <summary>
        /// Stamps the header's current Id and repository on the input before storing it. A later
        /// change to the header Id is not copied to inputs that were already added.
        /// </summary>
        public void AdicionaInsumo(Insumo insumo)
        {
            insumo.IdPesagemVacinacao = this.Id;
            insumo.Repositorio = this.repositorio;
            this.Insumos.Add(insumo);
        }

        public void AdicionaInsumos(IEnumerable<Insumo> insumos)
        {
            foreach (var insumo in insumos)
                this.AdicionaInsumo(insumo);
        }

        /// <summary>
        /// Same stamping as AdicionaInsumo, for items. The item's Repositorio setter also pushes
        /// the repository down to any sub-items the item already has.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            item.IdPesagemVacinacao = this.Id;
            item.Repositorio = this.repositorio;
            this.Itens.Add(item);
        }

        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
                this.AdicionaItem(item);
        }

        /// <summary>
        /// Replaces the whole content with the DTO while reusing existing inputs and items whose Id
        /// matches a DTO entry, so those objects keep their identity; unmatched DTO entries become
        /// new objects, and current children missing from the DTO are dropped. ToDictionary throws
        /// if two current children share an Id.
        /// </summary>
        public void Atualiza(PesagemVacinacaoDTO dto)
        {
            this.DataRealizacao = dto.DataRealizacao;
            this.IdLocalDeArmazenagem = dto.IdLocalDeArmazenagem;
            this.IdLocalDePecuaria = dto.IdLocalDePecuaria;
            this.TimeStamp = dto.TimeStamp;
            // Snapshot by Id taken before clearing, so that surviving inputs can be picked back up
            // in DTO order.
            var insumos = this.Insumos.ToDictionary(i => i.Id);
            this.Insumos.Clear();
            foreach (var ins in dto.Insumos)
            {
                var insumo = insumos.ContainsKey(ins.Id) ? insumos[ins.Id] : new Insumo();
                insumo.IdItemDeEstoque = ins.IdItemDeEstoque;
                this.AdicionaInsumo(insumo);
            }
            // Same snapshot approach for items. The list ends up in DTO order, which the
            // positional loop below depends on.
            var itens = this.Itens.ToDictionary(i => i.Id);
            this.Itens.Clear();
            foreach (var it in dto.Itens)
            {
                var item = itens.ContainsKey(it.Id) ? itens[it.Id] : new Item();
                item.CodigoAnimal = it.CodigoAnimal;
                item.CodigoAntigo = it.CodigoAntigo;
                item.IdAnimal = it.IdAnimal;
                item.IdLocalDeDestino = it.IdLocalDeDestino;
                item.Peso = it.Peso;
                item.NomeDoTouro = it.NomeDoTouro;
                this.AdicionaItem(item);
            }
            // Rebuilds every sub-item by position: the DTO item at index i matches Itens[i], and
            // the DTO sub-item at index j matches Insumos[j]. Each DTO item therefore needs at
            // least one sub-item per input, in the order of dto.Insumos; fewer throws
            // ArgumentOutOfRangeException. For example, 2 inputs and 3 items give 6 new sub-items.
            for (var i = 0; i < dto.Itens.Count; i++)
            {
                var it = dto.Itens[i];
                var item = this.Itens[i];
                // Old sub-items are discarded rather than matched, so their Ids are lost and every
                // sub-item is recreated from the DTO quantities.
                item.SubItens.Clear();
                for (var j = 0; j < this.Insumos.Count; j++)
                {
                    var insumo = this.Insumos[j];
                    var subitem = it.SubItens[j];
                    var sub = new SubItem { IdInsumoDePesagemVacinacao = insumo.Id, IdItemDePesagemVacinacao = item.Id, Quantidade = subitem.Quantidade };
                    item.AdicionaSubItem(sub);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty movement, when no item qualifies for weighing. Otherwise it
        /// builds one weighing movement at the livestock location, with one line per animal
        /// carrying its weight and priced per head.
        /// </summary>
        public MovimentoDeRebanhoBO GeraMovimentoDePesagem()
        {
            var itens = this.ItensDePesagem;
            if (!itens.Any())
                return null;
            var movimento = new MovimentoDeRebanhoBO
            {
                Data = this.DataRealizacao,
                IdLocal = this.IdLocalDePecuaria,
                IdPesagemVacinacao = this.Id,
                IdTipoDeMovimento = Constants.VO.TipoDeMovimentoDeRebanhoVO.Pesagem.Id,
                NumeroDocumento = $"Pesagem/vacinação {this.Id}",
                Repositorio = this.repositorio,
                UnidadeDoPreco = "Cabeça"
            };
            foreach (var item in itens)
            {
                var mitem = new MovimentoDeRebanhoBO.Item
                {
                    IdAnimal = item.IdAnimal,
                    Peso = item.Peso,
                    Repositorio = this.repositorio
                };
                movimento.AdicionaItem(mitem);
            }
            return movimento;
        }

        /// <summary>
        /// Returns null when no item has a destination. ToLookup groups the items by destination in
        /// order of first appearance, and each group becomes one transfer holding an exit movement
        /// at the origin and an entry movement at the destination, both listing the same animals
        /// and weights. For example, A and B going to 5 and C going to 7 produce two transfers.
        /// </summary>
        public List<TransferenciaDeAnimaisBO> GeraTransferenciasDeAnimais()
        {
            var itens = this.ItensDeTransferencia;
            if (!itens.Any())
                return null;
            var grupos = itens.ToLookup(i => i.IdLocalDeDestino.Value);
            var lista = new List<TransferenciaDeAnimaisBO>();
            foreach (var grupo in grupos)
            {
                var transferencia = new TransferenciaDeAnimaisBO
                {
                    IdPesagemVacinacao = this.Id,
                    Repositorio = this.repositorio
                };
                lista.Add(transferencia);
                // movimento de saida da transferencia
                transferencia.MovimentoDeOrigem = new MovimentoDeRebanhoBO
                {
                    Data = this.DataRealizacao,
                    IdLocal = this.IdLocalDePecuaria,
                    IdPesagemVacinacao = this.Id,
                    IdTipoDeMovimento = Constants.VO.TipoDeMovimentoDeRebanhoVO.SaidaPorTransferencia.Id,
                    NumeroDocumento = $"Pesagem/vacinação {this.Id}",
                    Repositorio = this.repositorio,
                    UnidadeDoPreco = "Cabeça"
                };
                // Weight is copied as it is, including zero, because transfer items are not
                // filtered on weight.
                foreach (var item in grupo)
                {
                    var mitem = new MovimentoDeRebanhoBO.Item
                    {
                        IdAnimal = item.IdAnimal,
                        Peso = item.Peso,
                        Repositorio = this.repositorio
                    };
                    transferencia.MovimentoDeOrigem.AdicionaItem(mitem);
                }
                // movimento de entrada da transferencia
                transferencia.MovimentoDeDestino = new MovimentoDeRebanhoBO
                {
                    Data = this.DataRealizacao,
                    IdLocal = grupo.Key,
                    IdPesagemVacinacao = this.Id,
                    IdTipoDeMovimento = Constants.VO.TipoDeMovimentoDeRebanhoVO.EntradaPorTransferencia.Id,
                    NumeroDocumento = $"Pesagem/vacinação {this.Id}",
                    Repositorio = this.repositorio,
                    UnidadeDoPreco = "Cabeça"
                };
                foreach (var item in grupo)
                {
                    var mitem = new MovimentoDeRebanhoBO.Item
                    {
                        IdAnimal = item.IdAnimal,
                        Peso = item.Peso,
                        Repositorio = this.repositorio
                    };
                    transferencia.MovimentoDeDestino.AdicionaItem(mitem);
                }
            }
            return lista;
        }

        /// <summary>
        /// Builds one stock exit per pair of stock item and destination that has a positive
        /// consumption, taken from the storage location. The cost comes from that location's
        /// current balance of the item. When no balance is returned, the CustoMedio of a fresh
        /// SaldoDeEstoqueDTO is used instead.
        /// </summary>
        public List<MovimentoDeEstoqueBO> GeraBaixasDeEstoqueDeInsumos(int idUsuario)
        {
            if (!this.IdLocalDeArmazenagem.HasValue)
                throw new Exception("Local de armazenagem não informado!");
            // consumos is a deferred filter over the list returned by calculaConsumos. Enumerating
            // it twice, once for the ids and once in the loop, yields the same Consumo objects
            // both times.
            var consumos = calculaConsumos().Where(c => c.Quantidade > 0);
            var idsItens = consumos.Select(c => c.IdItemDeEstoque);
            // The ids can repeat when one stock item is consumed in several destinations, because
            // the groups are keyed by both item and destination.
            var saldos = this.repositorio.SaldosDeEstoque.ListaSaldosAtuaisDoLocal(this.IdLocalDeArmazenagem.Value, idsItens).ToDictionary(s => s.IdItem);
            var movimentos = new List<MovimentoDeEstoqueBO>();
            foreach (var consumo in consumos)
            {
                var saldo = saldos.ContainsKey(consumo.IdItemDeEstoque) ? saldos[consumo.IdItemDeEstoque] : new DataTransfer.DTO.SaldoDeEstoqueDTO();
                // Valor is the average cost times the quantity rounded to 2 places; for example,
                // 1.2345 × 3 = 3.7035 becomes 3.70. DataEHora is the moment of generation, and
                // DataReferencia is the event date.
                var movimento = new MovimentoDeEstoqueBO
                {
                    CustoMedio = saldo.CustoMedio,
                    DataEHora = DateTime.Now,
                    DataReferencia = this.DataRealizacao,
                    Historico = $"CONSUMO DE {consumo.Quantidade:#.#} {consumo.ItemDeEstoque.Unidade.Abreviatura} DE {consumo.ItemDeEstoque.Nome} EM {consumo.LocalDeDestino.Nome}",
                    IdItem = consumo.IdItemDeEstoque,
                    IdLocal = this.IdLocalDeArmazenagem.Value,
                    IdOrigem = this.Id,
                    IdUnidadeDeMedida = consumo.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = consumo.ItemDeEstoque.IdUnidade,
                    IdUsuario = idUsuario,
                    LocalDePecuaria = consumo.LocalDeDestino,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = consumo.Quantidade,
                    NumeroDocumento = this.Id.ToString(),
                    Origem = "Pesagem/vacinação",
                    Quantidade = consumo.Quantidade,
                    Repositorio = this.repositorio,
                    Valor = decimal.Round(saldo.CustoMedio * consumo.Quantidade, 2)
                };
                movimentos.Add(movimento);
            }
            return movimentos;
        }

        /// <summary>
        /// Returns null for a null or empty input. It requires an agricultural year that covers
        /// DataRealizacao and is still active. It builds one debit per movement to the stock
        /// group's cost account and the destination's cost centre, then one credit per movement to
        /// the group's own account, and finally consolidates and validates the entry. The input is
        /// enumerated several times, so a materialized list should be passed.
        /// </summary>
        public LancamentoContabilBO ContabilizaConsumo(IEnumerable<MovimentoDeEstoqueBO> movimentosDeEstoque)
        {
            if (movimentosDeEstoque == null || !movimentosDeEstoque.Any())
                return null;
            // The repository is handed to the year after the null check, before Ativo is read.
            var ano = this.repositorio.AnosAgricolas.ConsultaAno(this.DataRealizacao);
            if (ano == null)
                throw new Exception("Ano agrícola não encontrado!");
            ano.Repositorio = this.repositorio;
            if (!ano.Ativo)
                throw new Exception($"O ano agrícola {ano.AnoFormatado} está encerrado!");
            var lancamento = new LancamentoContabilBO
            {
                Repositorio = this.repositorio,
                DataReferencia = this.DataRealizacao,
                Historico = "CONSUMO DE VACINAS E MEDICAMENTOS EM " + this.LocalDePecuaria.Nome,
                IdAnoAgricola = ano.Id,
                IdEmpresa = this.LocalDeArmazenagem.IdEmpresa,
                IdOrigem = this.Id,
                NumeroDocumento = this.Id.ToString(),
                Origem = "Pesagem/vacinação",
                Valor = movimentosDeEstoque.Sum(m => m.Valor)
            };
            // All debits are built first, so a group without a cost account throws before any
            // credit is added.
            foreach (var movimento in movimentosDeEstoque)
            {
                if (!movimento.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.HasValue)
                    throw new Exception("Conta de custo não definida para o grupo de estoque " + movimento.ItemDeEstoque.GrupoDeEstoque.Nome + "!");
                var debito = new LancamentoContabilBO.Partida
                {
                    Historico = movimento.ItemDeEstoque.Nome,
                    IdCentroDeCustos = movimento.LocalDePecuaria.CentroDeCusto.Id,
                    IdContaContabil = movimento.ItemDeEstoque.GrupoDeEstoque.IdCustoDespesa.Value,
                    IdUnidadeDeNegocios = movimento.LocalDePecuaria.CentroDeCusto.IdUnidade,
                    Quantidade = movimento.Quantidade,
                    ValorDebito = movimento.Valor
                };
                lancamento.AdicionaPartida(debito);
            }
            foreach (var movimento in movimentosDeEstoque)
            {
                var credito = new LancamentoContabilBO.Partida
                {
                    Historico = movimento.ItemDeEstoque.Nome,
                    IdContaContabil = movimento.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    Quantidade = movimento.Quantidade,
                    ValorCredito = movimento.Valor
                };
                lancamento.AdicionaPartida(credito);
            }
            lancamento.ConsolidaPartidas();
            lancamento.Valida();
            return lancamento;
        }

        /// <summary>
        /// Flattens every item's sub-items and joins each one to its item and its input by Id;
        /// sub-items whose Ids match no current item or input are left out. It then groups by stock
        /// item and effective destination (the item's destination, or the header's livestock
        /// location when the item has none) and sums the quantities. For example, vaccine V at 2 on
        /// A (stays), 3 on B (going to 7) and 2 on C (stays) gives (V, header location) = 4 and (V,
        /// 7) = 3.
        /// </summary>
        private List<Consumo> calculaConsumos()
        {
            var subitens = new List<SubItem>();
            foreach (var item in this.Itens)
                subitens.AddRange(item.SubItens);
            var consumos = subitens.Join(this.Itens, subitem => subitem.IdItemDePesagemVacinacao, item => item.Id, (subitem, item) => new { subitem, item })
            .Join(this.Insumos, a => a.subitem.IdInsumoDePesagemVacinacao, insumo => insumo.Id, (a, insumo) => new { a, insumo })
            .GroupBy(a => new { IdItemDeEstoque = a.insumo.IdItemDeEstoque, IdLocalDeDestino = ((a.a.item.IdLocalDeDestino.HasValue) ? a.a.item.IdLocalDeDestino.Value : this.IdLocalDePecuaria) }, a => a.a.subitem)
                .Select(grupo => new Consumo
                {
                    IdItemDeEstoque = grupo.Key.IdItemDeEstoque,
                    IdLocalDeDestino = grupo.Key.IdLocalDeDestino,
                    Repositorio = this.repositorio,
                    Quantidade = grupo.Sum(s => s.Quantidade)
                });
            return consumos.ToList();
        }

        /// <summary>
        /// One consumed total per pair of stock item and destination. It exists only to feed
        /// GeraBaixasDeEstoqueDeInsumos, and it resolves its stock item and destination lazily
        /// through the repository passed in calculaConsumos.
        /// </summary>
        private class Consumo : BasicBO
        {
            private Estoques.ItemDeEstoqueBO itemDeEstoque;
            private LocalDePecuariaBO localDeDestino;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDeEstoque;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idLocalDeDestino;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidade;

            public int IdItemDeEstoque
            {
                get
                {
                    return this.idItemDeEstoque;
                }
                set
                {
                    if (this.idItemDeEstoque == value)
                        return;
                    this.idItemDeEstoque = value;
                    this.OnPropertyChanged(PropertyNames.ItemDeEstoque);
                    this.OnPropertyChanged(PropertyNames.IdItemDeEstoque);
                }
            }

            public int IdLocalDeDestino
            {
                get
                {
                    return this.idLocalDeDestino;
                }
                set
                {
                    if (this.idLocalDeDestino == value)
                        return;
                    this.idLocalDeDestino = value;
                    this.OnPropertyChanged(PropertyNames.LocalDeDestino);
                    this.OnPropertyChanged(PropertyNames.IdLocalDeDestino);
                }
            }

            public decimal Quantidade
            {
                get
                {
                    return this.quantidade;
                }
                set
                {
                    if (decimal.Equals(this.quantidade, value))
                        return;
                    this.quantidade = value;
                    this.OnPropertyChanged(PropertyNames.Quantidade);
                }
            }

            /// <summary>
            /// Loaded on first read and then cached. It throws with the id in the message when the
            /// item is not found, and it passes the repository on to the loaded item.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (this.itemDeEstoque != null)
                        return this.itemDeEstoque;
                    this.itemDeEstoque = this.repositorio.ItensDeEstoque.Consulta(this.IdItemDeEstoque);
                    if (this.itemDeEstoque == null)
                        throw new Exception($"Item de estoque {IdItemDeEstoque} não encontrado!");
                    this.itemDeEstoque.Repositorio = this.repositorio;
                    return this.itemDeEstoque;
                }
            }

            /// <summary>
            /// Lazy lookup like ItemDeEstoque. The id is either an item's transfer destination or
            /// the header's livestock location.
            /// </summary>
            public LocalDePecuariaBO LocalDeDestino
            {
                get
                {
                    if (this.localDeDestino != null)
                        return this.localDeDestino;
                    this.localDeDestino = this.repositorio.LocaisDePecuaria.Consulta(this.IdLocalDeDestino);
                    if (this.localDeDestino == null)
                        throw new Exception($"Local de destino {this.IdLocalDeDestino} não encontrado!");
                    this.localDeDestino.Repositorio = this.repositorio;
                    return this.localDeDestino;
                }
            }
        }

        /// <summary>
        /// One input of the event, pointing to a stock item. Its index in Insumos is the index of
        /// the matching sub-item on each item.
        /// </summary>
        public class Insumo : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idPesagemVacinacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDeEstoque;

            public int IdPesagemVacinacao
            {
                get
                {
                    return this.idPesagemVacinacao;
                }
                set
                {
                    if (this.idPesagemVacinacao == value)
                        return;
                    this.idPesagemVacinacao = value;
                    this.OnPropertyChanged(PropertyNames.IdPesagemVacinacao);
                }
            }

            public int IdItemDeEstoque
            {
                get
                {
                    return this.idItemDeEstoque;
                }
                set
                {
                    if (this.idItemDeEstoque == value)
                        return;
                    this.idItemDeEstoque = value;
                    this.OnPropertyChanged(PropertyNames.IdItemDeEstoque);
                }
            }
        }

        /// <summary>
        /// One animal line. Its fields decide its role: a destination makes it a transfer, no
        /// destination with a positive weight makes it a weighing, and a bull name puts it in
        /// ItensDeCobertura.
        /// </summary>
        public class Item : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idPesagemVacinacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idAnimal;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idLocalDeDestino;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal peso;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoAnimal;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoAntigo;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoTouro;

            /// <summary>
            /// Cascades to the sub-items in the same way as the header's Repositorio, skipping both
            /// the cascade and the notification when the value is unchanged.
            /// </summary>
            public IRepositorio Repositorio
            {
                get
                {
                    return repositorio;
                }
                set
                {
                    if (object.Equals(this.Repositorio, value))
                        return;
                    repositorio = value;
                    foreach (SubItem subitem in this.SubItens)
                        subitem.Repositorio = value;
                    this.OnPropertyChanged(PropertyNames.Repositorio);
                }
            }

            public int IdPesagemVacinacao
            {
                get
                {
                    return this.idPesagemVacinacao;
                }
                set
                {
                    if (this.idPesagemVacinacao == value)
                        return;
                    this.idPesagemVacinacao = value;
                    this.OnPropertyChanged(PropertyNames.IdPesagemVacinacao);
                }
            }

            public int IdAnimal
            {
                get
                {
                    return this.idAnimal;
                }
                set
                {
                    if (this.idAnimal == value)
                        return;
                    this.idAnimal = value;
                    this.OnPropertyChanged(PropertyNames.IdAnimal);
                }
            }

            /// <summary>
            /// Null means the animal stays at the header's livestock location, which is also where
            /// its consumption is charged.
            /// </summary>
            public int? IdLocalDeDestino
            {
                get
                {
                    return this.idLocalDeDestino;
                }
                set
                {
                    if (Nullable.Equals(this.idLocalDeDestino, value))
                        return;
                    this.idLocalDeDestino = value;
                    this.OnPropertyChanged(PropertyNames.IdLocalDeDestino);
                }
            }

            /// <summary>
            /// Counts for weighing only when it is positive and the item has no destination;
            /// transfers copy it unchanged.
            /// </summary>
            public decimal Peso
            {
                get
                {
                    return this.peso;
                }
                set
                {
                    if (decimal.Equals(this.peso, value))
                        return;
                    this.peso = value;
                    this.OnPropertyChanged(PropertyNames.Peso);
                }
            }

            public string CodigoAnimal
            {
                get
                {
                    return this.codigoAnimal;
                }
                set
                {
                    if (string.Equals(this.codigoAnimal, value, StringComparison.Ordinal))
                        return;
                    this.codigoAnimal = value;
                    this.OnPropertyChanged(PropertyNames.CodigoAnimal);
                }
            }

            public string CodigoAntigo
            {
                get
                {
                    return this.codigoAntigo;
                }
                set
                {
                    if (string.Equals(this.codigoAntigo, value, StringComparison.Ordinal))
                        return;
                    this.codigoAntigo = value;
                    this.OnPropertyChanged(PropertyNames.CodigoAntigo);
                }
            }

            /// <summary>
            /// Compared ordinally, so values that differ only in case count as a change. Any
            /// non-empty value puts the item into ItensDeCobertura.
            /// </summary>
            public string NomeDoTouro
            {
                get
                {
                    return this.nomeDoTouro;
                }
                set
                {
                    if (string.Equals(this.nomeDoTouro, value, StringComparison.Ordinal))
                        return;
                    this.nomeDoTouro = value;
                    this.OnPropertyChanged(PropertyNames.NomeDoTouro);
                }
            }

            /// <summary>
            /// After Atualiza this holds exactly one sub-item per input, in the order of Insumos.
            /// </summary>
            public List<SubItem> SubItens { get; } = new List<SubItem>();

            /// <summary>
            /// Overwrites the sub-item's item id with this item's Id and gives it this item's
            /// repository.
            /// </summary>
            public void AdicionaSubItem(SubItem subitem)
            {
                subitem.IdItemDePesagemVacinacao = this.Id;
                subitem.Repositorio = this.repositorio;
                this.SubItens.Add(subitem);
            }

            public void AdicionaSubItens(IEnumerable<SubItem> subitens)
            {
                foreach (var subitem in subitens)
                    this.AdicionaSubItem(subitem);
            }

            /// <summary>
            /// List.Remove takes out the first matching entry and does nothing when the sub-item is
            /// not in the list.
            /// </summary>
            public void RemoveSubItem(SubItem subitem)
            {
                this.SubItens.Remove(subitem);
            }

            public void RemoveSubItens(IEnumerable<SubItem> subitens)
            {
                foreach (var subitem in subitens)
                    this.RemoveSubItem(subitem);
            }
        }

        /// <summary>
        /// Quantity of one input given to one animal line. It links to the item and to the input
        /// only by Id, which is how calculaConsumos joins them.
        /// </summary>
        public class SubItem : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idPesagemVacinacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDePesagemVacinacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idInsumoDePesagemVacinacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidade;

            public int IdPesagemVacinacao
            {
                get
                {
                    return this.idPesagemVacinacao;
                }
                set
                {
                    if (this.idPesagemVacinacao == value)
                        return;
                    this.idPesagemVacinacao = value;
                    this.OnPropertyChanged(PropertyNames.IdPesagemVacinacao);
                }
            }

            public int IdItemDePesagemVacinacao
            {
                get
                {
                    return this.idItemDePesagemVacinacao;
                }
                set
                {
                    if (this.idItemDePesagemVacinacao == value)
                        return;
                    this.idItemDePesagemVacinacao = value;
                    this.OnPropertyChanged(PropertyNames.IdItemDePesagemVacinacao);
                }
            }

            public int IdInsumoDePesagemVacinacao
            {
                get
                {
                    return this.idInsumoDePesagemVacinacao;
                }
                set
                {
                    if (this.idInsumoDePesagemVacinacao == value)
                        return;
                    this.idInsumoDePesagemVacinacao = value;
                    this.OnPropertyChanged(PropertyNames.IdInsumoDePesagemVacinacao);
                }
            }

            public decimal Quantidade
            {
                get
                {
                    return this.quantidade;
                }
                set
                {
                    if (decimal.Equals(this.quantidade, value))
                        return;
                    this.quantidade = value;
                    this.OnPropertyChanged(PropertyNames.Quantidade);
                }
            }

            /// <summary>
            /// Event handler for PropertyChanged from another object. For the four listed names it
            /// reads the property of the same name from the sender by reflection, copies it into
            /// itself and calls notify; other names are ignored. The sender must have a readable
            /// property of that name and type (int, or byte[] for TimeStamp), otherwise the lookup
            /// or the cast throws.
            /// </summary>
            public void EntityChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        this.Id = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender);
                        this.notify("Id");
                        break;
                    case "IdItemDePesagemVacinacao":
                        this.IdItemDePesagemVacinacao = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender);
                        this.notify("IdItemDePesagemVacinacao");
                        break;
                    case "IdInsumoDePesagemVacinacao":
                        this.IdInsumoDePesagemVacinacao = (int)sender.GetType().GetProperty(e.PropertyName).GetValue(sender);
                        this.notify("IdInsumoDePesagemVacinacao");
                        break;
                    case "TimeStamp":
                        this.TimeStamp = (byte[])sender.GetType().GetProperty(e.PropertyName).GetValue(sender);
                        this.notify("TimeStamp");
                        break;
                }
            }
        }
    }
}
