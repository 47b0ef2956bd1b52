using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Infra.Type;

namespace DataAccess.Reader
{
    /// <summary>
    /// Builds the tree of the fortnights that have storage costs worked out: one node per year,
    /// and under it one node per fortnight, identified by the fortnight's number (year, month,
    /// fortnight).
    /// </summary>
    public class CustosDeArmazenagemTreeReader : BasicReader
    {
        public CustosDeArmazenagemTree CarregaArvore()
        {
            var quinzenas = (from custo in Db.GetTable<CustoDeArmazenagemEntity>()
                             select new { custo.Ano, custo.Mes, custo.Quinzena })
                            .Distinct().ToList()
                            .Select(q => new Quinzena(q.Ano, q.Mes, q.Quinzena))
                            .OrderByDescending(q => q.ToInteger);
            var raiz = new CustosDeArmazenagemTree.Node(0, "Custos de armazenagem");
            foreach (var ano in quinzenas.GroupBy(q => q.Ano))
            {
                var noDoAno = raiz.Add(ano.Key, ano.Key.ToString());
                foreach (var quinzena in ano)
                    noDoAno.Add(quinzena.ToInteger, quinzena.Descricao);
            }
            return new CustosDeArmazenagemTree { RootNode = raiz };
        }
    }
}
