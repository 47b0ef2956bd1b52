/*
 * Serves the daily feed consumption rows of cost centres as DTOs that carry the display names of
 * the related records. All reads share one query that left-joins the year, cost centre, stock item
 * and storage location. Unlike the repositories that only queue changes, SalvaConsumo and
 * ExcluiConsumos call SubmitChanges themselves. SalvaConsumo then copies the stored Id and
 * TimeStamp back onto the DTO.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Daily feed consumption of the cost centres, with the names of year, cost centre, feed and
    /// storage location. Saving and deleting write at once.
    /// </summary>
    public class ConsumoDeRacaoRepository : RepositoryBase
    {
        private IQueryable<ConsumoDeRacaoDTO> Query
        {
            get
            {
                // The joins are left joins through DefaultIfEmpty. A consumption whose year,
                // centre, item or location is missing is still returned, and the matching name
                // comes back null.
                return from consumo in Db.GetTable<ConsumoDeRacaoEntity>()
                       join ano in Db.GetTable<AnoAgricolaEntity>() on consumo.IdAnoAgricola equals ano.Id into anos
                       from ano in anos.DefaultIfEmpty()
                       join centro in Db.GetTable<CentroDeCustoEntity>() on consumo.IdCentroDeCusto equals centro.Id into centros
                       from centro in centros.DefaultIfEmpty()
                       join item in Db.GetTable<ItemDeEstoqueEntity>() on consumo.IdItemDeEstoque equals item.Id into itens
                       from item in itens.DefaultIfEmpty()
                       join local in Db.GetTable<LocalDeArmazenagemEntity>() on consumo.IdLocalDeArmazenagem equals local.Id into locais
                       from local in locais.DefaultIfEmpty()
                       select new ConsumoDeRacaoDTO
                       {
                           Id = consumo.Id,
                           TimeStamp = consumo.TimeStamp,
                           IdAnoAgricola = consumo.IdAnoAgricola,
                           IdCentroDeCusto = consumo.IdCentroDeCusto,
                           DataDeReferencia = consumo.DataDeReferencia,
                           IdItemDeEstoque = consumo.IdItemDeEstoque,
                           IdLocalDeArmazenagem = consumo.IdLocalDeArmazenagem,
                           NumeroDeAnimais = consumo.NumeroDeAnimais,
                           ConsumoPorAnimal = consumo.ConsumoPorAnimal,
                           Quantidade = consumo.Quantidade,
                           DescricaoDoAnoAgricola = ano.AnoFormatado,
                           NomeDoCentroDeCusto = centro.Nome,
                           NomeDoItemDeEstoque = item.Nome,
                           NomeDoLocalDeArmazenagem = local.Nome
                       };
            }
        }

        public List<ConsumoDeRacaoDTO> ListaConsumos(IEnumerable<int> idsConsumos)
        {
            var ids = idsConsumos.ToList();
            // No order is applied, and ids that match nothing are left out without error.
            return Query.Where(c => ids.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// The cost centre's consumption on the day.
        /// </summary>
        public List<ConsumoDeRacaoDTO> ListaConsumos(int idCentroDeCusto, DateTime dataDeReferencia)
        {
            // Any time of day is dropped, so the window runs from midnight to the next midnight. A
            // date of 14:30 matches every row dated that day, whatever its hour.
            var dia = dataDeReferencia.Date;
            var seguinte = dia.AddDays(1);
            // The upper bound is exclusive, so rows at midnight of the next day are not included.
            // Results are sorted by item name.
            return Query.Where(c => c.IdCentroDeCusto == idCentroDeCusto && c.DataDeReferencia >= dia && c.DataDeReferencia < seguinte).OrderBy(c => c.NomeDoItemDeEstoque).ToList();
        }

        /// <summary>
        /// Null when there is no such consumption.
        /// </summary>
        public ConsumoDeRacaoDTO ConsultaConsumo(int idConsumo)
        {
            return Query.FirstOrDefault(c => c.Id == idConsumo);
        }

        public void SalvaConsumo(ConsumoDeRacaoDTO consumo)
        {
            var table = Db.GetTable<ConsumoDeRacaoEntity>();
            ConsumoDeRacaoEntity entity;
            // An Id of 0 marks a new row. Any other Id must exist or the method throws.
            if (consumo.Id == 0)
            {
                entity = new ConsumoDeRacaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == consumo.Id);
                if (entity == null) throw new Exception("Consumo de ração não encontrado!");
                Copia(consumo.TimeStamp, entity.TimeStamp);
            }

            entity.IdAnoAgricola = consumo.IdAnoAgricola;
            entity.IdCentroDeCusto = consumo.IdCentroDeCusto;
            entity.DataDeReferencia = consumo.DataDeReferencia;
            entity.IdItemDeEstoque = consumo.IdItemDeEstoque;
            entity.IdLocalDeArmazenagem = consumo.IdLocalDeArmazenagem;
            entity.NumeroDeAnimais = consumo.NumeroDeAnimais;
            entity.ConsumoPorAnimal = consumo.ConsumoPorAnimal;
            entity.Quantidade = consumo.Quantidade;
            // The write happens here, and it also writes any other changes pending on the same
            // context.
            Db.SubmitChanges();
            // The Id is read after the submit, so a new DTO carries the Id its row received on
            // insert, along with the current TimeStamp.
            consumo.Id = entity.Id;
            consumo.TimeStamp = entity.TimeStamp;
        }

        public void ExcluiConsumos(IEnumerable<int> idsConsumos)
        {
            var ids = idsConsumos.ToList();
            var table = Db.GetTable<ConsumoDeRacaoEntity>();
            // The rows are loaded first and then deleted. Ids with no row are ignored, and the
            // deletion is written at once.
            table.DeleteAllOnSubmit(table.Where(c => ids.Contains(c.Id)).ToList());
            Db.SubmitChanges();
        }
    }
}
