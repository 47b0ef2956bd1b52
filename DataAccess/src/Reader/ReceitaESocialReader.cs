/*
 * Reads one eSocial revenue by Id or by code. Both public methods narrow the table and pass the
 * query to a shared projection, which returns the first match or null.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// One eSocial revenue, by Id or by code; null when there is none.
    /// </summary>
    public class ReceitaESocialReader : BasicReader
    {
        public ReceitaESocialDTO ConsultaReceita(int idReceita)
        {
            return Consulta(Db.GetTable<ReceitaESocialEntity>().Where(r => r.Id == idReceita));
        }

        public ReceitaESocialDTO ConsultaReceitaPeloCodigo(string codigo)
        {
            // When several revenues share a code, the first row returned is used, since no order
            // is set.
            return Consulta(Db.GetTable<ReceitaESocialEntity>().Where(r => r.Codigo == codigo));
        }

        private static ReceitaESocialDTO Consulta(IQueryable<ReceitaESocialEntity> receitas)
        {
            return receitas.Select(r => new ReceitaESocialDTO
            {
                Id = r.Id,
                TimeStamp = r.TimeStamp,
                Codigo = r.Codigo,
                Descricao = r.Descricao,
                IdContaDebito = r.IdContaDebito
            }).FirstOrDefault();
        }
    }
}
