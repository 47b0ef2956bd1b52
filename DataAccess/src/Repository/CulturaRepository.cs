/*
 * Reads and maintains crops. Query projects every crop row into a CulturaBO. CriaPool loads them
 * all into a dictionary by id, and Consulta uses that dictionary when it exists and the database
 * otherwise. Lista always goes to the database, sorted by name. Salva queues an insert or update,
 * and Exclui queues a delete. Both then set the pool to null, so later look-ups hit the database
 * until CriaPool runs again.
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
    /// Crops. After CriaPool every crop is read once and the look-ups by id answer from memory.
    /// </summary>
    public class CulturaRepository : RepositoryBase, ICulturaRepository
    {
        /// <summary>
        /// Null means no pool is loaded, which is the starting state and the state after any
        /// change.
        /// </summary>
        private Dictionary<int, CulturaBO> pool;

        private IQueryable<CulturaBO> Query
        {
            get
            {
                return from e in Db.GetTable<CulturaEntity>()
                       select new CulturaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           Comercial = e.Comercial,
                           Cobertura = e.Cobertura,
                           Ativo = e.Ativo,
                           IdUnidadeDeMedida = e.IdUnidadeDeMedida,
                           IdContaCulturasEmFormacao = e.IdContaCulturasEmFormacao,
                           IdContaCmv = e.IdContaCmv,
                           IdContaDeReceita = e.IdContaDeReceita,
                           FatorDeConversaoBushelSaca = e.FatorDeConversaoBushelSaca,
                           PesoEspecifico = e.PesoEspecifico
                       };
            }
        }

        public void CriaPool()
        {
            // ToDictionary throws if two projected crops share an Id. With Id as the key, each row
            // maps to one entry.
            pool = Query.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Null when there is no such cultura.
        /// </summary>
        public CulturaBO Consulta(int id)
        {
            if (pool != null)
            {
                CulturaBO encontrado;
                // A missing id gives null, the same as the FirstOrDefault fallback below.
                return pool.TryGetValue(id, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public List<CulturaBO> Lista()
        {
            // Lista never uses the pool, so it always reflects the database.
            return Query.OrderBy(e => e.Nome).ToList();
        }

        public void Salva(CulturaBO bo)
        {
            var table = Db.GetTable<CulturaEntity>();

            // Id 0 marks a new crop. Any other Id must already exist, or the next branch throws.
            if (bo.Id == 0)
            {
                var entity = new CulturaEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de cultura não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
            // The pool is dropped after a change, so Consulta no longer returns the crop as it was
            // before.
            pool = null;
        }

        public void Exclui(int id)
        {
            var table = Db.GetTable<CulturaEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // Deleting an id that has no row throws before anything is queued or the pool is
            // touched.
            if (entity == null) throw new Exception("Registro de cultura não encontrado!");
            table.DeleteOnSubmit(entity);
            pool = null;
        }

        /// <summary>
        /// Copies every column except Id, so the update path never changes the key.
        /// </summary>
        private void adapta(CulturaBO bo, CulturaEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Comercial = bo.Comercial;
            entity.Cobertura = bo.Cobertura;
            entity.Ativo = bo.Ativo;
            entity.IdUnidadeDeMedida = bo.IdUnidadeDeMedida;
            entity.IdContaCulturasEmFormacao = bo.IdContaCulturasEmFormacao;
            entity.IdContaCmv = bo.IdContaCmv;
            entity.IdContaDeReceita = bo.IdContaDeReceita;
            entity.FatorDeConversaoBushelSaca = bo.FatorDeConversaoBushelSaca;
            entity.PesoEspecifico = bo.PesoEspecifico;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
