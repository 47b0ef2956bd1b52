/*
 * Sums the quantity of stock entries whose origin is Romaneio for one crop, agricultural year and
 * company, grouped by the calendar year of each movement's date and time. The company is taken
 * from the storage place of each movement. Years come out in ascending order, and a year with no
 * such entries does not appear.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class SumarioDeProducaoPorAnoDeBalancoReader : BasicReader, ISumarioDeProducaoPorAnoDeBalancoReader
    {
        /// <summary>
        /// The crop's harvest of the agricultural year (stock entries from loads) in the company's
        /// storage places, summed by the calendar year of the entry.
        /// </summary>
        public List<SumarioDeProducaoPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura)
        {
            // Grouping uses the calendar year, so one agricultural year can split across two
            // lines, e.g. a load on 31 December and one on 2 January.
            return (from movimento in Db.GetTable<MovimentoDeEstoque>()
                    join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                    join local in Db.GetTable<LocalDeArmazenagemEntity>() on movimento.IdLocal equals local.Id
                    where item.IdCultura == idCultura && local.IdEmpresa == idEmpresa && movimento.IdAnoAgricola == idAnoAgricola
                          && movimento.Natureza == "ENTRADA" && movimento.Origem == "Romaneio"
                    group movimento by movimento.DataEHora.Year into movimentos
                    orderby movimentos.Key
                    select new SumarioDeProducaoPorAnoDeBalancoDTO
                    {
                        AnoDeBalanco = movimentos.Key,
                        Quantidade = movimentos.Sum(m => m.Quantidade)
                    }).ToList();
        }
    }
}
