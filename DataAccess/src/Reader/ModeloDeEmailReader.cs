/*
 * Reads e-mail templates (subject, text and sending account) through one shared projection, either
 * for a given type and company or as a full list.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the e-mail templates (ModeloDeEmail): one per type and company.
    /// </summary>
    public class ModeloDeEmailReader : BasicReader
    {
        /// <summary>
        /// Returns null when no template matches both the type and the company.
        /// </summary>
        public ModeloDeEmailDTO ConsultaModelo(string tipo, int idEmpresa)
        {
            return query.Where(m => m.Tipo == tipo && m.IdEmpresa == idEmpresa).FirstOrDefault();
        }

        public List<ModeloDeEmailDTO> ListaModelos()
        {
            // The list is ordered by company, then by type, so all of a company's templates are
            // adjacent.
            return query.OrderBy(m => m.IdEmpresa).ThenBy(m => m.Tipo).ToList();
        }

        /// <summary>
        /// Each access builds a new deferred query, which the two public methods narrow and order
        /// before running.
        /// </summary>
        private IQueryable<ModeloDeEmailDTO> query
        {
            get
            {
                return from modelo in Db.GetTable<ModeloDeEmailEntity>()
                       select new ModeloDeEmailDTO
                       {
                           Id = modelo.Id,
                           TimeStamp = modelo.TimeStamp,
                           Tipo = modelo.Tipo,
                           IdEmpresa = modelo.IdEmpresa,
                           IdConta = modelo.IdConta,
                           Assunto = modelo.Assunto,
                           Texto = modelo.Texto
                       };
            }
        }
    }
}
