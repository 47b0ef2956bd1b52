using Domain.entity;
using Domain.interfaces;
using Domain.PlanejamentoAgricola;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Farms by id. After CriaPool every farm is read once and the look-ups answer from memory.
    /// </summary>
    public class FazendaRepository : RepositoryBase, IFazendaRepository
    {
        private Dictionary<int, FazendaBO> pool;

        private IQueryable<FazendaBO> QueryFazendas
        {
            get
            {
                return Db.GetTable<Fazenda>().Select(f => new FazendaBO { Id = f.Id, TimeStamp = f.TimeStamp, Nome = f.Nome, IdUnidadeDeNegocio = f.IdUnidadeDeNegocio });
            }
        }

        public void CriaPool()
        {
            pool = QueryFazendas.ToDictionary(f => f.Id);
        }

        /// <summary>
        /// Null when there is no such farm.
        /// </summary>
        public FazendaBO ConsultaFazenda(int idFazenda)
        {
            if (pool != null)
            {
                FazendaBO fazenda;
                return pool.TryGetValue(idFazenda, out fazenda) ? fazenda : null;
            }
            return QueryFazendas.FirstOrDefault(f => f.Id == idFazenda);
        }
    }
}
