/*
 * Reads and removes an animal's entries in herd movements. Lista joins each item that names the
 * animal to its movement and, through left joins, to the movement's location and GTA company.
 * Exclui queues the deletion of the item for the caller's SubmitChanges.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// An animal's movements: the herd movement items that name it, with their movements.
    /// </summary>
    public class MovimentoDeAnimalRepository : RepositoryBase, IMovimentoDeAnimalRepository
    {
        /// <summary>
        /// Takes the animal out of the movement (its item is deleted).
        /// </summary>
        public void Exclui(int id, int idMovimento)
        {
            var table = Db.GetTable<ItemDeMovimentoDeRebanhoEntity>();
            // Deletes every item matching the animal and the movement, so a repeated item goes
            // too, and no match queues nothing. The movement row itself stays.
            table.DeleteAllOnSubmit(table.Where(i => i.IdAnimal == id && i.IdMovimento == idMovimento).ToList());
        }

        /// <summary>
        /// The animal's movements, oldest first.
        /// </summary>
        public List<MovimentosDeAnimalDTO.Item> Lista(int idAnimal)
        {
            // The movement is an inner join, so an item whose movement row is missing is left out.
            // Location and GTA company are left joins, so a missing one gives a null name instead
            // of dropping the row. Sorting by movement date and then Id keeps same-day movements
            // in a fixed order.
            return (from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                    join movimento in Db.GetTable<MovimentoDeRebanhoEntity>() on item.IdMovimento equals movimento.Id
                    join local in Db.GetTable<LocalDePecuariaEntity>() on movimento.IdLocal equals local.Id into locais
                    from local in locais.DefaultIfEmpty()
                    join empresa in Db.GetTable<EmpresaEntity>() on movimento.IdEmpresaGTA equals empresa.Id into empresas
                    from empresa in empresas.DefaultIfEmpty()
                    where item.IdAnimal == idAnimal
                    orderby movimento.Data, movimento.Id
                    select new MovimentosDeAnimalDTO.Item
                    {
                        IdMovimento = movimento.Id,
                        Data = movimento.Data,
                        IdTipoDeMovimento = movimento.IdTipoDeMovimento,
                        NumeroDocumento = movimento.NumeroDocumento,
                        NomeDoLocal = local.Nome,
                        Peso = item.Peso,
                        Valor = item.Valor,
                        Observacoes = item.Observacoes,
                        IdAnimal = item.IdAnimal,
                        NumeroDaGTA = movimento.NumeroDaGTA,
                        NomeDaEmpresaGTA = empresa.Nome
                    }).ToList();
        }
    }
}
