/*
 * Summarises service receipts per company and month of issue. Each receipt's net value is computed
 * in the query, and the rows are then grouped and sorted in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ResumoDeRecibosDeServicosReader : BasicReader
    {
        /// <summary>
        /// One line per company and month of issue: how many receipts and their net total (items
        /// less discount).
        /// </summary>
        public List<ResumoDeRecibosDeServicosDTO> ListaResumos()
        {
            // A receipt's value is the sum of its items less its discount. A receipt with no items
            // counts as its discount negated: no items and a discount of 5 give -5.
            var recibos = from recibo in Db.GetTable<ReciboDeServicosEntity>()
                          join empresa in Db.GetTable<EmpresaEntity>() on recibo.IdEmpresa equals empresa.Id
                          select new
                          {
                              recibo.IdEmpresa,
                              empresa.Nome,
                              recibo.DataDeEmissao.Year,
                              recibo.DataDeEmissao.Month,
                              Valor = (Db.GetTable<ItemDeReciboDeServicosEntity>().Where(i => i.IdRecibo == recibo.Id).Sum(i => (decimal?)i.Valor) ?? 0) - recibo.ValorDoDesconto
                          };

            // Grouping by company id, name, year and month happens after ToList, so every receipt
            // row is loaded first. Ordering is by name, then newest first.
            return recibos.ToList()
                .GroupBy(r => new { r.IdEmpresa, r.Nome, r.Year, r.Month })
                .Select(g => new ResumoDeRecibosDeServicosDTO
                {
                    IdEmpresa = g.Key.IdEmpresa,
                    NomeDaEmpresa = g.Key.Nome,
                    Ano = g.Key.Year,
                    Mes = g.Key.Month,
                    QuantidadeDeRecibos = g.Count(),
                    ValorTotal = g.Sum(r => r.Valor)
                })
                .OrderBy(r => r.NomeDaEmpresa).ThenByDescending(r => r.Ano).ThenByDescending(r => r.Mes)
                .ToList();
        }
    }
}
