using System;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

namespace BusinessObjects.manager
{
    /// <summary>
    /// Reads, saves and deletes one mapped entity by its primary key through the given data
    /// context; saving and deleting submit the changes at once (inside the context's transaction
    /// when one is open).
    /// </summary>
    public static class GenericService<TContext, TEntity>
        where TContext : DataContext
        where TEntity : class, new()
    {
        /// <summary>
        /// The stored entity with the key; for key 0, a new entity, which the callers fill and save.
        /// </summary>
        public static TEntity GetEntityById(TContext db, int id)
        {
            if (id == 0)
                return new TEntity();
            var chave = db.Mapping.GetMetaType(typeof(TEntity)).IdentityMembers.Single();
            var entidade = Expression.Parameter(typeof(TEntity), "e");
            var igualAoId = Expression.Lambda<Func<TEntity, bool>>(
                Expression.Equal(Expression.PropertyOrField(entidade, chave.Member.Name), Expression.Constant(id, chave.Type)),
                entidade);

            return db.GetTable<TEntity>().SingleOrDefault(igualAoId);
        }

        /// <summary>
        /// An entity with no key yet is inserted; one the context already tracks is updated; one
        /// from outside the context is attached and compared with the stored row, so only the
        /// changed columns are written.
        /// </summary>
        public static TEntity Save(TContext db, TEntity entity)
        {
            var tabela = db.GetTable<TEntity>();
            var chave = db.Mapping.GetMetaType(typeof(TEntity)).IdentityMembers.Single();

            if (Convert.ToInt64(chave.MemberAccessor.GetBoxedValue(entity)) == 0)
            {
                tabela.InsertOnSubmit(entity);
            }
            else if (tabela.GetOriginalEntityState(entity) == null)
            {
                tabela.Attach(entity);
                db.Refresh(RefreshMode.KeepCurrentValues, entity);
            }

            db.SubmitChanges();
            return entity;
        }

        public static void Delete(TContext db, TEntity entity)
        {
            var tabela = db.GetTable<TEntity>();

            if (tabela.GetOriginalEntityState(entity) == null)
                tabela.Attach(entity);

            tabela.DeleteOnSubmit(entity);
            db.SubmitChanges();
        }
    }
}
