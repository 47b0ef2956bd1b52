/*
 * Builds a stock card for one item in one storage place, optionally limited to one batch. It works
 * out the period and sums the movements before it into an opening balance line. It then loads the
 * period's movements, with the user who made each one, as one line each. Finally it appends an
 * empty closing line, adds the place, item and batch headers, and calls CalculaSaldos on the
 * result before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.dto;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The stock card of an item in a storage place (and batch): an opening balance line with what
    /// moved before the period, one line per movement of the period in date order, and a closing
    /// balance line.
    /// </summary>
    public class FichasDeEstoqueReader : BasicReader
    {
        /// <summary>
        /// A missing start takes the item's first movement, a missing end today. With
        /// comMovimentos each line carries its stock movement, which the recalculation changes
        /// and saves.
        /// </summary>
        public FichaDeEstoqueDTO ConsultaFicha(DateTime? dataInicial, DateTime? dataFinal, int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote, bool comMovimentos)
        {
            // A null idLote takes the movements of every batch, while a given idLote keeps only
            // that batch. The query stays unexecuted and is reused for the first-date lookup, the
            // opening balance and the period lines.
            var movimentos = Db.GetTable<MovimentoDeEstoque>().Where(m => m.IdLocal == idLocalDeArmazenagem && m.IdItem == idItemDeEstoque
                                                                         && (idLote == null || m.IdLote == idLote));
            // With no start, the earliest movement date is used, and with no movements at all,
            // today. The end is the day after the final date, so a final date of day 10 gives fim
            // on day 11 and movements at any time on day 10 count.
            var inicio = (dataInicial ?? movimentos.Min(m => m.DataReferencia) ?? DateTime.Today).Date;
            var fim = (dataFinal ?? DateTime.Today).Date.AddDays(1);

            var anteriores = movimentos.Where(m => m.DataReferencia < inicio)
                                       .Select(m => new { m.Natureza, m.Quantidade, m.Valor }).ToList();
            var saldoInicial = new FichaDeEstoqueDTO.DetalheDTO
            {
                IsSaldoInicial = true,
                DataReferencia = inicio,
                Historico = "Saldo inicial",
                QuantidadeSaldo = anteriores.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade),
                ValorSaldo = anteriores.Sum(m => m.Natureza == "ENTRADA" ? m.Valor : -m.Valor)
            };
            // The average cost is value divided by quantity, rounded to 4 places, and 0 when the
            // quantity is 0. For example, 10 units worth 25.5 give 2.55.
            saldoInicial.CustoMedio = saldoInicial.QuantidadeSaldo == 0 ? 0 : Math.Round(saldoInicial.ValorSaldo.Value / saldoInicial.QuantidadeSaldo.Value, 4);

            // Lines are ordered by date, then nature, then Id. The left join keeps movements whose
            // user is missing, with a null user name.
            var doPeriodo = (from movimento in movimentos
                             join usuario in Db.GetTable<UsuarioEntity>() on movimento.IdUsuario equals usuario.Id into usuarios
                             from usuario in usuarios.DefaultIfEmpty()
                             where movimento.DataReferencia >= inicio && movimento.DataReferencia < fim
                             orderby movimento.DataReferencia, movimento.Natureza, movimento.Id
                             select new { movimento, NomeDoUsuario = usuario.Nome }).ToList();

            var detalhes = new List<FichaDeEstoqueDTO.DetalheDTO> { saldoInicial };
            foreach (var linha in doPeriodo)
            {
                var movimento = linha.movimento;
                // Any nature other than ENTRADA goes in the outflow columns. ValorOriginalSaida
                // keeps a second copy of the outflow value next to ValorSaida.
                var isEntrada = movimento.Natureza == "ENTRADA";
                detalhes.Add(new FichaDeEstoqueDTO.DetalheDTO
                {
                    IdMovimento = movimento.Id,
                    Origem = movimento.Origem,
                    IdOrigem = movimento.IdOrigem,
                    DataReferencia = movimento.DataReferencia,
                    Historico = movimento.Historico,
                    NumeroDocumento = movimento.NumeroDocumento,
                    NomeDoUsuario = linha.NomeDoUsuario,
                    QuantidadeEntrada = isEntrada ? movimento.Quantidade : null,
                    QuantidadeSaida = isEntrada ? null : movimento.Quantidade,
                    ValorEntrada = isEntrada ? movimento.Valor : null,
                    ValorSaida = isEntrada ? null : movimento.Valor,
                    ValorOriginalSaida = isEntrada ? null : movimento.Valor,
                    Movimento = comMovimentos ? movimento : null
                });
            }
            // The closing line carries only its flag, the last day of the period and its label.
            // Its figures are left for CalculaSaldos.
            detalhes.Add(new FichaDeEstoqueDTO.DetalheDTO { IsSaldoFinal = true, DataReferencia = fim.AddDays(-1), Historico = "Saldo final" });

            var ficha = new FichaDeEstoqueDTO
            {
                Periodo = new FichaDeEstoqueDTO.PeriodoDTO { DataInicial = inicio, DataFinal = fim.AddDays(-1) },
                LocalDeArmazenagem = Db.GetTable<LocalDeArmazenagemEntity>().Where(l => l.Id == idLocalDeArmazenagem)
                                       .Select(l => new FichaDeEstoqueDTO.LocalDeArmazenagemDTO { Id = l.Id, Nome = l.Nome }).FirstOrDefault(),
                ItemDeEstoque = (from item in Db.GetTable<ItemDeEstoqueEntity>()
                                 join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                                 from unidade in unidades.DefaultIfEmpty()
                                 where item.Id == idItemDeEstoque
                                 select new FichaDeEstoqueDTO.ItemDeEstoqueDTO { Id = item.Id, Nome = item.Nome, AbreviaturaDaUnidade = unidade.Abreviatura }).FirstOrDefault(),
                Lote = idLote == null ? null : Db.GetTable<LoteDeEstoqueEntity>().Where(l => l.Id == idLote)
                                                 .Select(l => new FichaDeEstoqueDTO.LoteDTO { Id = l.Id, Numero = l.Numero, DataDeValidade = l.DataDeValidade }).FirstOrDefault(),
                Detalhes = detalhes
            };
            // CalculaSaldos runs only after all lines, including both balance lines, are in place.
            ficha.CalculaSaldos();
            return ficha;
        }
    }
}
