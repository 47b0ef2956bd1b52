/*
 * Reads and saves the raw-material discard record of a production order as a
 * DescarteDeMateriaPrimaPackingBO. SalvaDescarte only queues the insert or update for the caller
 * to submit. The entity's later property changes are passed to the BO through EntityChanged.
 * adapta copies the BO's fields onto the entity on both paths.
 */
using DataAccess.Entity;
using Domain.interfaces;
using Domain.Packing;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    public class DescarteDeMateriaPrimaPackingRepository : RepositoryBase, IDescarteDeMateriaPrimaPackingRepository
    {
        /// <summary>
        /// Null when there is no such discard record.
        /// </summary>
        public DescarteDeMateriaPrimaPackingBO ConsultaDescarte(int idDescarte)
        {
            return Db.GetTable<DescarteDeMateriaPrimaPackingEntity>()
                .Where(d => d.Id == idDescarte)
                .Select(d => new DescarteDeMateriaPrimaPackingBO
                {
                    Id = d.Id,
                    TimeStamp = d.TimeStamp,
                    IdOrdemDeProducao = d.IdOrdemDeProducao,
                    DescartePreLimpeza = d.DescartePreLimpeza,
                    DescarteDeColheita = d.DescarteDeColheita,
                    DescarteDeEmbalamento = d.DescarteDeEmbalamento
                })
                .FirstOrDefault();
        }

        public void SalvaDescarte(DescarteDeMateriaPrimaPackingBO descarte)
        {
            var table = Db.GetTable<DescarteDeMateriaPrimaPackingEntity>();

            if (descarte.Id == 0)
            {
                // A new record takes its Id from ProximoId as soon as it is created, not from the
                // insert, so the BO can be given that Id at once, before anything is submitted.
                var entity = new DescarteDeMateriaPrimaPackingEntity { Id = ProximoId<DescarteDeMateriaPrimaPackingEntity>() }; adapta(descarte, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += descarte.EntityChanged;
                descarte.Id = entity.Id;
            }
            else
            {
                // An update needs the stored row; an Id that matches none throws before anything
                // is queued.
                var entity = table.FirstOrDefault(d => d.Id == descarte.Id);
                if (entity == null) throw new Exception("Descarte não encontrado!");
                adapta(descarte, entity);
                // Subscribing after adapta keeps these assignments from being reported back; only
                // the entity's later property changes reach the BO.
                entity.PropertyChanged += descarte.EntityChanged;
            }
        }

        /// <summary>
        /// Id is not copied: a new entity already has its own, and an existing one keeps the stored
        /// Id.
        /// </summary>
        private void adapta(DescarteDeMateriaPrimaPackingBO bo, DescarteDeMateriaPrimaPackingEntity entity)
        {
            entity.IdOrdemDeProducao = bo.IdOrdemDeProducao;
            entity.DescartePreLimpeza = bo.DescartePreLimpeza;
            entity.DescarteDeColheita = bo.DescarteDeColheita;
            entity.DescarteDeEmbalamento = bo.DescarteDeEmbalamento;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
