/*
 * Maps packing raw-material entry rows into DTOs through one shared query, which both the full
 * list and the single-entry lookup build on, so a new DTO field needs adding only in the
 * projection.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using MySql.Data.MySqlClient;

namespace DataAccess.Reader
{
    public class EntradaDeMateriaPrimaPackingReader : BasicReader
    {
        public IQueryable<EntradaDeMateriaPrimaPackingDTO> QueryEntradas
        {
            // Each read of this property builds a new deferred query; nothing runs until a caller
            // enumerates it or calls ToList or FirstOrDefault.
            get
            {
                var query = from entrada in Db.GetTable<EntradaDeMateriaPrimaPackingEntity>()
                    select new EntradaDeMateriaPrimaPackingDTO
                    {
                        Id = entrada.Id,
                        IdOrdemDeProducao = entrada.IdOrdemDeProducao,
                        NumeroDeContentores = entrada.NumeroDeContentores,
                        PesoMedioPorContentor = entrada.PesoMedioPorContentor,
                        PesoLiquidoTotal = entrada.PesoLiquidoTotal,
                        DataDeLancamento = entrada.DataDeLancamento,
                        TimeStamp = entrada.TimeStamp
                    };
                return query;
            }
        }

        /// <summary>
        /// Returns every entry with no filter or ordering, so the list follows whatever order the
        /// database returns.
        /// </summary>
        public List<EntradaDeMateriaPrimaPackingDTO> ListaEntradas()
        {
            var query   = from entrada in this.QueryEntradas
                          select entrada;
            var dtos    = query.ToList();
            return dtos;
        }

        public EntradaDeMateriaPrimaPackingDTO ConsultaEntrada(int idEntrada)
        {
            var query   = from entrada in this.QueryEntradas
                          where entrada.Id == idEntrada
                          select entrada;

            // FirstOrDefault returns null when no entry has the given id.
            var dto     = query.FirstOrDefault();
            return dto;
        }
    }
}
