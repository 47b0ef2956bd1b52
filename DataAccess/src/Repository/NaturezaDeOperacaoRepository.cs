/*
 * Maps natureza de operação rows to NaturezaDeOperacaoBO and back through the shared Db context.
 * Query builds the projection that Consulta filters by Id. Salva and Exclui only queue inserts,
 * updates and deletes, which reach the database on a later SubmitChanges of Db. Salva treats Id 0
 * as new and otherwise requires the stored row, throwing when it is gone.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Operation natures of the invoices.
    /// </summary>
    public class NaturezaDeOperacaoRepository : RepositoryBase, INaturezaDeOperacaoRepository
    {
        private IQueryable<NaturezaDeOperacaoBO> Query
        {
            get
            {
                return from e in Db.GetTable<NaturezaDeOperacaoEntity>()
                       select new NaturezaDeOperacaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Descricao = e.Descricao,
                           IsContabilizavel = e.IsContabilizavel,
                           IsContratoDeVendaObrigatorio = e.IsContratoDeVendaObrigatorio
                       };
            }
        }

        /// <summary>
        /// Null when there is no such natureza de operação.
        /// </summary>
        public NaturezaDeOperacaoBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void Exclui(int id)
        {
            var table = Db.GetTable<NaturezaDeOperacaoEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // Throws before queuing anything when no row has the id, so a missing record is
            // reported rather than ignored.
            if (entity == null) throw new Exception("Registro de natureza de operação não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void Salva(NaturezaDeOperacaoBO bo)
        {
            var table = Db.GetTable<NaturezaDeOperacaoEntity>();

            if (bo.Id == 0)
            {
                var entity = new NaturezaDeOperacaoEntity(); adapta(bo, entity);
                // Subscribing after adapta keeps the copy itself from raising bo.EntityChanged;
                // the BO hears only changes made to the entity afterwards.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de natureza de operação não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Copies the editable fields onto the entity; Id is not written, so an updated row keeps
        /// its key.
        /// </summary>
        private void adapta(NaturezaDeOperacaoBO bo, NaturezaDeOperacaoEntity entity)
        {
            entity.Descricao = bo.Descricao;
            entity.IsContabilizavel = bo.IsContabilizavel;
            entity.IsContratoDeVendaObrigatorio = bo.IsContratoDeVendaObrigatorio;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
