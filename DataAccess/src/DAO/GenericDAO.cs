using DataAccess.Context;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

namespace DataAccess.DAO
{
    /// <summary>
    /// Reads, saves and deletes one mapped entity type by its Id, on the data context of the current
    /// working unit (or on the one given). Save and Delete submit at once. Entities that came from
    /// elsewhere (not read through this context) are attached, and their version column then guards
    /// the update or delete.
    /// </summary>
    public class GenericDAO<T> where T : BasicEntity, new()
    {
        protected GenericDAO() { }

        /// <summary>
        /// A new, unsaved entity for Id 0; otherwise the stored row, or null when there is none.
        /// </summary>
        public static T Get(int id)
        {
            if (id == 0) return new T();
            return WorkingUnit.GetDb().GetTable<T>().FirstOrDefault(PorId(id));
        }

        public static List<T> GetAll()
        {
            return WorkingUnit.GetDb().GetTable<T>().ToList();
        }

        public static EntityMsgWrapper Save(T entity)
        {
            return Save(WorkingUnit.GetDb(), entity);
        }

        /// <summary>
        /// Inserts the entity when its Id is 0 (the generated Id is then set on it) and writes the
        /// changes; a refused change is reported through HasErrors instead of thrown.
        /// </summary>
        public static EntityMsgWrapper Save(DataContext db, T entity)
        {
            try
            {
                Grava(db, entity);
                db.SubmitChanges();
                return new EntityMsgWrapper { HasErrors = false };
            }
            catch (Exception)
            {
                return new EntityMsgWrapper { HasErrors = true };
            }
        }

        /// <summary>
        /// All or nothing: every entity of the list is written in one submit.
        /// </summary>
        public static EntityMsgWrapper Save(IEnumerable<T> entities)
        {
            var db = WorkingUnit.GetDb();
            try
            {
                foreach (var entity in entities) Grava(db, entity);
                db.SubmitChanges();
                return new EntityMsgWrapper { HasErrors = false };
            }
            catch (Exception)
            {
                return new EntityMsgWrapper { HasErrors = true };
            }
        }

        public static bool Delete(T entity)
        {
            return Delete(WorkingUnit.GetDb(), entity);
        }

        /// <summary>
        /// False when there is no entity to delete. A refusal of the database (a row still points
        /// at it, or it changed since it was read) is thrown to the caller.
        /// </summary>
        public static bool Delete(DataContext db, T entity)
        {
            if (entity == null) return false;

            Remove(db, entity);
            db.SubmitChanges();
            return true;
        }

        public static bool Delete(IEnumerable<T> entities)
        {
            var db = WorkingUnit.GetDb();
            foreach (var entity in entities.ToList()) Remove(db, entity);
            db.SubmitChanges();
            return true;
        }

        /// <summary>
        /// Queues the insert (Id 0) or, for an entity this context did not read, the update.
        /// </summary>
        protected static void Grava(DataContext db, T entity)
        {
            var table = db.GetTable<T>();
            if (entity.Id == 0) table.InsertOnSubmit(entity);
            else if (table.GetOriginalEntityState(entity) == null) table.Attach(entity, true);
        }

        protected static void Remove(DataContext db, T entity)
        {
            var table = db.GetTable<T>();
            if (table.GetOriginalEntityState(entity) == null) table.Attach(entity);
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Filter on the Id of T itself (not of BasicEntity), which is the member LINQ to SQL maps.
        /// </summary>
        protected static Expression<Func<T, bool>> PorId(int id)
        {
            var entity = Expression.Parameter(typeof(T), "entity");
            var propriedade = Expression.Property(entity, typeof(T).GetProperty("Id"));
            return Expression.Lambda<Func<T, bool>>(Expression.Equal(propriedade, Expression.Constant(id)), entity);
        }
    }
}
