/*
 * Sums the quantities of outgoing invoice items in one database query, grouped by stock item,
 * business unit and exit year. The storage place is left-joined, so an item line without a place
 * still counts, under business unit 0. Rows come ordered by exit year only; order within a year is
 * not set.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class SumarioDeVendasPorAnoDeBalancoReader : BasicReader, ISumarioDeVendasPorAnoDeBalancoReader
    {
        /// <summary>
        /// The company's sales of the crop's items in the agricultural year, by item, business unit
        /// of the storage place and calendar year of the exit; DataFinal is the last exit of the group.
        /// </summary>
        public List<SumarioDeVendasPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura)
        {
            // The filter on company, agricultural year and crop applies before grouping, so only
            // matching invoice lines are summed.
            return (from itemDaNota in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>()
                    join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on itemDaNota.IdNota equals nota.Id
                    join item in Db.GetTable<ItemDeEstoqueEntity>() on itemDaNota.IdItem equals item.Id
                    join local in Db.GetTable<LocalDeArmazenagemEntity>() on itemDaNota.IdLocalDeArmazenagem equals local.Id into locais
                    from local in locais.DefaultIfEmpty()
                    where nota.IdEmpresa == idEmpresa && nota.IdAnoAgricola == idAnoAgricola && item.IdCultura == idCultura
                    group new { itemDaNota.Quantidade, nota.DataDeSaida } by new { item.Id, IdUnidadeDeNegocio = local.IdUnidadeDeNegocio ?? 0, nota.DataDeSaida.Year } into itens
                    orderby itens.Key.Year
                    select new SumarioDeVendasPorAnoDeBalancoDTO
                    {
                        // IdEmpresa is copied from the parameter, the same on every row.
                        IdEmpresa = idEmpresa,
                        IdItemDeEstoque = itens.Key.Id,
                        IdUnidadeDeNegocio = itens.Key.IdUnidadeDeNegocio,
                        AnoDeBalanco = itens.Key.Year,
                        DataFinal = itens.Max(i => i.DataDeSaida),
                        Quantidade = itens.Sum(i => i.Quantidade)
                    }).ToList();
        }
    }
}
