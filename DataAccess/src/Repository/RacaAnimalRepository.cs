/*
 * Serves breed names in two shapes. QueryRacas projects rows into RacaAnimalDTO for the list and
 * for the DTO look-up, while Consulta builds a RacaAnimalBO directly from the table. SalvaRaca and
 * ExcluiRaca call SubmitChanges themselves, so every other change pending in the same data context
 * is written along with them.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.Pecuaria;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Livestock breeds. Saving and deleting write at once.
    /// </summary>
    public class RacaAnimalRepository : RepositoryBase, IRacaAnimalRepository
    {
        private IQueryable<RacaAnimalDTO> QueryRacas
        {
            get { return Db.GetTable<RacaAnimalEntity>().Select(r => new RacaAnimalDTO { Id = r.Id, TimeStamp = r.TimeStamp, Nome = r.Nome }); }
        }

        /// <summary>
        /// Null when there is no such breed.
        /// </summary>
        public RacaAnimalBO Consulta(int idRaca)
        {
            return Db.GetTable<RacaAnimalEntity>().Where(r => r.Id == idRaca).Select(r => new RacaAnimalBO { Id = r.Id, TimeStamp = r.TimeStamp, Nome = r.Nome }).FirstOrDefault();
        }

        public List<RacaAnimalDTO> ListaRacas()
        {
            // The sort by Nome runs in the database. An empty table gives an empty list.
            return QueryRacas.OrderBy(r => r.Nome).ToList();
        }

        public RacaAnimalDTO ConsultaRacaDTO(int idRaca)
        {
            return QueryRacas.FirstOrDefault(r => r.Id == idRaca);
        }

        /// <summary>
        /// Inserts (Id 0) or updates the breed; the DTO gets the Id and version it was saved with.
        /// </summary>
        public void SalvaRaca(RacaAnimalDTO raca)
        {
            var table = Db.GetTable<RacaAnimalEntity>();
            RacaAnimalEntity entity;
            // Only an update copies the DTO's version bytes, because a new row has no stored
            // version to check against.
            if (raca.Id == 0)
            {
                entity = new RacaAnimalEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(r => r.Id == raca.Id);
                if (entity == null) throw new Exception("Raça não encontrada!");
                Copia(raca.TimeStamp, entity.TimeStamp);
            }
            entity.Nome = raca.Nome;
            // The submit must come first, because only after it do the next two lines read the Id
            // and TimeStamp the row was saved with.
            Db.SubmitChanges();
            raca.Id = entity.Id;
            raca.TimeStamp = entity.TimeStamp;
        }

        public void ExcluiRaca(int idRaca)
        {
            var table = Db.GetTable<RacaAnimalEntity>();
            var entity = table.FirstOrDefault(r => r.Id == idRaca);
            // A missing breed throws before anything is queued or submitted.
            if (entity == null) throw new Exception("Raça não encontrada!");
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }
    }
}
