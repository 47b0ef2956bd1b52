/*
 * Reads vehicle rows as VeiculoBO objects and queues inserts, updates and deletes of the vehicle
 * table on the shared Db context. Reads go through the Query projection. SalvaVeiculo inserts when
 * the BO's Id is 0 and otherwise loads the existing row; either way adapta copies the BO's fields
 * onto the entity. Nothing here calls SubmitChanges, so the queued writes take effect only when
 * the caller submits the context, and the BO's EntityChanged handler is hooked to the entity's
 * PropertyChanged.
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
    /// Vehicles of the fleet register (transport documents).
    /// </summary>
    public class VeiculoRepository : RepositoryBase, IVeiculoRepository
    {
        /// <summary>
        /// Deferred projection: a filter put on it, as in ConsultaVeiculo, is composed into the
        /// same database query, so only the matching rows are read and turned into BOs.
        /// </summary>
        private IQueryable<VeiculoBO> Query
        {
            get
            {
                return from e in Db.GetTable<VeiculoEntity>()
                       select new VeiculoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdProprietario = e.IdProprietario,
                           IdUnidadeDaFederacao = e.IdUnidadeDaFederacao,
                           IsVeiculoDeTracao = e.IsVeiculoDeTracao,
                           IsAtivo = e.IsAtivo,
                           Placa = e.Placa,
                           Renavam = e.Renavam,
                           Tara = e.Tara,
                           CapacidadeKg = e.CapacidadeKg,
                           CapacidadeM3 = e.CapacidadeM3,
                           TipoDeRodado = e.TipoDeRodado,
                           TipoDeCarroceria = e.TipoDeCarroceria
                       };
            }
        }

        /// <summary>
        /// Null when there is no such veículo.
        /// </summary>
        public VeiculoBO ConsultaVeiculo(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// An Id of 0 marks a new vehicle; any other Id must match an existing row or the method
        /// throws rather than inserting.
        /// </summary>
        public void SalvaVeiculo(VeiculoBO bo)
        {
            var table = Db.GetTable<VeiculoEntity>();

            if (bo.Id == 0)
            {
                var entity = new VeiculoEntity(); adapta(bo, entity);
                // The handler is attached to the queued entity, so the BO is told of property
                // changes the entity reports from here on, including any made when the caller
                // submits.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de veículo não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// The ids are copied into a list so Contains can become a single database filter; ids with
        /// no row are skipped without error, and repeated ids delete the row only once.
        /// </summary>
        public void ExcluiVeiculos(IEnumerable<int> ids)
        {
            var lista = ids.ToList();
            var table = Db.GetTable<VeiculoEntity>();
            table.DeleteAllOnSubmit(table.Where(e => lista.Contains(e.Id)).ToList());
        }

        /// <summary>
        /// Copies every mapped field except Id onto the entity; Id stays as loaded, or as the new
        /// entity's default for an insert.
        /// </summary>
        private void adapta(VeiculoBO bo, VeiculoEntity entity)
        {
            entity.IdProprietario = bo.IdProprietario;
            entity.IdUnidadeDaFederacao = bo.IdUnidadeDaFederacao;
            entity.IsVeiculoDeTracao = bo.IsVeiculoDeTracao;
            entity.IsAtivo = bo.IsAtivo;
            entity.Placa = bo.Placa;
            entity.Renavam = bo.Renavam;
            entity.Tara = bo.Tara;
            entity.CapacidadeKg = bo.CapacidadeKg;
            entity.CapacidadeM3 = bo.CapacidadeM3;
            entity.TipoDeRodado = bo.TipoDeRodado;
            entity.TipoDeCarroceria = bo.TipoDeCarroceria;
            // TimeStamp goes through the base class's Copia instead of a plain assignment like the
            // other fields.
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
