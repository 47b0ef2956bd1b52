/*
 * Reads, saves and deletes user profile rows, and each write is only queued on Db until the caller
 * submits. Saving inserts when the Id is 0 and otherwise updates the stored row, and both paths
 * fill the row through adapta.
 */
using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// User profiles.
    /// </summary>
    public class PerfilRepository : RepositoryBase, IPerfilRepository
    {
        /// <summary>
        /// Null when there is no such profile.
        /// </summary>
        public PerfilBO ConsultaPerfil(int idPerfil)
        {
            // The projection runs inside the query, so at most one BO is built, and no match gives
            // null.
            return Db.GetTable<PerfilEntity>().Where(p => p.Id == idPerfil).Select(p => new PerfilBO
            {
                Id = p.Id,
                TimeStamp = p.TimeStamp,
                Nome = p.Nome
            }).FirstOrDefault();
        }

        public void SalvaPerfil(PerfilBO perfil)
        {
            var table = Db.GetTable<PerfilEntity>();

            if (perfil.Id == 0)
            {
                var entity = new PerfilEntity(); adapta(perfil, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += perfil.EntityChanged;
            }
            else
            {
                // A non-zero Id with no stored row raises instead of falling back to an insert.
                var entity = table.FirstOrDefault(p => p.Id == perfil.Id);
                if (entity == null) throw new Exception("Perfil não encontrado!");
                adapta(perfil, entity);
                entity.PropertyChanged += perfil.EntityChanged;
            }
        }

        public void ExcluiPerfil(int idPerfil)
        {
            var table = Db.GetTable<PerfilEntity>();
            var entity = table.FirstOrDefault(p => p.Id == idPerfil);
            // Unlike ConsultaPerfil, a missing Id here is an error, not a null.
            if (entity == null) throw new Exception("Perfil não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Copies the fields that insert and update share, so a new profile field only needs adding
        /// here.
        /// </summary>
        private void adapta(PerfilBO bo, PerfilEntity entity)
        {
            entity.Nome = bo.Nome;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
