using DataTransfer.Proxy;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the plots (talhões) of farms.
    /// </summary>
    public class TalhoesReader : BasicReader
    {
        /// <summary>
        /// The plots of the farms in the farming year that have a crop field (lavoura) of the
        /// culture, by farm and code.
        /// </summary>
        public List<TalhaoProxy> ListaTalhoesDaFazendaAnoAgricolaECultura(int idAnoAgricola, int idCultura, IEnumerable<int> idsFazendas)
        {
            var fazendas = idsFazendas.Distinct().ToList();
            var talhoes = from talhao in Db.GetTable<Talhao>()
                          join fazenda in Db.GetTable<Fazenda>() on talhao.IdFazenda equals fazenda.Id
                          where talhao.IdAnoAgricola == idAnoAgricola &&
                                fazendas.Contains(talhao.IdFazenda) &&
                                Db.GetTable<Lavoura>().Any(l => l.IdTalhao == talhao.Id && l.IdCultura == idCultura)
                          orderby fazenda.Nome, talhao.Codigo
                          select new TalhaoProxy
                          {
                              Id = talhao.Id,
                              Codigo = talhao.Codigo,
                              Nome = talhao.Nome,
                              NomeDaFazenda = fazenda.Nome,
                              AreaUtil = talhao.AreaUtil
                          };
            return talhoes.ToList();
        }
    }
}
