/*
 * Lists the items of one or several service sheets, by execution date and then Id. Salva replaces
 * a sheet's stored items with the given ones: it queues the deletions, the inserts and the updates
 * on one context and writes them all in a single submit.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ItemDeFolhaDeServicosDAO : GenericDAO<ItemDeFolhaDeServicos>
    {
        public List<ItemDeFolhaDeServicos> Lista(int idFolha)
        {
            return WorkingUnit.GetDb().GetTable<ItemDeFolhaDeServicos>().Where(i => i.IdFolhaDeServicos == idFolha).OrderBy(i => i.DataDeExecucao).ThenBy(i => i.Id).ToList();
        }

        public List<ItemDeFolhaDeServicos> Lista(List<int> idsFolhas)
        {
            return WorkingUnit.GetDb().GetTable<ItemDeFolhaDeServicos>().Where(i => idsFolhas.Contains(i.IdFolhaDeServicos)).OrderBy(i => i.DataDeExecucao).ThenBy(i => i.Id).ToList();
        }

        /// <summary>
        /// The sheet's items become exactly the given ones: each is tied to the sheet, and stored
        /// items absent from the list are deleted.
        /// </summary>
        public void Salva(IEnumerable<ItemDeFolhaDeServicos> itens, int idFolha)
        {
            var db = WorkingUnit.GetDb();
            var lista = itens.ToList();
            var mantidos = lista.Where(i => i.Id != 0).Select(i => i.Id).ToList();
            // Items already stored on the sheet whose Id is not in the list are deleted. For
            // example, with stored items 1, 2 and 3 and a list holding item 2 and a new item,
            // items 1 and 3 are deleted, item 2 is updated and the new one is inserted. An empty
            // list deletes all of them.
            var removidos = db.GetTable<ItemDeFolhaDeServicos>().Where(i => i.IdFolhaDeServicos == idFolha && !mantidos.Contains(i.Id)).ToList();
            db.GetTable<ItemDeFolhaDeServicos>().DeleteAllOnSubmit(removidos);

            foreach (var item in lista)
            {
                // Set before Grava so that new items are inserted with this sheet's Id, and an
                // item coming from another sheet is moved to this one.
                item.IdFolhaDeServicos = idFolha;
                Grava(db, item);
            }
            db.SubmitChanges();
        }
    }
}
