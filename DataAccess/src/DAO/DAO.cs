using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;

namespace DataAccess.DAO
{
    /// <summary>
    /// GenericDAO whose saves hand back the saved entity and let a refusal of the database reach
    /// the caller.
    /// </summary>
    public class DAO<T> : GenericDAO<T> where T : BasicEntity, new()
    {
        public static new T Save(T entity)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, entity);
            db.SubmitChanges();
            return entity;
        }

        public static new void Save(IEnumerable<T> entities)
        {
            var db = WorkingUnit.GetDb();
            foreach (var entity in entities) Grava(db, entity);
            db.SubmitChanges();
        }
    }
}
