/*
 * Deletes, lists and saves input prices, each tied to a stock item, an agricultural year and a
 * season. Listing reaches the accounting account through the item's stock group. Deleting and
 * saving only queue their writes, and the caller's SubmitChanges stores them.
 */
using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Input prices for budgets, one for each stock item, agricultural year and season.
    /// </summary>
    public class PrecoDeInsumoRepository : RepositoryBase, IPrecoDeInsumoRepository
    {
        public void ExcluiPrecos(IEnumerable<PrecoDeInsumoBO> precosConsultados)
        {
            // Repeated Ids collapse to one, and an empty input returns before any query. Ids with
            // no stored row are simply skipped.
            var ids = precosConsultados.Select(p => p.Id).Distinct().ToList();
            if (!ids.Any()) return;
            var table = Db.GetTable<PrecoDeInsumoEntity>();
            table.DeleteAllOnSubmit(table.Where(p => ids.Contains(p.Id)).ToList());
        }

        /// <summary>
        /// The year's and season's prices of the stock items whose group posts to the accounting
        /// account.
        /// </summary>
        public List<PrecoDeInsumoBO> ListaPrecos(int idContaContabil, int idAnoAgricola, int safra)
        {
            // Inner joins: a price whose stock item or group is missing is not listed.
            return (from preco in Db.GetTable<PrecoDeInsumoEntity>()
                    join item in Db.GetTable<ItemDeEstoqueEntity>() on preco.IdItemDeEstoque equals item.Id
                    join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id
                    where grupo.IdContaContabil == idContaContabil && preco.IdAnoAgricola == idAnoAgricola && preco.Safra == safra
                    orderby preco.Id
                    select new PrecoDeInsumoBO
                    {
                        Id = preco.Id,
                        TimeStamp = preco.TimeStamp,
                        IdAnoAgricola = preco.IdAnoAgricola,
                        Safra = preco.Safra,
                        IdItemDeEstoque = preco.IdItemDeEstoque,
                        PrecoUnitario = preco.PrecoUnitario
                    }).ToList();
        }

        public void SalvaPrecos(IEnumerable<PrecoDeInsumoBO> precos)
        {
            var table = Db.GetTable<PrecoDeInsumoEntity>();
            foreach (var preco in precos)
            {
                PrecoDeInsumoEntity entity;
                // Id 0 inserts. Each existing price is fetched by its own query, and an unknown
                // nonzero Id throws, leaving the earlier prices of the call queued.
                if (preco.Id == 0)
                {
                    entity = new PrecoDeInsumoEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    entity = table.FirstOrDefault(p => p.Id == preco.Id);
                    if (entity == null) throw new Exception("Preço de insumo não encontrado!");
                }
                entity.IdAnoAgricola = preco.IdAnoAgricola;
                entity.Safra = preco.Safra;
                entity.IdItemDeEstoque = preco.IdItemDeEstoque;
                entity.PrecoUnitario = preco.PrecoUnitario;
                Copia(preco.TimeStamp, entity.TimeStamp);
                // Lets the BO's handler receive the row's later property changes.
                entity.PropertyChanged += preco.EntityChanged;
            }
        }
    }
}
