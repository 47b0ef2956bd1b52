/*
 * Reads farms as GranjaBO projections, together with the cost centres linked to farms through the
 * CentroDeCustoEmGranja table. QueryGranjas is the one projection that both the pool and the
 * direct look-up use, so a field added to GranjaBO has to be mapped there. Once CriaPool has run,
 * ConsultaGranja answers from the pooled dictionary alone; before that, each call queries the
 * table. Cost centres for one farm are resolved by id through CentroDeCustoRepository, while the
 * active list across all farms is built in a single query here.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.interfaces;
using Domain.Racoes;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Farms that receive feed (granjas). After CriaPool every farm is read once and the look-ups
    /// by id answer from memory.
    /// </summary>
    public class GranjaRepository : RepositoryBase, IGranjaRepository
    {
        /// <summary>
        /// Null until CriaPool runs, then keyed by farm Id. It is never refreshed, so farms
        /// inserted or changed after CriaPool stay invisible to ConsultaGranja.
        /// </summary>
        private Dictionary<int, GranjaBO> pool;

        private IQueryable<GranjaBO> QueryGranjas
        {
            get
            {
                // Composes the projection without running it, so each caller can add its own
                // filter before the query executes.
                return Db.GetTable<Granja>().Select(g => new GranjaBO { Id = g.Id, TimeStamp = g.TimeStamp, Nome = g.Nome, IdUnidadeDeNegocio = g.IdUnidadeDeNegocio, IdLocalDeArmazenagem = g.IdLocalDeArmazenagem, Situacao = g.Situacao });
            }
        }

        public void CriaPool()
        {
            // Reads every farm in one query. Calling it again replaces the dictionary with a fresh
            // read.
            pool = QueryGranjas.ToDictionary(g => g.Id);
        }

        /// <summary>
        /// Null when there is no such farm.
        /// </summary>
        public GranjaBO ConsultaGranja(int idGranja)
        {
            if (pool != null)
            {
                GranjaBO granja;
                // With a pool present, a miss returns null without going to the database, so an id
                // absent when the pool was built stays unknown.
                return pool.TryGetValue(idGranja, out granja) ? granja : null;
            }
            // Without a pool, every call runs its own query.
            return QueryGranjas.FirstOrDefault(g => g.Id == idGranja);
        }

        /// <summary>
        /// The cost centres associated with the farm.
        /// </summary>
        public List<CentroDeCustoBO> ListaCentrosDeCustos(int idGranja)
        {
            // The ids are materialised first and then handed to a new CentroDeCustoRepository
            // created on each call, which reads the centres by these ids.
            var ids = Db.GetTable<CentroDeCustoEmGranja>().Where(c => c.IdGranja == idGranja).Select(c => c.IdCentroDeCusto).ToList();
            return new CentroDeCustoRepository().Lista(ids);
        }

        /// <summary>
        /// The active cost centres associated with any farm, by name.
        /// </summary>
        public List<CentroDeCustoDTO> ListaCentrosDeCustosAtivosRelacionandosAGranjas()
        {
            // Left as a query, not a list, so Contains becomes a subquery of the single query
            // below. A centre linked to three farms is still listed once, because the filter runs
            // over the centre table.
            var ids = Db.GetTable<CentroDeCustoEmGranja>().Select(c => c.IdCentroDeCusto);
            return (from centro in Db.GetTable<CentroDeCustoEntity>()
                    where centro.Ativo && ids.Contains(centro.Id)
                    orderby centro.Nome
                    select new CentroDeCustoDTO
                    {
                        Id = centro.Id,
                        IdUnidade = centro.IdUnidadeDeNegocio,
                        Nome = centro.Nome,
                        Ativo = centro.Ativo,
                        Origem = centro.Origem,
                        IdOrigem = centro.IdOrigem,
                        Tipo = centro.Tipo,
                        IdEmpresa = centro.IdEmpresa,
                        IdItemDeEstoque = centro.IdItemDeEstoque,
                        IdUnidadeDeMedida = centro.IdUnidadeDeMedida,
                        Periodo = centro.Periodo,
                        Capacidade = centro.Capacidade,
                        QuantidadeProduzida = centro.QuantidadeProduzida
                    }).ToList();
        }
    }
}
