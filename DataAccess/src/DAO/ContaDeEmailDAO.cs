using DataAccess.Context;
using DataAccess.Entity;
using System.Linq;

namespace DataAccess.DAO
{
    public class ContaDeEmailDAO : GenericDAO<ContaDeEmailEntity>
    {
        /// <summary>
        /// Null when there is no such e-mail account.
        /// </summary>
        public ContaDeEmailEntity Consulta(int idContaDeEmail)
        {
            return WorkingUnit.GetDb().GetTable<ContaDeEmailEntity>().FirstOrDefault(c => c.Id == idContaDeEmail);
        }
    }
}
