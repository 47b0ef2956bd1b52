/*
 * Reads, deletes and saves raw-material entries of the packing area. Each entry is tied to a
 * production order and holds a container count, an average weight per container, a total net
 * weight and a posting date. Deleting and saving only queue changes on Db, and nothing in this
 * class calls SubmitChanges, so the caller decides when they are written.
 */
using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EntradaDeMateriaPrimaPackingRepository : RepositoryBase, IEntradaDeMateriaPrimaPackingRepository
    {
        /// <summary>
        /// Null when there is no such entry.
        /// </summary>
        public EntradaDeMateriaPrimaPackingBO ConsultaEntrada(int idEntrada)
        {
            // Every listed column is copied as stored, and PesoLiquidoTotal is not recomputed from
            // the container count and average weight.
            return Db.GetTable<EntradaDeMateriaPrimaPackingEntity>().Where(e => e.Id == idEntrada).Select(e => new EntradaDeMateriaPrimaPackingBO
            {
                Id = e.Id,
                TimeStamp = e.TimeStamp,
                IdOrdemDeProducao = e.IdOrdemDeProducao,
                NumeroDeContentores = e.NumeroDeContentores,
                PesoMedioPorContentor = e.PesoMedioPorContentor,
                PesoLiquidoTotal = e.PesoLiquidoTotal,
                DataDeLancamento = e.DataDeLancamento
            }).FirstOrDefault();
        }

        public void ExcluiEntrada(int id)
        {
            var table = Db.GetTable<EntradaDeMateriaPrimaPackingEntity>();
            // ToList loads the matching rows first so DeleteAllOnSubmit has entities to queue. An
            // unknown Id queues nothing and raises no error.
            table.DeleteAllOnSubmit(table.Where(e => e.Id == id).ToList());
        }

        public void SalvaEntrada(EntradaDeMateriaPrimaPackingBO entradaBO)
        {
            var table = Db.GetTable<EntradaDeMateriaPrimaPackingEntity>();
            EntradaDeMateriaPrimaPackingEntity entity;
            if (entradaBO.Id == 0)
            {
                // A new entry takes its Id from ProximoId before it is queued. That Id is written
                // back to the business object, so the caller has it before submitting.
                entity = new EntradaDeMateriaPrimaPackingEntity { Id = ProximoId<EntradaDeMateriaPrimaPackingEntity>() };
                table.InsertOnSubmit(entity);
                entradaBO.Id = entity.Id;
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == entradaBO.Id);
                if (entity == null) throw new Exception("Entrada de matéria-prima não encontrada!");
                Copia(entradaBO.TimeStamp, entity.TimeStamp);
            }
            entity.IdOrdemDeProducao = entradaBO.IdOrdemDeProducao;
            entity.NumeroDeContentores = entradaBO.NumeroDeContentores;
            entity.PesoMedioPorContentor = entradaBO.PesoMedioPorContentor;
            entity.PesoLiquidoTotal = entradaBO.PesoLiquidoTotal;
            entity.DataDeLancamento = entradaBO.DataDeLancamento;
            // The business object's handler is attached after the field assignments above, so
            // those assignments are not reported to it; only later changes to the entity are.
            entity.PropertyChanged += entradaBO.EntityChanged;
        }
    }
}
