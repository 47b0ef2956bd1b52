/*
 * Reads stock items from the database and returns them as ItemDeEstoqueDTO objects, optionally
 * filled with their child data. Four query properties project the active-ingredient,
 * usage-indication, consuming-farm and nutrient tables into nested DTOs. They stay unexecuted
 * IQueryable objects, which the listing methods narrow with the same filter they apply to the
 * items. Each listing method first materializes the items from QueryItens, then passes that list
 * and each child query to the private carrega methods, which run the child query once, group its
 * rows by item id and attach them only to items of the matching type. ConsultaItem fetches a
 * single item with separate per-item queries, and the feed and product lists return items without
 * child data.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class ItemDeEstoqueReader : BasicReader
    {
        /// <summary>
        /// Projects every active-ingredient row into the nested DTO. Nothing runs until the query
        /// is enumerated, so callers can add Where or join clauses that become part of the same
        /// database query. Each row keeps IdItemDeEstoque, which the carrega methods use as the
        /// grouping key.
        /// </summary>
        public IQueryable<ItemDeEstoqueDTO.PrincipioAtivoDTO> QueryPrincipiosAtivos => from principioAtivo in Db.GetTable<PrincipioAtivoEntity>()
                                                                                       select new ItemDeEstoqueDTO.PrincipioAtivoDTO
                                                                                       {
                                                                                           Concentracao = principioAtivo.Concentracao,
                                                                                           Id = principioAtivo.Id,
                                                                                           IdItemDeEstoque = principioAtivo.IdItemDeEstoque,
                                                                                           Nome = principioAtivo.Nome,
                                                                                       };

        /// <summary>
        /// The inner join with the culture table supplies NomeDaCultura. An indication whose
        /// IdCultura has no matching culture row drops out of the result; it does not appear with
        /// an empty name.
        /// </summary>
        public IQueryable<ItemDeEstoqueDTO.IndicacaoDeUsoDTO> QueryIndicacoesDeUso => from indicacaoDeUso in Db.GetTable<IndicacaoDeUsoDeDefensivoEntity>()
                                                                                     join cultura in Db.GetTable<CulturaEntity>() on indicacaoDeUso.IdCultura equals cultura.Id
                                                                                     select new ItemDeEstoqueDTO.IndicacaoDeUsoDTO
                                                                                     {
                                                                                         Carencia = indicacaoDeUso.Carencia,
                                                                                         Id = indicacaoDeUso.Id,
                                                                                         IdCultura = indicacaoDeUso.IdCultura,
                                                                                         IdItemDeEstoque = indicacaoDeUso.IdItemDeEstoque,
                                                                                         IntervaloEntreAplicacoes = indicacaoDeUso.IntervaloEntreAplicacoes,
                                                                                         MaiorDose = indicacaoDeUso.MaiorDose,
                                                                                         MenorDose = indicacaoDeUso.MenorDose,
                                                                                         MaximoDeAplicacoes = indicacaoDeUso.MaximoDeAplicacoes,
                                                                                         NomeCientificoDoAlvoBiologico = indicacaoDeUso.NomeCientificoDoAlvoBiologico,
                                                                                         NomeComumDoAlvoBiologico = indicacaoDeUso.NomeComumDoAlvoBiologico,
                                                                                         NomeDaCultura = cultura.Nome,
                                                                                         UnidadeDeDosagem = indicacaoDeUso.UnidadeDeDosagem,
                                                                                         VolumeDeCalda = indicacaoDeUso.VolumeDeCalda
                                                                                     };

        /// <summary>
        /// The inner join with the farm table supplies NomeDaGranja, so a consumption record that
        /// points at a farm id with no farm row is not returned.
        /// </summary>
        public IQueryable<ItemDeEstoqueDTO.GranjaConsumidoraDTO> QueryGranjasConsumidoras => from granjaConsumidora in Db.GetTable<GranjaConsumidoraEntity>()
                                                                                            join granja in Db.GetTable<Granja>() on granjaConsumidora.IdGranja equals granja.Id
                                                                                            select new ItemDeEstoqueDTO.GranjaConsumidoraDTO
                                                                                            {
                                                                                                Id = granjaConsumidora.Id,
                                                                                                IdGranja = granjaConsumidora.IdGranja,
                                                                                                IdItemDeEstoque = granjaConsumidora.IdItemDeEstoque,
                                                                                                NomeDaGranja = granja.Nome
                                                                                            };

        /// <summary>
        /// Copies each percentage column of the fertilizer nutrient table one to one, with no
        /// conversion. carregaNutrientes attaches one such row per item, and ConsultaItem takes the
        /// first match.
        /// </summary>
        public IQueryable<ItemDeEstoqueDTO.NutrientesDTO> QueryNutrientes => from nutrientes in Db.GetTable<NutrientesDeFertilizanteEntity>()
                                                                             select new ItemDeEstoqueDTO.NutrientesDTO
                                                                             {
                                                                                 Id = nutrientes.Id,
                                                                                 IdItemDeEstoque = nutrientes.IdItemDeEstoque,
                                                                                 PercN = nutrientes.PercN,
                                                                                 PercP = nutrientes.PercP,
                                                                                 PercK = nutrientes.PercK,
                                                                                 PercCa = nutrientes.PercCa,
                                                                                 PercMg = nutrientes.PercMg,
                                                                                 PercS = nutrientes.PercS,
                                                                                 PercB = nutrientes.PercB,
                                                                                 PercZn = nutrientes.PercZn,
                                                                                 PercFe = nutrientes.PercFe,
                                                                                 PercCu = nutrientes.PercCu,
                                                                                 PercMn = nutrientes.PercMn,
                                                                                 PercMo = nutrientes.PercMo,
                                                                                 PercCo = nutrientes.PercCo,
                                                                                 PercMo1 = nutrientes.PercMo1,
                                                                                 PercC = nutrientes.PercC,
                                                                                 PercCn = nutrientes.PercCn,
                                                                                 PercNa = nutrientes.PercNa,
                                                                                 PercCOT = nutrientes.PercCOT,
                                                                                 PercP2O = nutrientes.PercP2O,
                                                                                 PercSi = nutrientes.PercSi,
                                                                                 PercP2O5 = nutrientes.PercP2O5,
                                                                                 PercEHT = nutrientes.PercEHT,
                                                                                 PercAh = nutrientes.PercAh,
                                                                                 PercAf = nutrientes.PercAf,
                                                                                 PercCaO = nutrientes.PercCaO,
                                                                                 PercK2O = nutrientes.PercK2O,
                                                                                 PercMa = nutrientes.PercMa,
                                                                                 PercSO4 = nutrientes.PercSO4,
                                                                                 PercMgO = nutrientes.PercMgO,
                                                                                 PercIS = nutrientes.PercIS
                                                                             };

        /// <summary>
        /// Loads every item and every child row with no filter, running five queries: one for the
        /// items and one per child table. The children are grouped in memory, so the cost grows
        /// with the full size of each child table.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaItens()
        {
            // ToList executes the item query here, so the carrega methods modify the same DTO
            // instances that are returned.
            var itens = QueryItens.ToList();
            // Order matters here. carregaPrincipiosAtivos creates InfoInsumo for input items, and
            // carregaIndicacoesDeUso on the next line writes into that object.
            carregaPrincipiosAtivos(itens, QueryPrincipiosAtivos);
            carregaIndicacoesDeUso(itens, QueryIndicacoesDeUso);
            carregaNutrientes(itens, QueryNutrientes);
            carregaGranjasConsumidoras(itens, QueryGranjasConsumidoras);
            return itens;
        }

        /// <summary>
        /// Loads only the items whose Id is in ids and applies the same filter to each child query,
        /// so unrelated child rows are not fetched. An empty ids gives an empty list, and ids that
        /// match no item are simply absent. There is no OrderBy, so the order is whatever the
        /// database returns.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaItens(IEnumerable<int> ids)
        {
            // ids is read by all five queries, so it should yield the same values each time it is
            // read.
            var queryItens = QueryItens.Where(item => ids.Contains(item.Id));
            var itens = queryItens.ToList();

            // Child rows are filtered on their own IdItemDeEstoque, which equals the parent
            // item.Id, so no join with the item table is needed here.
            var queryPrincipiosAtivos = QueryPrincipiosAtivos.Where(principioAtivo => ids.Contains(principioAtivo.IdItemDeEstoque));
            var queryIndicacoesDeUso = QueryIndicacoesDeUso.Where(indicacaoDeUso => ids.Contains(indicacaoDeUso.IdItemDeEstoque));
            var queryNutrientes = QueryNutrientes.Where(nutrientes => ids.Contains(nutrientes.IdItemDeEstoque));
            var queryGranjasConsumidoras = QueryGranjasConsumidoras.Where(granjaConsumidora => ids.Contains(granjaConsumidora.IdItemDeEstoque));

            carregaPrincipiosAtivos(itens, queryPrincipiosAtivos);
            carregaIndicacoesDeUso(itens, queryIndicacoesDeUso);
            carregaNutrientes(itens, queryNutrientes);
            carregaGranjasConsumidoras(itens, queryGranjasConsumidoras);
            return itens;
        }

        public List<ItemDeEstoqueDTO> ListaItensComPesagemHabilitada()
        {
            // Unlike ListaItens, this result is ordered by name, and the carrega methods keep that
            // order because they only modify the listed items in place.
            var queryItens = QueryItens.Where(item => item.PesagemHabilitada).OrderBy(item => item.Nome);
            var itens = queryItens.ToList();

            // The child DTOs do not carry PesagemHabilitada, so each child query joins back to the
            // item table to apply the same condition in the database. Without the join, every
            // child row would be fetched and then ignored by the lookups.
            var queryPrincipiosAtivos = from principioAtivo in QueryPrincipiosAtivos
                                        join item in Db.GetTable<ItemDeEstoqueEntity>() on principioAtivo.IdItemDeEstoque equals item.Id
                                        where item.PesagemHabilitada
                                        select principioAtivo;

            var queryIndicacoesDeUso = from indicacaoDeUso in QueryIndicacoesDeUso
                                       join item in Db.GetTable<ItemDeEstoqueEntity>() on indicacaoDeUso.IdItemDeEstoque equals item.Id
                                       where item.PesagemHabilitada
                                       select indicacaoDeUso;

            var queryNutrientes = from nutrientes in QueryNutrientes
                                  join item in Db.GetTable<ItemDeEstoqueEntity>() on nutrientes.IdItemDeEstoque equals item.Id
                                  where item.PesagemHabilitada
                                  select nutrientes;

            var queryGranjasConsumidoras = from granjaConsumidora in QueryGranjasConsumidoras
                                           join item in Db.GetTable<ItemDeEstoqueEntity>() on granjaConsumidora.IdItemDeEstoque equals item.Id
                                           where item.PesagemHabilitada
                                           select granjaConsumidora;

            carregaPrincipiosAtivos(itens, queryPrincipiosAtivos);
            carregaIndicacoesDeUso(itens, queryIndicacoesDeUso);
            carregaNutrientes(itens, queryNutrientes);
            carregaGranjasConsumidoras(itens, queryGranjasConsumidoras);
            return itens;
        }

        /// <summary>
        /// Returns the feed items that have a formula which is activated and not inactivated,
        /// ordered by name, without child data.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaRacoes()
        {
            // The join yields one row per matching formula, so an item with two such formulas
            // appears twice in the list. Typing the variable as IEnumerable does not run the
            // query; ToList below does.
            IEnumerable<ItemDeEstoqueDTO> queryItens = QueryItens.Join(Db.GetTable<FormulaDeRacaoEntity>(),
                                                                     item => item.Id,
                                                                     formula => formula.IdProduto,
                                                                     (item, formula) => new { item, formula })
                                                             .Where(a => a.formula.DataDaAtivacao.HasValue && !a.formula.DataDaInativacao.HasValue)
                                                             .OrderBy(a => a.item.Nome)
                                                             .Select(a => a.item);
            return queryItens.ToList();
        }

        /// <summary>
        /// Returns each feed item whose active formula contains at least one ingredient of type
        /// MedicamentoVeterinario. Each item appears once, ordered by name, without child data.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaRacoesMedicadas()
        {
            // The join chain goes from the item to its formulas, from each formula to its formula
            // lines, and from each line's IdProduto to the ingredient item. The nested anonymous
            // types are why the filter reads a.a.a. A feed with three medicated ingredients
            // produces three identical rows at this point.
            var queryIngredientes = QueryItens.Join(Db.GetTable<FormulaDeRacaoEntity>(),
                                                item => item.Id,
                                                formula => formula.IdProduto,
                                                (item, formula) => new { item, formula })
                                        .Join(Db.GetTable<ItemDeFormulaDeRacaoEntity>(),
                                            a => a.formula.Id,
                                            itemDeFormula => itemDeFormula.IdFormulaDeRacao,
                                            (a, itemDeFormula) => new { a, itemDeFormula })
                                        .Join(Db.GetTable<ItemDeEstoqueEntity>(),
                                            a => a.itemDeFormula.IdProduto,
                                            ingrediente => ingrediente.Id,
                                            (a, ingrediente) => new { a, ingrediente })
                                        .Where(a => a.a.a.formula.DataDaAtivacao.HasValue &&
                                                !a.a.a.formula.DataDaInativacao.HasValue &&
                                                a.ingrediente.IdTipo == TipoDeEstoqueVO.MedicamentoVeterinario.Id)
                                        .OrderBy(a => a.a.a.item.Nome)
                                        .Select(a => a.a.a.item);

            // ToLookup groups the rows by item Id in memory and keeps the groups in the order
            // their keys first appear, so the name ordering from the query survives. For example,
            // rows with Ids 7, 7, 9 give two groups, and the loop below keeps the first item of
            // each, producing items 7 then 9.
            var queryResult = queryIngredientes.ToLookup(i => i.Id);
            var result = new List<ItemDeEstoqueDTO>();
            foreach (var grp in queryResult)
            {
                result.Add(grp.First());
            }
            return result;
        }

        /// <summary>
        /// Returns the items of one group with their children, ordered by name. Each child query
        /// joins the item table to filter on IdGrupo, for the same reason as in
        /// ListaItensComPesagemHabilitada.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaItensDoGrupo(int idGrupo)
        {
            var queryItens = QueryItens.Where(item => item.IdGrupo == idGrupo).OrderBy(item => item.Nome);
            var itens = queryItens.ToList();

            var queryPrincipiosAtivos = from principioAtivo in QueryPrincipiosAtivos
                                        join item in Db.GetTable<ItemDeEstoqueEntity>() on principioAtivo.IdItemDeEstoque equals item.Id
                                        where item.IdGrupo == idGrupo
                                        select principioAtivo;

            var queryIndicacoesDeUso = from indicacaoDeUso in QueryIndicacoesDeUso
                                       join item in Db.GetTable<ItemDeEstoqueEntity>() on indicacaoDeUso.IdItemDeEstoque equals item.Id
                                       where item.IdGrupo == idGrupo
                                       select indicacaoDeUso;

            var queryNutrientes = from nutrientes in QueryNutrientes
                                  join item in Db.GetTable<ItemDeEstoqueEntity>() on nutrientes.IdItemDeEstoque equals item.Id
                                  where item.IdGrupo == idGrupo
                                  select nutrientes;

            var queryGranjasConsumidoras = from granjaConsumidora in QueryGranjasConsumidoras
                                           join item in Db.GetTable<ItemDeEstoqueEntity>() on granjaConsumidora.IdItemDeEstoque equals item.Id
                                           where item.IdGrupo == idGrupo
                                           select granjaConsumidora;

            carregaPrincipiosAtivos(itens, queryPrincipiosAtivos);
            carregaIndicacoesDeUso(itens, queryIndicacoesDeUso);
            carregaNutrientes(itens, queryNutrientes);
            carregaGranjasConsumidoras(itens, queryGranjasConsumidoras);
            return itens;
        }

        /// <summary>
        /// Returns the items of one type. The carrega methods only act on the input and feed types,
        /// so for any other idTipo the child queries still run but nothing is attached. For the
        /// input type the farm query fetches rows that go unused, and for the feed type the three
        /// input queries do.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaItensDoTipo(int idTipo)
        {
            var queryItens = QueryItens.Where(item => item.IdTipo == idTipo).OrderBy(item => item.Nome);
            var itens = queryItens.ToList();

            var queryPrincipiosAtivos = from principioAtivo in QueryPrincipiosAtivos
                                        join item in Db.GetTable<ItemDeEstoqueEntity>() on principioAtivo.IdItemDeEstoque equals item.Id
                                        where item.IdTipo == idTipo
                                        select principioAtivo;

            var queryIndicacoesDeUso = from indicacaoDeUso in QueryIndicacoesDeUso
                                       join item in Db.GetTable<ItemDeEstoqueEntity>() on indicacaoDeUso.IdItemDeEstoque equals item.Id
                                       where item.IdTipo == idTipo
                                       select indicacaoDeUso;

            var queryNutrientes = from nutrientes in QueryNutrientes
                                  join item in Db.GetTable<ItemDeEstoqueEntity>() on nutrientes.IdItemDeEstoque equals item.Id
                                  where item.IdTipo == idTipo
                                  select nutrientes;

            var queryGranjasConsumidoras = from granjaConsumidora in QueryGranjasConsumidoras
                                           join item in Db.GetTable<ItemDeEstoqueEntity>() on granjaConsumidora.IdItemDeEstoque equals item.Id
                                           where item.IdTipo == idTipo
                                           select granjaConsumidora;

            carregaPrincipiosAtivos(itens, queryPrincipiosAtivos);
            carregaIndicacoesDeUso(itens, queryIndicacoesDeUso);
            carregaNutrientes(itens, queryNutrientes);
            carregaGranjasConsumidoras(itens, queryGranjasConsumidoras);
            return itens;
        }

        /// <summary>
        /// Returns the items of one culture, unordered and without child data, so InfoInsumo,
        /// Nutrientes and GranjasConsumidoras keep whatever QueryItens gives them.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaItensDaCultura(int idCultura)
        {
            var queryItens = QueryItens.Where(item => item.IdCultura == idCultura);
            var itens = queryItens.ToList();
            return itens;
        }

        /// <summary>
        /// Keeps only active items of the Produto or ProdutoAgricola types, ordered by name,
        /// without child data.
        /// </summary>
        public List<ItemDeEstoqueDTO> ListaProdutos()
        {
            var queryItens = QueryItens.Where(item => item.Ativo && (item.IdTipo == TipoDeEstoqueVO.Produto.Id || item.IdTipo == TipoDeEstoqueVO.ProdutoAgricola.Id)).OrderBy(item => item.Nome);
            var itens = queryItens.ToList();
            return itens;
        }

        /// <summary>
        /// Returns a single item with its child data, or null when no item has that id. Child data
        /// comes from separate per-item queries instead of the carrega methods: three more round
        /// trips for an input item and one for a feed item.
        /// </summary>
        public ItemDeEstoqueDTO ConsultaItem(int idItem)
        {
            ItemDeEstoqueDTO item = QueryItens.FirstOrDefault(i => i.Id == idItem);
            if (item == null)
                return null;

            // Only input items get InfoInsumo and Nutrientes; for other types these properties
            // stay as QueryItens left them.
            if (item.IdTipo == TipoDeEstoqueVO.Insumo.Id)
            {
                item.InfoInsumo = new ItemDeEstoqueDTO.InfoInsumoDTO
                {
                    PrincipiosAtivos = QueryPrincipiosAtivos.Where(p => p.IdItemDeEstoque == idItem).ToList(),
                    IndicacoesDeUso = QueryIndicacoesDeUso.Where(p => p.IdItemDeEstoque == idItem).ToList()
                };
                // FirstOrDefault takes the first nutrient row, or null when there is none. Unlike
                // carregaNutrientes, a second row for the same item raises no error here.
                item.Nutrientes = QueryNutrientes.FirstOrDefault(n => n.IdItemDeEstoque == idItem);
            }

            // Unlike the list methods, which leave non-feed items untouched, this sets
            // GranjasConsumidoras to null for every type other than Racao.
            item.GranjasConsumidoras = item.Tipo == TipoDeEstoqueVO.Racao ? QueryGranjasConsumidoras.Where(g => g.IdItemDeEstoque == item.Id).ToList() : null;

            return item;
        }

        /// <summary>
        /// Creates a fresh InfoInsumo for each input item and fills its PrincipiosAtivos. Any
        /// InfoInsumo already on the item is replaced, so this must be the first carrega call that
        /// touches InfoInsumo.
        /// </summary>
        private void carregaPrincipiosAtivos(IEnumerable<ItemDeEstoqueDTO> itens, IEnumerable<ItemDeEstoqueDTO.PrincipioAtivoDTO> principiosAtivos)
        {
            // ToLookup runs the query once and groups the rows by item id. Indexing a lookup with
            // an id that has no rows returns an empty sequence, so input items without active
            // ingredients get an empty list, not null.
            var lookup = principiosAtivos.ToLookup(p => p.IdItemDeEstoque);
            foreach (ItemDeEstoqueDTO item in itens)
            {
                if (item.IdTipo != TipoDeEstoqueVO.Insumo.Id)
                    continue;
                item.InfoInsumo = new ItemDeEstoqueDTO.InfoInsumoDTO { PrincipiosAtivos = lookup[item.Id].ToList() };
            }
        }

        /// <summary>
        /// Fills IndicacoesDeUso on the InfoInsumo that carregaPrincipiosAtivos created. Called
        /// earlier, an input item whose InfoInsumo is still null would throw NullReferenceException
        /// at the assignment below.
        /// </summary>
        private void carregaIndicacoesDeUso(IEnumerable<ItemDeEstoqueDTO> itens, IEnumerable<ItemDeEstoqueDTO.IndicacaoDeUsoDTO> indicacoesDeUso)
        {
            // As with the active ingredients, an input item with no indication rows gets an empty
            // list from the lookup.
            var lookup = indicacoesDeUso.ToLookup(p => p.IdItemDeEstoque);
            foreach (ItemDeEstoqueDTO item in itens)
            {
                if (item.IdTipo != TipoDeEstoqueVO.Insumo.Id)
                    continue;
                item.InfoInsumo.IndicacoesDeUso = lookup[item.Id].ToList();
            }
        }

        /// <summary>
        /// Attaches each input item's single nutrient row, or null if it has none.
        /// </summary>
        private void carregaNutrientes(IEnumerable<ItemDeEstoqueDTO> itens, IEnumerable<ItemDeEstoqueDTO.NutrientesDTO> nutrientes)
        {
            // ToDictionary throws ArgumentException if two nutrient rows share the same
            // IdItemDeEstoque, so the whole listing call fails in that case.
            var dic = nutrientes.ToDictionary(p => p.IdItemDeEstoque);
            foreach (ItemDeEstoqueDTO item in itens)
            {
                if (item.IdTipo != TipoDeEstoqueVO.Insumo.Id)
                    continue;
                // ContainsKey guards the indexer, which would otherwise throw KeyNotFoundException
                // for an item with no nutrient row.
                item.Nutrientes = dic.ContainsKey(item.Id) ? dic[item.Id] : null;
            }
        }

        /// <summary>
        /// Attaches consuming farms only to feed items, meaning IdTipo equal to Racao. As with the
        /// other lookups, a feed with no farm rows gets an empty list.
        /// </summary>
        private void carregaGranjasConsumidoras(IEnumerable<ItemDeEstoqueDTO> itens, IEnumerable<ItemDeEstoqueDTO.GranjaConsumidoraDTO> granjasConsumidoras)
        {
            var lookup = granjasConsumidoras.ToLookup(p => p.IdItemDeEstoque);
            foreach (ItemDeEstoqueDTO item in itens)
            {
                if (item.IdTipo != TipoDeEstoqueVO.Racao.Id)
                    continue;
                item.GranjasConsumidoras = lookup[item.Id].ToList();
            }
        }
    }
}
