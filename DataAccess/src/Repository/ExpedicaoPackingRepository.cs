/*
 * Reads and saves packing shipments. Each shipment links a production order to its origin packing
 * house, destination warehouse, driver and vehicle plate, with an issue date. Saving fills the
 * entity through adapta, gives new shipments an Id from ProximoId and only queues the write.
 */
using DataAccess.Entity;
using Domain.interfaces;
using Domain.Packing;
using System;
using System.Linq;

namespace DataAccess.Repository
{
    public class ExpedicaoPackingRepository : RepositoryBase, IExpedicaoPackingRepository
    {
        /// <summary>
        /// Null when there is no such shipment.
        /// </summary>
        public ExpedicaoPackingBO ConsultaExpedicao(int idExpedicao)
        {
            // The query projects the row into the business object, and FirstOrDefault runs it and
            // returns at most one shipment.
            return Db.GetTable<ExpedicaoPackingEntity>()
                .Where(e => e.Id == idExpedicao)
                .Select(e => new ExpedicaoPackingBO
                {
                    Id = e.Id,
                    TimeStamp = e.TimeStamp,
                    IdOrdemDeProducao = e.IdOrdemDeProducao,
                    DataDeEmissao = e.DataDeEmissao,
                    IdPackingHouseDeOrigem = e.IdPackingHouseDeOrigem,
                    IdArmazemDeDestino = e.IdArmazemDeDestino,
                    IdMotorista = e.IdMotorista,
                    PlacaDoVeiculo = e.PlacaDoVeiculo
                })
                .FirstOrDefault();
        }

        public void SalvaExpedicao(ExpedicaoPackingBO expedicao)
        {
            var table = Db.GetTable<ExpedicaoPackingEntity>();

            if (expedicao.Id == 0)
            {
                // The Id comes from ProximoId before insert and is copied back to the business
                // object straight away, so the caller can use the new shipment's Id before
                // submitting.
                var entity = new ExpedicaoPackingEntity { Id = ProximoId<ExpedicaoPackingEntity>() }; adapta(expedicao, entity);
                // The handler is attached after adapta has filled the entity, so those initial
                // assignments are not reported to the business object.
                table.InsertOnSubmit(entity); entity.PropertyChanged += expedicao.EntityChanged;
                expedicao.Id = entity.Id;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == expedicao.Id);
                // A non-zero Id with no row throws instead of creating a shipment.
                if (entity == null) throw new Exception("Expedição não encontrada!");
                adapta(expedicao, entity);
                entity.PropertyChanged += expedicao.EntityChanged;
            }
        }

        private void adapta(ExpedicaoPackingBO bo, ExpedicaoPackingEntity entity)
        {
            entity.IdOrdemDeProducao = bo.IdOrdemDeProducao;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.IdPackingHouseDeOrigem = bo.IdPackingHouseDeOrigem;
            entity.IdArmazemDeDestino = bo.IdArmazemDeDestino;
            entity.IdMotorista = bo.IdMotorista;
            entity.PlacaDoVeiculo = bo.PlacaDoVeiculo;
            // Because both branches of SalvaExpedicao call adapta, this runs for new and existing
            // shipments alike.
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
