/*
 * Reads units of measure by id or abbreviation, or lists all of them. It queues inserts, updates
 * and deletes on the shared Db context without submitting them. SalvaUnidade fills a new or stored
 * row through adapta and then links the row's change events to the BO.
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
    /// Units of measure.
    /// </summary>
    public class UnidadeDeMedidaRepository : RepositoryBase, IUnidadeDeMedidaRepository
    {
        private IQueryable<UnidadeDeMedidaBO> Query
        {
            get
            {
                return from e in Db.GetTable<UnidadeDeMedidaEntity>()
                       select new UnidadeDeMedidaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IsAtiva = e.IsAtiva,
                           Abreviatura = e.Abreviatura,
                           AbreviaturaNF = e.AbreviaturaNF,
                           IdUnidadeBasica = e.IdUnidadeBasica,
                           Multiplo = e.Multiplo,
                           FatorDeConversaoParaKg = e.FatorDeConversaoParaKg
                       };
            }
        }

        /// <summary>
        /// Null when there is no such unidade de medida.
        /// </summary>
        public UnidadeDeMedidaBO ConsultaUnidade(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public UnidadeDeMedidaBO ConsultaUnidadeSemUsarCache(int id)
        {
            // Runs exactly the same query as ConsultaUnidade by id.
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public UnidadeDeMedidaBO ConsultaUnidade(string abreviatura)
        {
            // The comparison runs in the database query; the first matching unit is returned, or
            // null when none matches.
            return Query.FirstOrDefault(e => e.Abreviatura == abreviatura);
        }

        public List<UnidadeDeMedidaBO> ListaUnidades()
        {
            // Lists every unit, active or not, ordered by abbreviation.
            return Query.OrderBy(e => e.Abreviatura).ToList();
        }

        public void SalvaUnidade(UnidadeDeMedidaBO bo)
        {
            var table = Db.GetTable<UnidadeDeMedidaEntity>();

            if (bo.Id == 0)
            {
                var entity = new UnidadeDeMedidaEntity(); adapta(bo, entity);
                // The handler is attached after adapta, so the copied values raise no events to
                // the BO; only later changes reach it.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // A nonzero Id must be stored; otherwise the method throws and queues nothing.
                if (entity == null) throw new Exception("Registro de unidade de medida não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void ExcluiUnidade(int id)
        {
            var table = Db.GetTable<UnidadeDeMedidaEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // A missing Id throws; an existing row is only queued for deletion until the caller
            // submits.
            if (entity == null) throw new Exception("Registro de unidade de medida não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        private void adapta(UnidadeDeMedidaBO bo, UnidadeDeMedidaEntity entity)
        {
            // Every field but Id is copied, including the base unit and the conversion factors, so
            // an existing row keeps its key.
            entity.IsAtiva = bo.IsAtiva;
            entity.Abreviatura = bo.Abreviatura;
            entity.AbreviaturaNF = bo.AbreviaturaNF;
            entity.IdUnidadeBasica = bo.IdUnidadeBasica;
            entity.Multiplo = bo.Multiplo;
            entity.FatorDeConversaoParaKg = bo.FatorDeConversaoParaKg;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
