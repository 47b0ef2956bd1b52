/*
 * Projects each nature-of-operation row to a DTO with its description and two flags, through one
 * query property that the listing orders by description and the lookup filters by id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the natures of operation of the sales documents.
    /// </summary>
    public class NaturezaDeOperacaoReader : BasicReader
    {
        /// <summary>
        /// Only builds the query; nothing runs until a caller adds its ordering or filter and
        /// materializes it.
        /// </summary>
        private IQueryable<NaturezaDeOperacaoDTO> QueryNaturezas
        {
            get
            {
                return from natureza in Db.GetTable<NaturezaDeOperacaoEntity>()
                       select new NaturezaDeOperacaoDTO
                       {
                           Id = natureza.Id,
                           Descricao = natureza.Descricao,
                           IsContabilizavel = natureza.IsContabilizavel,
                           IsContratoDeVendaObrigatorio = natureza.IsContratoDeVendaObrigatorio
                       };
            }
        }

        public List<NaturezaDeOperacaoDTO> Lista()
        {
            return QueryNaturezas.OrderBy(n => n.Descricao).ToList();
        }

        public NaturezaDeOperacaoDTO Consulta(int idNatureza)
        {
            // Null when no row has this id.
            return QueryNaturezas.FirstOrDefault(n => n.Id == idNatureza);
        }
    }
}
