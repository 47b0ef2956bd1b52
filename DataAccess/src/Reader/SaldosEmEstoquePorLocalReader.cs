/*
 * Computes one stock item's balance in each given storage place and lot as of a reference date. It
 * sums the item's movements up to the end of that day, adding entries and subtracting every other
 * nature. The grouped sums are read first, and place names, lot numbers and one stock address per
 * place come from separate lookups that are joined in memory. Groups whose quantity and value are
 * both zero are dropped, and the rest are sorted by place name, then lot number, with null names
 * first.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The stock balance of one item in each storage place (and lot) on a reference date: entries
    /// less exits of the stock movements up to that date.
    /// </summary>
    public class SaldosEmEstoquePorLocalReader : BasicReader
    {
        public List<SaldoEmEstoquePorLocalDTO> ListaSaldos(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, DateTime dataDeReferencia)
        {
            var idsLocais = idsLocaisDeArmazenagem.Distinct().ToList();
            // The start of the next day, compared with <, takes in every movement of the reference
            // date at any hour.
            var fimExclusivo = dataDeReferencia.Date.AddDays(1);

            var saldos = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          where idsLocais.Contains(movimento.IdLocal) && movimento.IdItem == idItemDeEstoque &&
                                movimento.DataReferencia < fimExclusivo
                          group movimento by new { movimento.IdLocal, movimento.IdLote } into movimentos
                          select new
                          {
                              movimentos.Key.IdLocal,
                              movimentos.Key.IdLote,
                              Quantidade = movimentos.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade),
                              Valor = movimentos.Sum(m => m.Natureza == "ENTRADA" ? m.Valor : -m.Valor)
                          }).ToList();

            var locais = Db.GetTable<LocalDeArmazenagemEntity>().Where(l => idsLocais.Contains(l.Id))
                .Select(l => new { l.Id, l.Nome }).ToDictionary(l => l.Id, l => l.Nome);
            // Movements without a lot form their own group; its null IdLote is skipped here and
            // gives a null lot number below.
            var idsLotes = saldos.Where(s => s.IdLote.HasValue).Select(s => s.IdLote.Value).Distinct().ToList();
            var lotes = Db.GetTable<LoteDeEstoqueEntity>().Where(l => idsLotes.Contains(l.Id))
                .Select(l => new { l.Id, l.Numero }).ToDictionary(l => l.Id, l => l.Numero);
            // When a place has several addresses for the item, only the first one read is used,
            // and a blank section or shelf is left out of the joined text.
            var enderecos = Db.GetTable<EnderecoDeEstoque>().Where(e => idsLocais.Contains(e.IdLocal) && e.IdItem == idItemDeEstoque)
                .Select(e => new { e.IdLocal, e.Secao, e.Prateleira }).ToList()
                .GroupBy(e => e.IdLocal).ToDictionary(g => g.Key, g => string.Join(" ", new[] { g.First().Secao, g.First().Prateleira }.Where(t => !string.IsNullOrWhiteSpace(t))));

            // Average cost is value over quantity rounded to four places, e.g. 1000 / 3 =
            // 333.3333; it is 0 when the quantity is zero.
            return saldos.Where(s => s.Quantidade != 0m || s.Valor != 0m).Select(s => new SaldoEmEstoquePorLocalDTO
            {
                IdLocal = s.IdLocal,
                NomeDoLocal = locais.ContainsKey(s.IdLocal) ? locais[s.IdLocal] : null,
                IdLote = s.IdLote,
                NumeroDoLote = s.IdLote.HasValue && lotes.ContainsKey(s.IdLote.Value) ? lotes[s.IdLote.Value] : null,
                EnderecoDeEstoque = enderecos.ContainsKey(s.IdLocal) ? enderecos[s.IdLocal] : null,
                Quantidade = s.Quantidade,
                Valor = s.Valor,
                CustoMedio = s.Quantidade != 0m ? Math.Round(s.Valor / s.Quantidade, 4) : 0m
            }).OrderBy(s => s.NomeDoLocal).ThenBy(s => s.NumeroDoLote).ToList();
        }
    }
}
