/*
 * Reads states through one shared projection, QueryUnidades. ListaUnidades sorts it and
 * ConsultaUnidade filters it, each running a single database query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the federation units (states).
    /// </summary>
    public class UnidadeDaFederacaoReader : BasicReader
    {
        private IQueryable<UnidadeDaFederacaoDTO> QueryUnidades
        {
            get
            {
                return from unidade in Db.GetTable<UnidadeDaFederacaoEntity>()
                       select new UnidadeDaFederacaoDTO
                       {
                           Id = unidade.Id,
                           Sigla = unidade.Sigla,
                           Nome = unidade.Nome,
                           TimeStamp = unidade.TimeStamp
                       };
            }
        }

        public List<UnidadeDaFederacaoDTO> ListaUnidades()
        {
            // Sorted by Sigla, not by Nome.
            return QueryUnidades.OrderBy(u => u.Sigla).ToList();
        }

        public UnidadeDaFederacaoDTO ConsultaUnidade(int idUnidade)
        {
            // Null when no state has the Id.
            return QueryUnidades.FirstOrDefault(u => u.Id == idUnidade);
        }
    }
}
