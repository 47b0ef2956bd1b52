/*
 * Reads, saves and deletes stock groups, with a per-instance cache in front of the by-id read.
 * ConsultaGrupo fills the cache from ConsultaGrupoSemUsarCahe, which always goes to the table.
 * SalvaGrupo and ExcluiGrupo drop the id from the cache so that the next read is fresh. Writes are
 * only queued and reach the database when the caller submits. adapta is the single place that maps
 * BO fields onto the row.
 */
using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Stock groups. Read by id they are kept for the life of this repository.
    /// </summary>
    public class GrupoDeEstoqueRepository : RepositoryBase, IGrupoDeEstoqueRepository
    {
        /// <summary>
        /// Holds only groups that were found. A miss is not stored, so an absent id queries the
        /// table on every call.
        /// </summary>
        private readonly Dictionary<int, GrupoDeEstoqueBO> cache = new Dictionary<int, GrupoDeEstoqueBO>();

        private IQueryable<GrupoDeEstoqueBO> QueryGrupos
        {
            get
            {
                return from g in Db.GetTable<GrupoDeEstoqueEntity>()
                       select new GrupoDeEstoqueBO
                       {
                           Id = g.Id,
                           TimeStamp = g.TimeStamp,
                           Nome = g.Nome,
                           Classe = g.Classe,
                           Ativo = g.Ativo,
                           IdContaOrcamento = g.IdContaOrcamento,
                           IdContaContabil = g.IdContaContabil,
                           IdCustoDespesa = g.IdCustoDespesa,
                           IdContaMercadoriasAReceber = g.IdContaMercadoriasAReceber
                       };
            }
        }

        /// <summary>
        /// Null when there is no such group.
        /// </summary>
        public GrupoDeEstoqueBO ConsultaGrupo(int _idGrupo)
        {
            if (cache.ContainsKey(_idGrupo)) return cache[_idGrupo];

            // On a miss the read goes to the table, and only a non-null result is kept.
            var grupo = ConsultaGrupoSemUsarCahe(_idGrupo);
            if (grupo != null) cache[_idGrupo] = grupo;
            return grupo;
        }

        /// <summary>
        /// Always queries, for callers that need the stored row rather than the copy held since the
        /// first read.
        /// </summary>
        public GrupoDeEstoqueBO ConsultaGrupoSemUsarCahe(int idGrupo)
        {
            return QueryGrupos.FirstOrDefault(g => g.Id == idGrupo);
        }

        public void ExcluiGrupo(int idGrupo)
        {
            var table = Db.GetTable<GrupoDeEstoqueEntity>();
            var entity = table.FirstOrDefault(g => g.Id == idGrupo);
            if (entity == null) throw new Exception("Grupo de estoque não encontrado!");
            table.DeleteOnSubmit(entity);
            // The id is evicted at once, although the delete itself waits for the caller's submit.
            cache.Remove(idGrupo);
        }

        public void SalvaGrupo(GrupoDeEstoqueBO grupo)
        {
            var table = Db.GetTable<GrupoDeEstoqueEntity>();

            // Id 0 marks a new group. Any other Id must match a stored row, or an exception is
            // thrown before anything is queued.
            if (grupo.Id == 0)
            {
                var entity = new GrupoDeEstoqueEntity(); adapta(grupo, entity);
                // Subscribed after queuing the insert, so the BO's EntityChanged hears later
                // changes to the row.
                table.InsertOnSubmit(entity); entity.PropertyChanged += grupo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(g => g.Id == grupo.Id);
                if (entity == null) throw new Exception("Grupo de estoque não encontrado!");
                adapta(grupo, entity);
                entity.PropertyChanged += grupo.EntityChanged;
            }
            // For a new group the Id is still 0 here, so this removes nothing. The new group
            // enters the cache only on a later ConsultaGrupo.
            cache.Remove(grupo.Id);
        }

        /// <summary>
        /// Id is not copied: the row's identity comes from the insert or from the look-up in
        /// SalvaGrupo.
        /// </summary>
        private void adapta(GrupoDeEstoqueBO bo, GrupoDeEstoqueEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Classe = bo.Classe;
            entity.Ativo = bo.Ativo;
            entity.IdContaOrcamento = bo.IdContaOrcamento;
            entity.IdContaContabil = bo.IdContaContabil;
            entity.IdCustoDespesa = bo.IdCustoDespesa;
            entity.IdContaMercadoriasAReceber = bo.IdContaMercadoriasAReceber;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
