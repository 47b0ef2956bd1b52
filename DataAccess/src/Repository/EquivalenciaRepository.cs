/*
 * Reads and replaces the equivalence list of one domain. Listing gives the domain's rows ordered
 * by variable and then by original value. Saving compares the incoming items with the stored rows
 * by Id, then queues deletes, updates and inserts so the stored rows match the incoming ones, and
 * submits them.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Equivalences of imported values, by domain.
    /// </summary>
    public class EquivalenciaRepository : RepositoryBase
    {
        public EquivalenciasDTO ListaEquivalencias(string dominio)
        {
            // A DTO is returned even when the domain has no rows, and in that case it carries an
            // empty list.
            return new EquivalenciasDTO
            {
                Dominio = dominio,
                Equivalencias = Db.GetTable<EquivalenciaEntity>()
                    .Where(e => e.Dominio == dominio)
                    .OrderBy(e => e.Variavel).ThenBy(e => e.ValorOriginal)
                    .Select(e => new EquivalenciasDTO.Equivalencia
                    {
                        Id = e.Id,
                        TimeStamp = e.TimeStamp,
                        Dominio = e.Dominio,
                        Variavel = e.Variavel,
                        ValorOriginal = e.ValorOriginal,
                        ValorEquivalente = e.ValorEquivalente
                    })
                    .ToList()
            };
        }

        /// <summary>
        /// The equivalences given become the domain's whole list and are written at once.
        /// </summary>
        public void SalvaEquivalencias(EquivalenciasDTO equivalencias)
        {
            var table = Db.GetTable<EquivalenciaEntity>();
            // A null list is treated as empty, so every stored row of the domain is deleted.
            var lista = equivalencias.Equivalencias ?? new List<EquivalenciasDTO.Equivalencia>();
            var existentes = table.Where(e => e.Dominio == equivalencias.Dominio).ToList();
            var ids = lista.Where(e => e.Id != 0).Select(e => e.Id).ToList();
            // Stored rows whose Id is not among the incoming non-zero Ids are queued for deletion.
            // For example, stored Ids 1, 2 and 3 with incoming Ids 2 and 0 delete 1 and 3, update
            // 2 and insert one new row.
            table.DeleteAllOnSubmit(existentes.Where(e => !ids.Contains(e.Id)));

            foreach (var equivalencia in lista)
            {
                // The Id != 0 guard turns every incoming item with Id 0 into an insert. An
                // incoming non-zero Id that is not among this domain's rows is also inserted as a
                // new row.
                var entity = existentes.FirstOrDefault(e => e.Id == equivalencia.Id && equivalencia.Id != 0);
                if (entity == null)
                {
                    entity = new EquivalenciaEntity();
                    table.InsertOnSubmit(entity);
                }
                else Copia(equivalencia.TimeStamp, entity.TimeStamp);
                // The domain from the DTO header is written to every row, whatever Dominio the
                // item itself carries.
                entity.Dominio = equivalencias.Dominio;
                entity.Variavel = equivalencia.Variavel;
                entity.ValorOriginal = equivalencia.ValorOriginal;
                entity.ValorEquivalente = equivalencia.ValorEquivalente;
            }
            // This method submits the changes itself, so the deletes, updates and inserts queued
            // above reach the database within this call.
            Db.SubmitChanges();
        }
    }
}
