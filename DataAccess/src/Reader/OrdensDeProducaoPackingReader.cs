/*
 * Reads packing-house production orders with their client names and returns them either as flat
 * lists or as a packing/year/month tree. The three list methods share one joined query and differ
 * only in the date filter; every list is sorted by launch date and then by id. The tree is built
 * from grouping keys alone. It therefore carries no orders, only the months in which each packing
 * house has at least one order.
 */
using System.Linq;
using DataAccess.Entity;
using DataAccess.Repository;
using DataAccess.Context;
using Domain.interfaces;
using System.Management.Instrumentation;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
public class OrdensDeProducaoPackingReader : RepositoryBase
    {
        private readonly IRepositorio repositorio = new Repositorio();

        public IQueryable<OrdensDeProducaoPackingDTO.OrdemDTO> QueryOrdens
        {
            get
            {
                // Inner joins drop any order whose packing house or client has no matching row.
                var ordens =
                    from ordem in Db.GetTable<OrdemDeProducaoPackingEntity>()
                    join packing in Db.GetTable<PackingHouseEntity>() on ordem.IdPackingHouse equals packing.Id
                    join cliente in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdCliente equals cliente.Id
                    select new OrdensDeProducaoPackingDTO.OrdemDTO
                    {
                        Id = ordem.Id,
                        Data = ordem.DataDeLancamento,
                        IdCliente = ordem.IdCliente.Value,
                        NomeDoCliente = cliente.Nome,
                        IdPackingHouse = packing.Id
                    };

                return ordens;
            }
        }

        public OrdensDeProducaoPackingDTO ListaOrdens(int idPacking)
        {
            // Sorting by Id after Data gives orders launched on the same date a repeatable order.
            var ordens = from o in QueryOrdens
                         where o.IdPackingHouse == idPacking
                         orderby o.Data, o.Id
                         select o;

            var relatorio = new OrdensDeProducaoPackingDTO
            {
                Ordens = ordens.ToList()
            };

            return relatorio;
        }

        public OrdensDeProducaoPackingDTO ListaOrdens(int idPacking, int ano)
        {
            var ordens = from o in QueryOrdens
                         where o.IdPackingHouse == idPacking && o.Data.Year == ano
                         orderby o.Data, o.Id
                         select o;

            var relatorio = new OrdensDeProducaoPackingDTO
            {
                Ordens = ordens.ToList()
            };

            return relatorio;
        }

        public OrdensDeProducaoPackingDTO ListaOrdens(int idPacking, int ano, int mes)
        {
            var ordens = from o in QueryOrdens
                         where o.IdPackingHouse == idPacking && o.Data.Year == ano && o.Data.Month == mes
                         orderby o.Data, o.Id
                         select o;

            var relatorio = new OrdensDeProducaoPackingDTO
            {
                Ordens = ordens.ToList()
            };

            return relatorio;
        }

        /// <summary>
        /// The packing houses that have production orders, each with the years and months of its
        /// orders' launch dates, in order.
        /// </summary>
        public ArvoreDeOrdensDeProducaoPackingDTO ListaArvore()
        {
            // Grouping returns one key per packing house, year and month that has at least one
            // order. ToList brings these keys into memory, and the nesting below runs there.
            var meses = (from ordem in Db.GetTable<OrdemDeProducaoPackingEntity>()
                         join packing in Db.GetTable<PackingHouseEntity>() on ordem.IdPackingHouse equals packing.Id
                         group ordem by new { packing.Id, packing.Nome, ordem.DataDeLancamento.Year, ordem.DataDeLancamento.Month } into grupo
                         select grupo.Key).ToList();

            var arvore = new ArvoreDeOrdensDeProducaoPackingDTO();
            // Packing houses are regrouped by id and name and sorted by name. Two houses with the
            // same name stay separate because the id is part of the key.
            foreach (var porPacking in meses.GroupBy(m => new { m.Id, m.Nome }).OrderBy(g => g.Key.Nome))
            {
                var nodePacking = new ArvoreDeOrdensDeProducaoPackingDTO.NodePacking { IdPackingHouse = porPacking.Key.Id, NomeDaPackingHouse = porPacking.Key.Nome };
                foreach (var porAno in porPacking.GroupBy(m => m.Year).OrderBy(g => g.Key))
                {
                    // Each child node repeats its parents' packing id, and a month node also
                    // repeats the year, so every node identifies its own slice of orders.
                    var nodeAno = new ArvoreDeOrdensDeProducaoPackingDTO.NodeAno { IdPackingHouse = porPacking.Key.Id, Ano = porAno.Key };
                    // Each month appears once per year because the first grouping already merged
                    // duplicates; for example, three orders of one house in the same month yield a
                    // single NodeMes.
                    foreach (var mes in porAno.Select(m => m.Month).OrderBy(m => m))
                        nodeAno.Meses.Add(new ArvoreDeOrdensDeProducaoPackingDTO.NodeMes { IdPackingHouse = porPacking.Key.Id, Ano = porAno.Key, Mes = mes });
                    nodePacking.Anos.Add(nodeAno);
                }
                arvore.Packings.Add(nodePacking);
            }

            return arvore;
        }
    }
}
