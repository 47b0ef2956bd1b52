using DataAccess.Entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class EspecialidadeReader : BasicReader
    {
        /// <summary>
        /// The specialities already given to purchase-invoice items, each once, in order.
        /// </summary>
        public List<string> Lista()
        {
            return Db.GetTable<ItemDeNotaFiscalDeCompraEntity>().Where(i => i.Especialidade != null && i.Especialidade != "")
                .Select(i => i.Especialidade).Distinct().OrderBy(e => e).ToList();
        }
    }
}
