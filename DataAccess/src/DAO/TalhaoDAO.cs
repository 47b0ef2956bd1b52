using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    /// <summary>
    /// Plots. A plot belongs to a farm and an agricultural year, and its code and its name are
    /// unique among the plots of the same farm and year.
    /// </summary>
    public class TalhaoDAO : GenericDAO<Talhao>
    {
        public List<Talhao> Lista()
        {
            return WorkingUnit.GetDb().GetTable<Talhao>().OrderBy(t => t.Codigo).ToList();
        }

        public List<Talhao> Lista(int idFazenda, int idAnoAgricola)
        {
            return WorkingUnit.GetDb().GetTable<Talhao>().Where(t => t.IdFazenda == idFazenda && t.IdAnoAgricola == idAnoAgricola).ToList();
        }

        public List<Talhao> ListaTalhoesDaFazenda(int idFazenda)
        {
            return WorkingUnit.GetDb().GetTable<Talhao>().Where(t => t.IdFazenda == idFazenda).ToList();
        }

        public bool IsUniqueCodigo(Talhao talhao)
        {
            return !WorkingUnit.GetDb().GetTable<Talhao>().Any(t => t.Id != talhao.Id && t.IdFazenda == talhao.IdFazenda && t.IdAnoAgricola == talhao.IdAnoAgricola && t.Codigo == talhao.Codigo);
        }

        public bool IsUniqueNome(Talhao talhao)
        {
            return !WorkingUnit.GetDb().GetTable<Talhao>().Any(t => t.Id != talhao.Id && t.IdFazenda == talhao.IdFazenda && t.IdAnoAgricola == talhao.IdAnoAgricola && t.Nome == talhao.Nome);
        }
    }
}
