using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public class ManutencaoDeAtivoFixoReader : BasicReader
    {
        /// <summary>
        /// The maintenance with its items; null when there is none.
        /// </summary>
        public ManutencaoDeAtivoFixoDTO ConsultaManutencao(int idManutencao)
        {
            return new ManutencoesDeAtivoFixoReader().Lista(Db.GetTable<ManutencaoDeAtivoFixoEntity>().Where(m => m.Id == idManutencao)).FirstOrDefault();
        }
    }
}
