/*
 * Loads, lists, saves and deletes Banco records through the data context from WorkingUnit.GetDb,
 * with GenericService doing the single-record work.
 */
using DataAccess.Context;
using DataAccess.DAO;
using Domain.entity;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace BusinessObjects.manager
{
    public class BancoManager
    {
        #region Consultas

        public Banco Consulta(int id)
        {
            var db = WorkingUnit.GetDb();
            return GenericService<AppDataContext, Banco>.GetEntityById(db, id);
        }

        public IEnumerable<Banco> Lista()
        {
            var db = WorkingUnit.GetDb();
            // The query stays deferred and runs when the caller enumerates the result.
            var result = from banco in db.GetTable<Banco>()
                         select banco;

            return result.AsEnumerable();
        }

        #endregion

        #region Salva/Exclui

        public Banco Salva(Banco banco)
        {
            var db = WorkingUnit.GetDb();
            return GenericService<AppDataContext, Banco>.Save(db, banco);
        }

        public void Exclui(Banco banco)
        {
            var db = WorkingUnit.GetDb();
            GenericService<AppDataContext, Banco>.Delete(db, banco);
        }

        #endregion
    }
}
