/*
 * Reads the active rain gauges and, in one further query, their readings in the date range, then
 * builds the farm groups and per-gauge columns in memory; the DTO's own methods then drop empty
 * groups and compute the farm averages, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The rain of the active rain gauges, by farm, in columns ending on the final date: with
    /// frequency "Mensal" the twelve months up to the final date's month, otherwise the thirty
    /// days up to the final date. Each gauge has the sum of its columns, each farm the average of
    /// its gauges; farms without gauges are left out.
    /// </summary>
    public class RelatorioDeChuvasReader : BasicReader
    {
        public RelatorioDeChuvasDTO MontaRelatorio(DateTime dataFinal, string frequencia)
        {
            // Only the exact text "Mensal" selects monthly columns; any other value, null
            // included, gives daily ones.
            var mensal = frequencia == "Mensal";
            var numeroDeColunas = mensal ? 12 : 30;
            var fim = dataFinal.Date.AddDays(1);
            // Daily: fim is the day after the final date and inicio thirty days earlier, so the
            // final date lands in column 29 and inicio in column 0. Monthly: inicio is the first
            // of the month eleven months before the final date's month, which lands in column 11;
            // readings after the final date in that month fall outside the range.
            var inicio = mensal ? new DateTime(dataFinal.Year, dataFinal.Month, 1).AddMonths(1 - numeroDeColunas) : fim.AddDays(-numeroDeColunas);
            Func<DateTime, int> coluna = mensal
                ? (data => (data.Year - inicio.Year) * 12 + data.Month - inicio.Month)
                : (data => (int)(data.Date - inicio).TotalDays);

            // The farm is a left join, so a gauge without a farm row is kept with a null farm
            // name. GroupBy below keeps first-appearance order, so this sort fixes the order of
            // farms and of gauges within them.
            var pluviometros = (from pluviometro in Db.GetTable<PluviometroEntity>()
                                where pluviometro.Ativo
                                join fazenda in Db.GetTable<Fazenda>() on pluviometro.IdFazenda equals fazenda.Id into fazendas
                                from fazenda in fazendas.DefaultIfEmpty()
                                orderby fazenda.Nome, pluviometro.Nome
                                select new { pluviometro.Id, pluviometro.Nome, pluviometro.IdFazenda, NomeDaFazenda = fazenda.Nome }).ToList();
            var ids = pluviometros.Select(p => p.Id).ToList();
            // Null readings are skipped here, so a null cell means no reading, not zero.
            var chuvas = Db.GetTable<ChuvaEntity>()
                .Where(c => ids.Contains(c.IdPluviometro) && c.Data >= inicio && c.Data < fim && c.Valor != null)
                .Select(c => new { c.IdPluviometro, c.Data, c.Valor }).ToList().ToLookup(c => c.IdPluviometro);

            var relatorio = new RelatorioDeChuvasDTO { Grupos = new List<RelatorioDeChuvasDTO.Grupo>() };
            foreach (var fazenda in pluviometros.GroupBy(p => new { p.IdFazenda, p.NomeDaFazenda }))
            {
                var grupo = new RelatorioDeChuvasDTO.Grupo
                {
                    IdFazenda = fazenda.Key.IdFazenda,
                    NomeDaFazenda = fazenda.Key.NomeDaFazenda,
                    Valor = new int?[numeroDeColunas],
                    Itens = new List<RelatorioDeChuvasDTO.Item>()
                };
                foreach (var pluviometro in fazenda)
                {
                    var valores = new int?[numeroDeColunas];
                    foreach (var chuva in chuvas[pluviometro.Id])
                    {
                        var indice = coluna(chuva.Data);
                        // Readings of the same day or month add up in one cell; ValorAcumulado
                        // then sums the non-null cells, or stays null when all are null.
                        valores[indice] = (valores[indice] ?? 0) + chuva.Valor;
                    }
                    grupo.Itens.Add(new RelatorioDeChuvasDTO.Item
                    {
                        IdPluviometro = pluviometro.Id,
                        NomeDoPluviometro = pluviometro.Nome,
                        Valor = valores,
                        ValorAcumulado = valores.Any(v => v.HasValue) ? valores.Sum() : null
                    });
                }
                relatorio.Grupos.Add(grupo);
            }
            relatorio.RemoveGruposVazios();
            relatorio.CalculaMediasDosGrupos();
            return relatorio;
        }
    }
}
