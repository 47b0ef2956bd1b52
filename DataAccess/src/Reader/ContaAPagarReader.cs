using System.Linq;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one payable as stored.
    /// </summary>
    public class ContaAPagarReader : BasicReader
    {
        public ContaAPagar ConsultaContaAPagar(int idContaAPagar)
        {
            return Db.GetTable<ContaAPagar>().FirstOrDefault(c => c.Id == idContaAPagar);
        }
    }
}
