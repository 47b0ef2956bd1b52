/*
 * Reads, saves and deletes service measurements, each linked to one purchase-order item. Reads go
 * through one query that joins each measurement to its order item and takes the order, the unit
 * price and a computed total from that item. Saves and deletes only queue changes on Db for the
 * caller to submit.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Measurements of services bought by purchase order. The order, the unit price and the total
    /// come from the measured order item, as the measurement readers take them.
    /// </summary>
    public class MedicaoDeServicoRepository : RepositoryBase, IMedicaoDeServicoRepository
    {
        private IQueryable<MedicaoDeServicoBO> QueryMedicoes
        {
            get
            {
                // This is an inner join, so a measurement whose order item is missing is never
                // returned by any reader.
                return from medicao in Db.GetTable<MedicaoDeServicoEntity>()
                       join item in Db.GetTable<ItemDeOrdemDeCompraEntity>() on medicao.IdItemDeOrdemDeCompra equals item.Id
                       select new MedicaoDeServicoBO
                       {
                           Id = medicao.Id,
                           TimeStamp = medicao.TimeStamp,
                           IdOrdemDeCompra = item.IdOrdem,
                           IdItemDeOrdemDeCompra = medicao.IdItemDeOrdemDeCompra,
                           DataDeRealizacao = medicao.DataDeRealizacao,
                           QuantidadeMedida = medicao.QuantidadeMedida,
                           PrecoUnitario = item.PrecoUnitario,
                           ValorTotal = medicao.QuantidadeMedida * item.PrecoUnitario,
                           Aprovacao = medicao.Aprovacao,
                           Justificativa = medicao.Justificativa
                       };
            }
        }

        /// <summary>
        /// Null when there is no such measurement.
        /// </summary>
        public MedicaoDeServicoBO ConsultaMedicao(int idOrigem)
        {
            // idOrigem is matched against the measurement's own Id.
            return QueryMedicoes.FirstOrDefault(m => m.Id == idOrigem);
        }

        public void ExcluiMedicoes(IEnumerable<int> ids)
        {
            // Repeated ids are dropped, and an empty list matches no rows and queues nothing.
            var lista = ids.Distinct().ToList();
            var table = Db.GetTable<MedicaoDeServicoEntity>();
            table.DeleteAllOnSubmit(table.Where(m => lista.Contains(m.Id)).ToList());
        }

        /// <summary>
        /// The measurements of the purchase order's items, oldest first.
        /// </summary>
        public List<MedicaoDeServicoBO> ListaMedicoesDeOrdemDeCompra(int id)
        {
            // Measurements on the same date keep a fixed order by Id.
            return QueryMedicoes.Where(m => m.IdOrdemDeCompra == id).OrderBy(m => m.DataDeRealizacao).ThenBy(m => m.Id).ToList();
        }

        public void SalvaMedicao(MedicaoDeServicoBO med)
        {
            var table = Db.GetTable<MedicaoDeServicoEntity>();
            MedicaoDeServicoEntity entity;

            // Id 0 inserts; any other Id must exist, or the save throws before anything is queued.
            if (med.Id == 0)
            {
                entity = new MedicaoDeServicoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(m => m.Id == med.Id);
                if (entity == null) throw new Exception("Medição não encontrada!");
            }
            // Only these fields reach the row. The order, unit price and total held by the BO are
            // not written, since they are read from the order item.
            entity.IdItemDeOrdemDeCompra = med.IdItemDeOrdemDeCompra;
            entity.DataDeRealizacao = med.DataDeRealizacao;
            entity.QuantidadeMedida = med.QuantidadeMedida;
            entity.Aprovacao = med.Aprovacao;
            entity.Justificativa = med.Justificativa;
            Copia(med.TimeStamp, entity.TimeStamp);
            // Later property changes on the entity go to the BO's EntityChanged.
            entity.PropertyChanged += med.EntityChanged;
        }
    }
}
