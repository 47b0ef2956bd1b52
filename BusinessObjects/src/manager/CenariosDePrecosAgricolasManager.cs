/*
 * Manages CenarioDePrecosAgricolas records and their ItemDeCenarioDePrecosAgricolas items through
 * the context from WorkingUnit.GetDb(). Each public static method creates a new manager and
 * forwards to a private instance method. Reads join each row to a related entity to fill a display
 * name that is not stored: scenarios get the user's Nome, and items get the stock item's Nome.
 * Writes submit their changes and then read back through those same readers, so postCenario
 * returns getCenario's result and postItens returns getItens's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using Domain.entity;

namespace BusinessObjects.manager
{
    public partial class CenariosDePrecosAgricolasManager
    {
        public static IEnumerable<CenarioDePrecosAgricolas> GetCenarios()
        {
            return new CenariosDePrecosAgricolasManager().getCenarios();
        }

        public static CenarioDePrecosAgricolas GetCenario(int idCenario)
        {
            return new CenariosDePrecosAgricolasManager().getCenario(idCenario);
        }

        public static CenarioDePrecosAgricolas PostCenario(CenarioDePrecosAgricolas cenario)
        {
            return new CenariosDePrecosAgricolasManager().postCenario(cenario);
        }

        public static void DeleteCenario(CenarioDePrecosAgricolas cenario)
        {
            new CenariosDePrecosAgricolasManager().deleteCenario(cenario);
        }

        public static IEnumerable<ItemDeCenarioDePrecosAgricolas> GetItens(int idCenario)
        {
            return new CenariosDePrecosAgricolasManager().getItens(idCenario);
        }

        public static IEnumerable<ItemDeCenarioDePrecosAgricolas> PostItens(IEnumerable<ItemDeCenarioDePrecosAgricolas> itens)
        {
            return new CenariosDePrecosAgricolasManager().postItens(itens);
        }

        private IEnumerable<CenarioDePrecosAgricolas> getCenarios()
        {
            AppDataContext db = WorkingUnit.GetDb();

            var cenariosReturn = new List<CenarioDePrecosAgricolas>();
            // Inner join on IdUsuario, ordered by Nome: a scenario whose IdUsuario matches no
            // UsuarioEntity is left out of the result.
            var cenarios =
                from cenario in db.GetTable<CenarioDePrecosAgricolas>()
                join usuario in db.GetTable<DataAccess.Entity.UsuarioEntity>() on cenario.IdUsuario equals usuario.Id
                orderby cenario.Nome
                select new { cenario, usuario };

            foreach (var item in cenarios)
            {
                item.cenario.NomeDoUsuario = item.usuario.Nome;
                cenariosReturn.Add(item.cenario);
            }

            return cenariosReturn;
        }

        private CenarioDePrecosAgricolas getCenario(int idCenario)
        {
            // Loads every scenario through getCenarios and filters in memory, so the same join
            // rule applies: a scenario with no matching user is reported as not found.
            var query = getCenarios().Where(c => c.Id == idCenario);
            CenarioDePrecosAgricolas cenario = query.FirstOrDefault();

            // A missing Id throws instead of returning null, so postCenario also throws if the
            // saved scenario cannot be read back.
            if (cenario == null)
                throw new Exception("Cenário não encontrado!");

            return cenario;
        }

        private CenarioDePrecosAgricolas postCenario(CenarioDePrecosAgricolas cenario)
        {
            AppDataContext db = WorkingUnit.GetDb();

            // An Id above 0 means an existing scenario, which is attached as modified. Otherwise
            // the scenario is inserted and submitted.
            if (cenario.Id > 0)
                db.GetTable<CenarioDePrecosAgricolas>().Attach(cenario, true);
            else
            {
                db.GetTable<CenarioDePrecosAgricolas>().InsertOnSubmit(cenario);
                db.SubmitChanges();
            }

            db.SubmitChanges();

            // Re-reads the scenario so the returned object carries NomeDoUsuario, which the
            // caller's instance may lack.
            return getCenario(cenario.Id);
        }

        private void deleteCenario(CenarioDePrecosAgricolas cenario)
        {
            AppDataContext db = WorkingUnit.GetDb();

            db.GetTable<CenarioDePrecosAgricolas>().Attach(cenario);
            db.GetTable<CenarioDePrecosAgricolas>().DeleteOnSubmit(cenario);

            db.SubmitChanges();
        }

        private IEnumerable<ItemDeCenarioDePrecosAgricolas> postItens(IEnumerable<ItemDeCenarioDePrecosAgricolas> itens)
        {
            // Empty input returns at once without touching the database, so the scenario's
            // existing items are kept.
            if (!itens.Any())
                return itens;

            AppDataContext db = WorkingUnit.GetDb();

            // The whole batch is taken to belong to the first item's scenario, and every item is
            // later forced to this IdCenario. For example, items with IdCenario 5 and 7 are all
            // saved under 5.
            var idCenario = itens.First().IdCenario;
            var itensAExcluir = (
                from itemDeCenario in db.GetTable<ItemDeCenarioDePrecosAgricolas>()
                where itemDeCenario.IdCenario == idCenario
                select
                    itemDeCenario
                ).ToList();

            // Replace-all: every stored item of the scenario is queued for deletion and the given
            // items are inserted as new rows, all committed by the single SubmitChanges below.
            db.GetTable<ItemDeCenarioDePrecosAgricolas>().DeleteAllOnSubmit(itensAExcluir);

            foreach (var item in itens)
            {
                // The Id is reset to 0 so each item is inserted as a new row, even if it came from
                // an earlier read.
                item.Id = 0;
                item.IdCenario = idCenario;
                db.GetTable<ItemDeCenarioDePrecosAgricolas>().InsertOnSubmit(item);
            }

            db.SubmitChanges();

            return getItens(idCenario);
        }

        private IEnumerable<ItemDeCenarioDePrecosAgricolas> getItens(int idCenario)
        {
            AppDataContext db = WorkingUnit.GetDb();

            var itensReturn = new List<ItemDeCenarioDePrecosAgricolas>();
            // Inner join on IdItemDeEstoque, so items whose stock item is missing are not
            // returned. The result is sorted by the stock item's Nome.
            var itens =
                from itemDeCenario in db.GetTable<ItemDeCenarioDePrecosAgricolas>()
                join itemDeEstoque in db.GetTable<DataAccess.Entity.ItemDeEstoqueEntity>() on itemDeCenario.IdItemDeEstoque equals itemDeEstoque.Id
                where itemDeCenario.IdCenario == idCenario
                orderby itemDeEstoque.Nome
                select new { itemDeCenario, itemDeEstoque };

            foreach (var item in itens)
            {
                // NomeDoItemDeEstoque is not stored; it is filled from the joined stock item.
                item.itemDeCenario.NomeDoItemDeEstoque = item.itemDeEstoque.Nome;
                itensReturn.Add(item.itemDeCenario);
            }

            return itensReturn;
        }
    }
}
