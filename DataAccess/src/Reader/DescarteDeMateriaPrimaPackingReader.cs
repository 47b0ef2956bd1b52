/*
 * Projects discard rows for packing production orders into DTOs and looks up the discard for one
 * order.
 */
using System.Data;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using MySql.Data.MySqlClient;

namespace DataAccess.Reader
{
    public class DescarteDeMateriaPrimaPackingReader : BasicReader
    {
        public IQueryable<DescarteDeMateriaPrimaPackingDTO> QueryDescarte
        {
            // Each read builds a new deferred query; nothing runs until a caller enumerates it or
            // calls FirstOrDefault.
            get
            {
                var query = from descarte in Db.GetTable<DescarteDeMateriaPrimaPackingEntity>()
                    select new DescarteDeMateriaPrimaPackingDTO
                    {
                        Id = descarte.Id,
                        IdOrdemDeProducao = descarte.IdOrdemDeProducao,
                        DescartePreLimpeza = descarte.DescartePreLimpeza,
                        DescarteDeColheita = descarte.DescarteDeColheita,
                        DescarteDeEmbalamento = descarte.DescarteDeEmbalamento,
                        TimeStamp = descarte.TimeStamp
                    };
                return query;
            }
        }

        public DescarteDeMateriaPrimaPackingDTO ConsultaDescarte(int idOrdem)
        {
            // If an order has several discard rows, the first one returned is used; with no
            // ordering, the database decides which that is. With no match the result is null.
            var descarte      = QueryDescarte.Where(d => d.IdOrdemDeProducao == idOrdem).FirstOrDefault();
            return descarte;
        }
    }
}
