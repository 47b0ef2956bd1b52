using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class CentroDeCustoDAO : GenericDAO<CentroDeCusto>
    {
        /// <summary>
        /// Null when there is no such cost centre.
        /// </summary>
        public CentroDeCusto Consulta(int idCentroDeCusto)
        {
            return WorkingUnit.GetDb().GetTable<CentroDeCusto>().FirstOrDefault(c => c.Id == idCentroDeCusto);
        }

        public List<CentroDeCusto> Lista()
        {
            return WorkingUnit.GetDb().GetTable<CentroDeCusto>().OrderBy(c => c.Nome).ToList();
        }

        /// <summary>
        /// The cost centres of the fields of the crop planted in the agricultural year.
        /// </summary>
        public List<CentroDeCusto> Lista(int idCultura, int idAnoAgricola)
        {
            var db = WorkingUnit.GetDb();
            var idsCentros = db.GetTable<Lavoura>().Where(l => l.IdCultura == idCultura && l.IdAnoAgricola == idAnoAgricola).Select(l => l.IdCentroDeCusto);
            return db.GetTable<CentroDeCusto>().Where(c => idsCentros.Contains(c.Id)).OrderBy(c => c.Nome).ToList();
        }

        /// <summary>
        /// The active cost centres, the inactive ones, or both, by name.
        /// </summary>
        public List<CentroDeCusto> Lista(bool ativos, bool inativos)
        {
            return WorkingUnit.GetDb().GetTable<CentroDeCusto>().Where(c => (ativos && c.Ativo) || (inativos && !c.Ativo)).OrderBy(c => c.Nome).ToList();
        }

        public CentroDeCusto Salva(CentroDeCusto centroDeCusto)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, centroDeCusto);
            db.SubmitChanges();
            return centroDeCusto;
        }
    }
}
