/*
 * Projects the reference-rate view into DTOs and lists the active rates ordered by name.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public class TaxaReferencialReader : BasicReader
    {
        /// <summary>
        /// Returns a query that has not run yet, so callers can add filters and ordering before it
        /// executes.
        /// </summary>
        public IQueryable<TaxaReferencialDTO> QueryTaxasReferenciais
        {
            get
            {
                return Db.GetTable<DataAccess.DBView.TaxaReferencialDBView>()
                    .Select(taxa => new TaxaReferencialDTO()
                    {
                        Id = taxa.IdTaxa,
                        IsAtiva = taxa.IsAtiva,
                        Nome = taxa.Nome,
                        UltimaDataDeReferencia = taxa.UltimaDataDeReferencia,
                        UltimoValor = taxa.UltimoValor
                    });
            }
        }

        public List<TaxaReferencialDTO> ListaTaxasAtivas()
        {
            // Filters and orders on the projected DTO, and the query runs only when ToList is
            // called.
            var taxas = QueryTaxasReferenciais.Where(taxa => taxa.IsAtiva).OrderBy(taxa => taxa.Nome);

            return taxas.ToList();
        }
    }
}
