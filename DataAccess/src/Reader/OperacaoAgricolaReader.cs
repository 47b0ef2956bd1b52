/*
 * Lists and looks up farming operations as id and name pairs, both through one shared query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the farming operations.
    /// </summary>
    public class OperacaoAgricolaReader : BasicReader
    {
        /// <summary>
        /// Shared projection. It stays a query, so the sort and the id filter below run in the
        /// database.
        /// </summary>
        private IQueryable<OperacaoAgricolaDTO> QueryOperacoes
        {
            get
            {
                return from operacao in Db.GetTable<OperacaoAgricolaEntity>()
                       select new OperacaoAgricolaDTO
                       {
                           Id = operacao.Id,
                           Nome = operacao.Nome
                       };
            }
        }

        public List<OperacaoAgricolaDTO> ListaOperacoes()
        {
            // Every operation, ordered by name.
            return QueryOperacoes.OrderBy(o => o.Nome).ToList();
        }

        public OperacaoAgricolaDTO ConsultaOperacao(int idOperacao)
        {
            // Null when no operation has this id.
            return QueryOperacoes.FirstOrDefault(o => o.Id == idOperacao);
        }
    }
}
