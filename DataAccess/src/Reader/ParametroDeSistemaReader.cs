/*
 * Reads the system parameters by id, by name, or as a full list sorted by name, all through one
 * shared projection of the parameter table.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the system parameters (name/value pairs).
    /// </summary>
    public class ParametroDeSistemaReader : BasicReader
    {
        private IQueryable<ParametroDeSistemaDTO> QueryParametros
        {
            get
            {
                return from parametro in Db.GetTable<ParametroDeSistemaEntity>()
                       select new ParametroDeSistemaDTO
                       {
                           Id = parametro.Id,
                           TimeStamp = parametro.TimeStamp,
                           Nome = parametro.Nome,
                           Valor = parametro.Valor,
                           Descricao = parametro.Descricao,
                           Protegido = parametro.Protegido
                       };
            }
        }

        /// <summary>
        /// Returns null when no parameter has this id.
        /// </summary>
        public ParametroDeSistemaDTO ConsultaParametro(int id)
        {
            return QueryParametros.FirstOrDefault(p => p.Id == id);
        }

        /// <summary>
        /// Returns null when no name matches. If a name is repeated, the result is whichever
        /// matching row the query returns first, since no order is applied.
        /// </summary>
        public ParametroDeSistemaDTO ConsultaParametro(string nome)
        {
            return QueryParametros.FirstOrDefault(p => p.Nome == nome);
        }

        public List<ParametroDeSistemaDTO> ListaParametros()
        {
            // The full list, sorted by name.
            return QueryParametros.OrderBy(p => p.Nome).ToList();
        }
    }
}
