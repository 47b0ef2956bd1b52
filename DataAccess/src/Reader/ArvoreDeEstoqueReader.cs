/*
 * Builds the stock tree in four queries. The first finds the distinct place, item and lot
 * combinations that appear in the stock movements. The next three fetch the names of just those
 * places, items with their groups, and lots, by the ids collected. The tree is assembled in memory
 * by matching every place, item and lot against those combinations. A place, item or lot is
 * therefore shown only where a movement links it.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Builds the stock tree from the stock movements: each storage place with a movement, the
    /// groups and items that moved there and the lots they moved with; all in name order.
    /// </summary>
    public class ArvoreDeEstoqueReader : BasicReader
    {
        public ArvoreDeEstoqueDTO ConsultaArvore()
        {
            // The database returns one row per distinct combination, however many movements share
            // it. IdLote is null for movements without a lot.
            var chaves = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          group movimento by new { movimento.IdLocal, movimento.IdItem, movimento.IdLote } into g
                          select g.Key).ToList();

            var idsLocais = chaves.Select(c => c.IdLocal).Distinct().ToList();
            var idsItens = chaves.Select(c => c.IdItem).Distinct().ToList();
            // Null lots are skipped here. An item moved at a place only without a lot still
            // appears there, with an empty Lotes list.
            var idsLotes = chaves.Where(c => c.IdLote.HasValue).Select(c => c.IdLote.Value).Distinct().ToList();

            // A place id with no matching storage place row simply yields no place node.
            var locais = Db.GetTable<LocalDeArmazenagemEntity>().Where(l => idsLocais.Contains(l.Id)).Select(l => new { l.Id, l.Nome }).ToList();
            // The inner join on the group drops an item whose group row is missing, so that item
            // vanishes from every place.
            var itens = (from item in Db.GetTable<ItemDeEstoqueEntity>()
                         join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id
                         where idsItens.Contains(item.Id)
                         select new { item.Id, item.Nome, IdGrupo = grupo.Id, NomeDoGrupo = grupo.Nome }).ToList();
            var lotes = Db.GetTable<LoteDeEstoqueEntity>().Where(l => idsLotes.Contains(l.Id)).Select(l => new { l.Id, l.Numero }).ToList();

            return new ArvoreDeEstoqueDTO
            {
                Locais = locais.OrderBy(l => l.Nome).Select(local =>
                {
                    // doLocal narrows the combinations to this place, so lots and items shown
                    // under it are only those that moved here.
                    var doLocal = chaves.Where(c => c.IdLocal == local.Id).ToList();
                    // Example: item 5 moved with lot 9 at place 1 and with lot 10 at place 2.
                    // Under place 1 it lists only lot 9.
                    var itensDoLocal = itens.Where(i => doLocal.Any(c => c.IdItem == i.Id)).ToList();
                    return new ArvoreDeEstoqueDTO.NodeLocal
                    {
                        Id = local.Id,
                        Nome = local.Nome,
                        Grupos = itensDoLocal.GroupBy(i => new { i.IdGrupo, i.NomeDoGrupo }).OrderBy(g => g.Key.NomeDoGrupo).Select(grupo => new ArvoreDeEstoqueDTO.NodeGrupo
                        {
                            Id = grupo.Key.IdGrupo,
                            Nome = grupo.Key.NomeDoGrupo,
                            Itens = grupo.OrderBy(i => i.Nome).Select(item => new ArvoreDeEstoqueDTO.NodeItem
                            {
                                Id = item.Id,
                                Nome = item.Nome,
                                Lotes = lotes.Where(l => doLocal.Any(c => c.IdItem == item.Id && c.IdLote == l.Id)).OrderBy(l => l.Numero)
                                             .Select(l => new ArvoreDeEstoqueDTO.NodeLote { Id = l.Id, Numero = l.Numero }).ToList()
                            }).ToList()
                        }).ToList()
                    };
                }).ToList()
            };
        }
    }
}
