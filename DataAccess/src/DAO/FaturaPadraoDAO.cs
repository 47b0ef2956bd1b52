using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class FaturaPadraoDAO : GenericDAO<FaturaPadrao>
    {
        /// <summary>
        /// Null when there is none with this id.
        /// </summary>
        public FaturaPadrao Consulta(int id)
        {
            return WorkingUnit.GetDb().GetTable<FaturaPadrao>().FirstOrDefault(e => e.Id == id);
        }

        public List<FaturaPadrao> Lista()
        {
            return WorkingUnit.GetDb().GetTable<FaturaPadrao>().OrderBy(e => e.Nome).ToList();
        }

        /// <summary>
        /// Inserts it when new (Id 0) or writes its changes, and submits.
        /// </summary>
        public FaturaPadrao Salva(FaturaPadrao faturaPadrao)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, faturaPadrao);
            db.SubmitChanges();
            return faturaPadrao;
        }
    }
}
