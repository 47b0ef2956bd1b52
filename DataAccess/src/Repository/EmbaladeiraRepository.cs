/*
 * Reads, lists, saves and deletes packing machines as EmbaladeiraBO through one shared projection
 * of the entity table. Saving and deleting only queue changes for the caller's submit. On save,
 * the entity's later property changes are passed to the BO through EntityChanged.
 */
using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EmbaladeiraRepository : RepositoryBase, IEmbaladeiraRepository
    {
        private IQueryable<EmbaladeiraBO> QueryEmbaladeiras
        {
            get
            {
                return Db.GetTable<EmbaladeiraEntity>().Select(e => new EmbaladeiraBO
                {
                    Id = e.Id,
                    TimeStamp = e.TimeStamp,
                    Nome = e.Nome,
                    IdPackingHouse = e.IdPackingHouse,
                    IdFuncionario = e.IdFuncionario,
                    IsAtivo = e.IsAtivo
                });
            }
        }

        /// <summary>
        /// Null when there is no such packing machine.
        /// </summary>
        public EmbaladeiraBO ConsultaEmbaladeira(int idEmbaladeira)
        {
            return QueryEmbaladeiras.FirstOrDefault(e => e.Id == idEmbaladeira);
        }

        public void ExcluiEmbaladeiras(IEnumerable<int> listaIds)
        {
            // The ids are made a list so Contains can be translated into the query. Ids with no
            // row are ignored, and an empty list deletes nothing.
            var ids = listaIds.ToList();
            var table = Db.GetTable<EmbaladeiraEntity>();
            table.DeleteAllOnSubmit(table.Where(e => ids.Contains(e.Id)).ToList());
        }

        public List<EmbaladeiraBO> ListaEmbaladeiras(IEnumerable<int> listaIds)
        {
            var ids = listaIds.ToList();
            // Only the listed machines are returned, ordered by name; unknown ids are left out,
            // not reported.
            return QueryEmbaladeiras.Where(e => ids.Contains(e.Id)).OrderBy(e => e.Nome).ToList();
        }

        public void SalvaEmbaladeira(EmbaladeiraBO embaladeiraBO)
        {
            var table = Db.GetTable<EmbaladeiraEntity>();
            EmbaladeiraEntity entity;
            if (embaladeiraBO.Id == 0)
            {
                entity = new EmbaladeiraEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                // An unknown Id throws before any field is changed. Only on an update is the
                // TimeStamp handed to Copia.
                entity = table.FirstOrDefault(e => e.Id == embaladeiraBO.Id);
                if (entity == null) throw new Exception("Embaladeira não encontrada!");
                Copia(embaladeiraBO.TimeStamp, entity.TimeStamp);
            }
            entity.Nome = embaladeiraBO.Nome;
            entity.IdPackingHouse = embaladeiraBO.IdPackingHouse;
            entity.IdFuncionario = embaladeiraBO.IdFuncionario;
            entity.IsAtivo = embaladeiraBO.IsAtivo;
            // Subscribing after the fields are set keeps these assignments from being reported
            // back to the BO.
            entity.PropertyChanged += embaladeiraBO.EntityChanged;
        }
    }
}
