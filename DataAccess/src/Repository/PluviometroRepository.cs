/*
 * Lists, reads, saves and deletes rain gauges, each of which belongs to a farm. Reads go through
 * one query that joins the farm to bring its name. Saves and deletes call SubmitChanges
 * themselves, and a save hands the stored Id and TimeStamp back to the DTO.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Rain gauges of the farms. Saving and deleting write at once.
    /// </summary>
    public class PluviometroRepository : RepositoryBase
    {
        /// <summary>
        /// Inner join: a gauge whose farm row does not exist is left out of the list and reads as
        /// not found.
        /// </summary>
        private IQueryable<PluviometroDTO> Query
        {
            get
            {
                return from e in Db.GetTable<PluviometroEntity>()
                       join fazenda in Db.GetTable<Fazenda>() on e.IdFazenda equals fazenda.Id
                       select new PluviometroDTO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           IdFazenda = e.IdFazenda,
                           Ativo = e.Ativo,
                           NomeDaFazenda = fazenda.Nome
                       };
            }
        }

        /// <summary>
        /// Every rain gauge with its farm's name, by farm and name.
        /// </summary>
        public PluviometrosDTO ListaPluviometros()
        {
            // Sorting runs in SQL; the projection to list rows runs in memory after the first
            // ToList.
            return new PluviometrosDTO
            {
                Pluviometros = Query.OrderBy(p => p.NomeDaFazenda).ThenBy(p => p.Nome).ToList()
                    .Select(p => new PluviometrosDTO.Pluviometro { Id = p.Id, Nome = p.Nome, Ativo = p.Ativo, NomeDaFazenda = p.NomeDaFazenda })
                    .ToList()
            };
        }

        /// <summary>
        /// Null when there is no such rain gauge.
        /// </summary>
        public PluviometroDTO ConsultaPluviometro(int idPluviometro)
        {
            return Query.FirstOrDefault(p => p.Id == idPluviometro);
        }

        public void SalvaPluviometro(PluviometroDTO pluviometro)
        {
            var table = Db.GetTable<PluviometroEntity>();
            PluviometroEntity entity;
            // Id 0 inserts. Any other Id must exist, or the save throws before writing.
            if (pluviometro.Id == 0)
            {
                entity = new PluviometroEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == pluviometro.Id);
                if (entity == null) throw new Exception("Pluviômetro não encontrado!");
                Copia(pluviometro.TimeStamp, entity.TimeStamp);
            }

            entity.Nome = pluviometro.Nome;
            entity.IdFazenda = pluviometro.IdFazenda;
            entity.Ativo = pluviometro.Ativo;
            // Written at once, so the generated Id and the new TimeStamp are available on the next
            // lines.
            Db.SubmitChanges();
            // Copied back so that a later save of the same DTO updates this row instead of
            // inserting another one.
            pluviometro.Id = entity.Id;
            pluviometro.TimeStamp = entity.TimeStamp;
        }

        public void ExcluiPluviometro(int idPluviometro)
        {
            var table = Db.GetTable<PluviometroEntity>();
            var entity = table.FirstOrDefault(p => p.Id == idPluviometro);
            // An unknown Id throws; otherwise the row is removed immediately.
            if (entity == null) throw new Exception("Pluviômetro não encontrado!");
            table.DeleteOnSubmit(entity);
            Db.SubmitChanges();
        }
    }
}
