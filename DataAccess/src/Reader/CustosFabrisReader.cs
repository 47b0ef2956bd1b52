using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the feed mill's monthly overhead costs charged to a farm in a year.
    /// </summary>
    public class CustosFabrisReader : BasicReader
    {
        /// <summary>
        /// The stored months of the farm and year, in month order.
        /// </summary>
        public CustosFabrisRacoesDTO ListaCustos(int idGranja, int ano)
        {
            return new CustosFabrisRacoesDTO
            {
                Custos = (from c in Db.GetTable<CustoFabrilRacoesEntity>()
                          where c.IdGranja == idGranja && c.Ano == ano
                          orderby c.Mes
                          select new CustosFabrisRacoesDTO.CustoDTO
                          {
                              IdGranja = c.IdGranja,
                              Ano = c.Ano,
                              Mes = c.Mes,
                              Valor = c.Valor
                          }).ToList()
            };
        }
    }
}
