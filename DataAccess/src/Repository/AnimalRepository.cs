/*
 * Reads the herd's animals as AnimalBO through one shared projection and queues their inserts,
 * updates and deletions on Db without submitting them. Lookups run against that projection, so
 * filters and ordering go into the database query. ListaAnimais turns a comma-separated id text
 * into ids and hands them to the id-list overload. SalvaAnimais saves each animal in turn through
 * SalvaAnimal.
 */
using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The herd's animals; their movements are the items of the herd movements
    /// (ItemDeMovimentoDeRebanho). Saving queues the writes; the caller submits.
    /// </summary>
    public class AnimalRepository : RepositoryBase, IAnimalRepository
    {
        /// <summary>
        /// Projection shared by every read. A column added to AnimalEntity and AnimalBO has to be
        /// mapped here as well as in SalvaAnimal.
        /// </summary>
        private IQueryable<AnimalBO> Query
        {
            get
            {
                return from animal in Db.GetTable<AnimalEntity>()
                       select new AnimalBO
                       {
                           Id = animal.Id,
                           TimeStamp = animal.TimeStamp,
                           Codigo = animal.Codigo,
                           Codigo2 = animal.Codigo2,
                           Codigo3 = animal.Codigo3,
                           Categoria = animal.Categoria,
                           IdRaca = animal.IdRaca,
                           Procedencia = animal.Procedencia,
                           CodigoAntigo = animal.CodigoAntigo
                       };
            }
        }

        public AnimalBO Consulta(int idAnimal)
        {
            return Query.FirstOrDefault(a => a.Id == idAnimal);
        }

        public AnimalBO Consulta(string codigo)
        {
            // No ordering is applied, so when several animals share a code, which one comes back
            // is not fixed.
            return Query.FirstOrDefault(a => a.Codigo == codigo);
        }

        /// <summary>
        /// Deletes the animals that no herd movement item names.
        /// </summary>
        public void ExcluiAnimaisSemMovimentacao()
        {
            var table = Db.GetTable<AnimalEntity>();
            var itens = Db.GetTable<ItemDeMovimentoDeRebanhoEntity>();
            // The NOT EXISTS test runs in the database. The matching rows are then loaded and
            // queued for deletion, and nothing is removed until the caller submits.
            table.DeleteAllOnSubmit(table.Where(a => !itens.Any(i => i.IdAnimal == a.Id)).ToList());
        }

        /// <summary>
        /// The animals of the ids given separated by commas.
        /// </summary>
        public List<AnimalBO> ListaAnimais(string idsDosAnimaisMovimentados)
        {
            // Null gives an empty list. Empty entries are dropped and each piece is trimmed, so
            // "3, 7,,12" yields 3, 7 and 12. A blank piece such as " ", or any non-numeric one,
            // makes int.Parse throw.
            return ListaAnimais((idsDosAnimaisMovimentados ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => int.Parse(id.Trim())));
        }

        public List<AnimalBO> ListaAnimais(IEnumerable<int> idsAnimais)
        {
            // The ids are copied to a list so that Contains becomes an IN test in the query. The
            // result is ordered by Codigo.
            var ids = idsAnimais.ToList();
            return Query.Where(a => ids.Contains(a.Id)).OrderBy(a => a.Codigo).ToList();
        }

        public void SalvaAnimais(IEnumerable<AnimalBO> novosAnimais)
        {
            foreach (var animal in novosAnimais) SalvaAnimal(animal);
        }

        public void SalvaAnimal(AnimalBO animal)
        {
            var table = Db.GetTable<AnimalEntity>();
            AnimalEntity entity;
            // Id 0 marks a new animal. Any other Id must match a stored row, or the exception
            // stops the save before any field is copied.
            if (animal.Id == 0)
            {
                entity = new AnimalEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == animal.Id);
                if (entity == null) throw new Exception("Animal não encontrado!");
            }
            entity.Codigo = animal.Codigo;
            entity.Codigo2 = animal.Codigo2;
            entity.Codigo3 = animal.Codigo3;
            entity.Categoria = animal.Categoria;
            entity.IdRaca = animal.IdRaca;
            entity.Procedencia = animal.Procedencia;
            entity.CodigoAntigo = animal.CodigoAntigo;
            Copia(animal.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += animal.EntityChanged;
        }
    }
}
