/*
 * Lists, reads, saves and deletes customer and supplier categories through one projection of the
 * category table into DTOs. SalvaCategoria and ExcluiCategoria call SubmitChanges themselves, so
 * any other change already pending on Db is written with them.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Categories of customers and suppliers. Saving and deleting write at once.
    /// </summary>
    public class CategoriaDeClienteFornecedorRepository : RepositoryBase
    {
        private IQueryable<CategoriaDeClienteFornecedorDTO> Query
        {
            get
            {
                // The projection stays an IQueryable, so the ordering and filters callers add are
                // translated into the SQL query instead of running in memory.
                return from e in Db.GetTable<CategoriaDeClienteFornecedorEntity>()
                       select new CategoriaDeClienteFornecedorDTO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           Ativa = e.Ativa
                       };
            }
        }

        public List<CategoriaDeClienteFornecedorDTO> ListaCategorias()
        {
            return Query.OrderBy(e => e.Nome).ToList();
        }

        /// <summary>
        /// Null when there is none.
        /// </summary>
        public CategoriaDeClienteFornecedorDTO ConsultaCategoria(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void SalvaCategoria(CategoriaDeClienteFornecedorDTO dto)
        {
            var table = Db.GetTable<CategoriaDeClienteFornecedorEntity>();
            CategoriaDeClienteFornecedorEntity entity;
            // Id 0 inserts a new category. Any other Id must exist or the save throws, and only an
            // existing row goes through Copia with the DTO's TimeStamp.
            if (dto.Id == 0)
            {
                entity = new CategoriaDeClienteFornecedorEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == dto.Id);
                if (entity == null) throw new Exception("Categoria não encontrada!");
                Copia(dto.TimeStamp, entity.TimeStamp);
            }

            entity.Nome = dto.Nome;
            entity.Ativa = dto.Ativa;
            // After the submit, the entity's Id and TimeStamp are copied back into the DTO, so a
            // new category's DTO carries its generated Id and the caller can save it again as an
            // update.
            Db.SubmitChanges();
            dto.Id = entity.Id;
            dto.TimeStamp = entity.TimeStamp;
        }

        public void ExcluiCategoria(int id)
        {
            var table = Db.GetTable<CategoriaDeClienteFornecedorEntity>();
            // A missing Id throws instead of being ignored. An existing row is deleted and
            // submitted at once.
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Categoria não encontrada!");
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }
    }
}
