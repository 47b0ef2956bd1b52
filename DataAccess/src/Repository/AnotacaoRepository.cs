/*
 * Reads, saves and deletes notes as AnotacaoBO, mapping each column one to one between
 * AnotacaoEntity and the BO. Writes are only queued on Db, and the caller submits them.
 */
using DataAccess.Entity;
using Domain.Anotacoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Notes attached to records.
    /// </summary>
    public class AnotacaoRepository : RepositoryBase, IAnotacaoRepository
    {
        private IQueryable<AnotacaoBO> Query
        {
            get
            {
                // Reads every column that adapta writes, plus Id.
                return from e in Db.GetTable<AnotacaoEntity>()
                       select new AnotacaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdMotivo = e.IdMotivo,
                           IdVinculo = e.IdVinculo,
                           IdObjeto = e.IdObjeto,
                           DataDeCriacao = e.DataDeCriacao,
                           IdUsuario = e.IdUsuario,
                           Texto = e.Texto,
                           DataDeAlteracao = e.DataDeAlteracao
                       };
            }
        }

        /// <summary>
        /// Null when there is no such anotação.
        /// </summary>
        public AnotacaoBO ConsultaAnotacao(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void ExcluiAnotacao(int id)
        {
            var table = Db.GetTable<AnotacaoEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // Deleting an id with no stored note throws rather than doing nothing. Saving one does
            // the same.
            if (entity == null) throw new Exception("Registro de anotação não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void SalvaAnotacao(AnotacaoBO bo)
        {
            var table = Db.GetTable<AnotacaoEntity>();

            // Id 0 queues an insert. Any other Id overwrites every mapped column of the stored
            // note with the BO's values, and hooks the entity's PropertyChanged to the BO's
            // EntityChanged.
            if (bo.Id == 0)
            {
                var entity = new AnotacaoEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de anotação não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every column except Id. DataDeCriacao and IdUsuario are written from the BO on
        /// updates as well as on inserts.
        /// </summary>
        private void adapta(AnotacaoBO bo, AnotacaoEntity entity)
        {
            entity.IdMotivo = bo.IdMotivo;
            entity.IdVinculo = bo.IdVinculo;
            entity.IdObjeto = bo.IdObjeto;
            entity.DataDeCriacao = bo.DataDeCriacao;
            entity.IdUsuario = bo.IdUsuario;
            entity.Texto = bo.Texto;
            entity.DataDeAlteracao = bo.DataDeAlteracao;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
