/*
 * Lists technical losses with the number of their stock lot when they have one. The list can be
 * limited to a date range, and either end of the range may be left open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public class QuebraTecnicaReader : BasicReader
    {
        private IQueryable<QuebraTecnicaDTO> QueryQuebrasTecnicas
        {
            get
            {
                // The group join followed by DefaultIfEmpty forms a left join, so a loss with no
                // matching lot is kept rather than dropped.
                var quebras =
                    from quebra in Db.GetTable<QuebraTecnicaEntity>()
                    join lotes in Db.GetTable<LoteDeEstoqueEntity>() on quebra.IdLote equals lotes.Id into h
                    from lote in h.DefaultIfEmpty()
                    select new QuebraTecnicaDTO
                           {
                               Data = quebra.Data,
                               IdLocalDeArmazenagem = quebra.IdLocalDeArmazenagem,
                               IdItemDeEstoque = quebra.IdItemDeEstoque,
                               Id = quebra.Id,
                               NumeroDoLote = lote.Numero,
                               Percentagem = quebra.Percentagem,
                               Quantidade = quebra.Quantidade,
                               TimeStamp = quebra.TimeStamp
                           };
                return quebras;
            }
        }

        public List<QuebraTecnicaDTO> ListaQuebrasTecnicas(DateTime? dataInicial, DateTime? dataFinal)
        {
            var quebras = from q in QueryQuebrasTecnicas
                          where
                              (dataInicial == null || q.Data >= dataInicial) && (dataFinal == null || q.Data <= dataFinal)
                          select q;
            
            return quebras.ToList();
        }
    }
}
