/*
 * One private query filters fixed-asset movements by type and by a set of item ids, sorts them by
 * movement date then id, and maps them to DTOs. The two public overloads add a filter on the crop
 * year or on an exact reference date before running it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the fixed-asset movements of one type for a set of items, in one crop year or on one
    /// reference date.
    /// </summary>
    public class MovimentoDeImobilizadoReader : BasicReader
    {
        private IQueryable<MovimentoDeImobilizadoDTO> QueryMovimentos(int idTipo, IEnumerable<int> idsItens)
        {
            // The ids are copied to a list so that Contains is sent to the database as a list of
            // values; an empty set matches no movement.
            var ids = idsItens.ToList();
            return from movimento in Db.GetTable<MovimentoDeImobilizadoEntity>()
                   where movimento.IdTipo == idTipo && ids.Contains(movimento.IdItem)
                   orderby movimento.DataDoMovimento, movimento.Id
                   select new MovimentoDeImobilizadoDTO
                   {
                       Id = movimento.Id,
                       TimeStamp = movimento.TimeStamp,
                       IdItem = movimento.IdItem,
                       IdTipo = movimento.IdTipo,
                       IdUsuario = movimento.IdUsuario,
                       IdAnoAgricola = movimento.IdAnoAgricola,
                       DataDeReferencia = movimento.DataDeReferencia,
                       DataDoMovimento = movimento.DataDoMovimento,
                       Valor = movimento.Valor
                   };
        }

        public List<MovimentoDeImobilizadoDTO> ListaMovimentos(int idTipo, int idAnoAgricola, IEnumerable<int> idsItens)
        {
            return QueryMovimentos(idTipo, idsItens)
                .Where(m => m.IdAnoAgricola == idAnoAgricola)
                .ToList();
        }

        public List<MovimentoDeImobilizadoDTO> ListaMovimentos(int idTipo, DateTime dataDeReferencia, IEnumerable<int> idsItens)
        {
            // The time of day is dropped from the argument, so the stored reference date is
            // compared with that day at 00:00.
            var data = dataDeReferencia.Date;
            return QueryMovimentos(idTipo, idsItens)
                .Where(m => m.DataDeReferencia == data)
                .ToList();
        }
    }
}
