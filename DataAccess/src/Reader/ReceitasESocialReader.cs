using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The eSocial revenues (the codes payroll taxes are declared under), by code.
    /// </summary>
    public class ReceitasESocialReader : BasicReader
    {
        public List<ReceitaESocialDTO> ListaReceitas()
        {
            return Lista(Db.GetTable<ReceitaESocialEntity>());
        }

        /// <summary>
        /// Only the revenues that have their debit account set.
        /// </summary>
        public List<ReceitaESocialDTO> ListaReceitasParametrizadas()
        {
            return Lista(Db.GetTable<ReceitaESocialEntity>().Where(r => r.IdContaDebito != null));
        }

        private static List<ReceitaESocialDTO> Lista(IQueryable<ReceitaESocialEntity> receitas)
        {
            return receitas.OrderBy(r => r.Codigo).Select(r => new ReceitaESocialDTO
            {
                Id = r.Id,
                TimeStamp = r.TimeStamp,
                Codigo = r.Codigo,
                Descricao = r.Descricao,
                IdContaDebito = r.IdContaDebito
            }).ToList();
        }
    }
}
