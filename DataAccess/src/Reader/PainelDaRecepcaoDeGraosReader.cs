/*
 * Builds the grain reception board for a date range, stock items and storage places. It reads the
 * entry tickets in range and flattens each into a Carga with its entry moment and text keys. It
 * then groups the same loads six ways (day, producer, farm, field, vehicle and producer state
 * registration), each table giving count, total clean-and-dry weight and mean minutes between
 * loads. The loads are sorted by entry moment before grouping, and the DTO's Calcula runs only
 * after all six tables are set.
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
    /// Grain reception board of a period, items and storage places: the reception tickets counted
    /// and weighed (clean and dry weight) by day, producer, farm, field, vehicle and producer's
    /// state registration (CADPRO), each with the mean interval between consecutive loads and a
    /// total row.
    /// </summary>
    public class PainelDaRecepcaoDeGraosReader : BasicReader
    {
        /// <summary>
        /// One materialized ticket. Its string keys are never null, so a load without producer,
        /// farm, field or vehicle groups under the empty string.
        /// </summary>
        private class Carga
        {
            /// <summary>
            /// Day of the entry date plus the time of day of the entry hour, used to order loads
            /// and to measure intervals.
            /// </summary>
            public DateTime Entrada { get; set; }
            public string Data { get; set; }
            public string Produtor { get; set; }
            public string Fazenda { get; set; }
            public string Talhao { get; set; }
            public string Veiculo { get; set; }
            public string Cadpro { get; set; }
            public int Peso { get; set; }
        }

        public PainelDaRecepcaoDeGraosDTO ConsultaPainel(DateTime dataInicial, DateTime dataFinal, IEnumerable<int> idsItensDeEstoque, IEnumerable<int> idsLocaisDeArmazenagem)
        {
            // Null filters become empty lists. Both filters are applied with Contains, so an empty
            // list of items or of places yields no loads and empty tables.
            var itens = (idsItensDeEstoque ?? Enumerable.Empty<int>()).ToList();
            var locais = (idsLocaisDeArmazenagem ?? Enumerable.Empty<int>()).ToList();
            var inicio = dataInicial.Date;
            // The end is exclusive at the midnight after the final date, so the whole final day is
            // included.
            var fim = dataFinal.Date.AddDays(1);

            // Producer, farm, field, talhao and weighing are all left-joined, so a ticket is kept
            // even without them; their names arrive null and become empty strings below.
            var cargas = (from romaneio in Db.GetTable<RomaneioDeEntradaEntity>()
                          join produtor in Db.GetTable<ClienteFornecedorEntity>() on romaneio.IdProdutor equals produtor.Id into produtores
                          from produtor in produtores.DefaultIfEmpty()
                          join fazenda in Db.GetTable<Fazenda>() on romaneio.IdFazenda equals fazenda.Id into fazendas
                          from fazenda in fazendas.DefaultIfEmpty()
                          join lavoura in Db.GetTable<Lavoura>() on romaneio.IdLavoura equals lavoura.Id into lavouras
                          from lavoura in lavouras.DefaultIfEmpty()
                          join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                          from talhao in talhoes.DefaultIfEmpty()
                          join pesagem in Db.GetTable<PesagemEntity>() on romaneio.IdPesagem equals pesagem.Id into pesagens
                          from pesagem in pesagens.DefaultIfEmpty()
                          where romaneio.DataDaEntrada >= inicio && romaneio.DataDaEntrada < fim
                                && itens.Contains(romaneio.IdItemDeEstoque) && locais.Contains(romaneio.IdLocalDeArmazenagem)
                          select new
                          {
                              romaneio.DataDaEntrada,
                              romaneio.HoraDaEntrada,
                              Produtor = produtor.Nome,
                              Fazenda = fazenda.Nome,
                              Talhao = talhao.Codigo,
                              Veiculo = pesagem.PrimeiraPlaca,
                              Cadpro = produtor.InscricaoEstadual,
                              romaneio.PesoLimpoESeco
                          }).ToList()
                .Select(c => new Carga
                {
                    Entrada = c.DataDaEntrada.Date + c.HoraDaEntrada.TimeOfDay,
                    Data = c.DataDaEntrada.ToString("dd/MM/yyyy"),
                    Produtor = c.Produtor ?? "",
                    Fazenda = c.Fazenda ?? "",
                    Talhao = c.Talhao ?? "",
                    Veiculo = c.Veiculo ?? "",
                    Cadpro = c.Cadpro ?? "",
                    Peso = c.PesoLimpoESeco
                })
                .OrderBy(c => c.Entrada)
                .ToList();

            var painel = new PainelDaRecepcaoDeGraosDTO
            {
                QuadroPorData = Quadro(cargas, c => c.Data),
                QuadroPorProdutor = Quadro(cargas, c => c.Produtor),
                QuadroPorFazenda = Quadro(cargas, c => c.Fazenda),
                QuadroPorTalhao = Quadro(cargas, c => c.Talhao),
                QuadroPorVeiculo = Quadro(cargas, c => c.Veiculo),
                QuadroPorCadpro = Quadro(cargas, c => c.Cadpro)
            };
            painel.Calcula();
            return painel;
        }

        /// <summary> One row per value of the key; the interval is the mean, in minutes, between consecutive loads of the row. </summary>
        private static PainelDaRecepcaoDeGraosDTO.Quadro Quadro(List<Carga> cargas, Func<Carga, string> chave)
        {
            return new PainelDaRecepcaoDeGraosDTO.Quadro
            {
                Itens = cargas.GroupBy(chave).OrderBy(g => g.Key).Select(g =>
                {
                    // Rows are ordered by key text, so the date table sorts by day of month first.
                    // Each row's interval is the span from first to last entry divided by the
                    // number of gaps, truncated to an int: entries at 08:00, 08:30 and 09:30 give
                    // 90 / 2 = 45 minutes, and a single load gives 0.
                    var entradas = g.Select(c => c.Entrada).OrderBy(d => d).ToList();
                    return new PainelDaRecepcaoDeGraosDTO.Item
                    {
                        Descricao = g.Key,
                        NumeroDeCargas = g.Count(),
                        Peso = g.Sum(c => c.Peso),
                        IntervaloEntreCargas = entradas.Count < 2 ? 0 : (int)((entradas.Last() - entradas.First()).TotalMinutes / (entradas.Count - 1))
                    };
                }).ToList()
            };
        }
    }
}
