/*
 * Lists, ordered by name, the farms that hold at least one field (Lavoura) of the given crop in
 * the given agricultural year, as id-and-name proxies.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.Proxy;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the farms (fazendas) that hold fields of a crop in an agricultural year.
    /// </summary>
    public class FazendasReader : BasicReader
    {
        public List<FazendaProxy> ListaFazendasDoAnoAgricolaECultura(int idAnoAgricola, int idCultura)
        {
            // The field ids stay an unexecuted query used only inside Contains. Because the farms
            // table is filtered rather than joined, each farm appears once however many matching
            // fields it has.
            var idsFazendas = Db.GetTable<Lavoura>()
                .Where(l => l.IdAnoAgricola == idAnoAgricola && l.IdCultura == idCultura)
                .Select(l => l.IdFazenda);
            var fazendas = from fazenda in Db.GetTable<Fazenda>()
                           where idsFazendas.Contains(fazenda.Id)
                           orderby fazenda.Nome
                           select new FazendaProxy
                           {
                               Id = fazenda.Id,
                               Nome = fazenda.Nome
                           };
            return fazendas.ToList();
        }
    }
}
