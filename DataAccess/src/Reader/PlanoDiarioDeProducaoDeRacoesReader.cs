/*
 * Serves three views of the daily feed production plans. ListaArvore groups the distinct
 * production dates into year and week nodes, ListaSumarios aggregates plan items per production
 * date, and both ConsultaPlano overloads find one plan and hand it to monta. monta loads the
 * plan's items with their feed, category, order and farm. It then walks them in Sequencia order,
 * carrying the previous item's category, to flag transitions that an active sensitivity grade
 * marks as needing line cleaning. Produced quantities are the sum of QuantidadeProduzida over the
 * batches of each plan item.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the daily feed production plans: the tree of their dates, their summaries per day and
    /// a plan with its items in sequence, each with its farm, feed and category, what its batches
    /// produced and whether its place in the sequence respects the active sensitivity grade.
    /// </summary>
    public class PlanoDiarioDeProducaoDeRacoesReader : BasicReader
    {
        /// <summary>
        /// The weeks (Sunday to Saturday) of each year that have a plan.
        /// </summary>
        public ArvoreDeProducoesDeRacoesDTO ListaArvore()
        {
            var datas = Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>().Select(p => p.DataDeProducao).Distinct().ToList();
            // The invariant culture's Gregorian calendar keeps week numbers independent of the
            // server's culture.
            var calendario = CultureInfo.InvariantCulture.Calendar;

            // With week rule FirstDay and Sunday, week 1 runs from the first of January to the
            // first Saturday, and each Sunday starts the next week.
            var anos = datas.Select(d => d.Date)
                .GroupBy(d => d.Year)
                .OrderBy(g => g.Key)
                .Select(g => new ArvoreDeProducoesDeRacoesDTO.NodeAno
                {
                    Ano = g.Key,
                    Semanas = g.GroupBy(d => calendario.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday))
                        .OrderBy(s => s.Key)
                        .Select(s =>
                        {
                            // The week's start is its earliest date moved back by its DayOfWeek
                            // (Sunday is 0), so a Wednesday goes back 3 days to the Sunday, and
                            // DataFinal is the Saturday after. For week 1 that Sunday may fall in
                            // the previous year, so the last week of one year and week 1 of the
                            // next can show the same span.
                            var inicio = s.Min().AddDays(-(int)s.Min().DayOfWeek);
                            return new ArvoreDeProducoesDeRacoesDTO.NodeSemana { Numero = s.Key, DataInicial = inicio, DataFinal = inicio.AddDays(6) };
                        }).ToList()
                }).ToList();

            return new ArvoreDeProducoesDeRacoesDTO { Anos = anos };
        }

        /// <summary>
        /// One summary per plan of the period (from its first day when the period asks for it):
        /// how many feeds and orders it holds, what it plans and what its batches produced.
        /// </summary>
        public List<SumarioDePlanoDiarioDeProducaoDeRacoesDTO> ListaSumarios(BasicPeriodoDTO periodo)
        {
            // When ConsiderarDataInicial is false only the upper bound applies, giving every plan
            // up to the end of DataFinal's day.
            var considerarInicio = periodo.ConsiderarDataInicial;
            var inicio = periodo.DataInicial.Date;
            var limite = periodo.DataFinal.Date.AddDays(1);

            // The inner join leaves out plans without items, so they get no summary. The left join
            // keeps items with no order, whose IdPedido is then null.
            var itens = (from plano in Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>()
                         join item in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on plano.Id equals item.IdPlano
                         join itemDePedido in Db.GetTable<ItemDePedidoDeRacao>() on item.IdItemDePedido equals itemDePedido.Id into itensDePedidos
                         from itemDePedido in itensDePedidos.DefaultIfEmpty()
                         where (!considerarInicio || plano.DataDeProducao >= inicio) && plano.DataDeProducao < limite
                         select new
                         {
                             // QuantidadeProduzida sums the item's batches; the decimal? cast lets
                             // an item with no batches come out as 0.
                             plano.DataDeProducao,
                             item.IdItemDeEstoque,
                             IdPedido = (int?)itemDePedido.IdPedidoDeRacao,
                             item.QuantidadeAProduzir,
                             QuantidadeProduzida = Db.GetTable<BateladaDeRacaoEntity>().Where(b => b.IdItemDePlanoDeProducao == item.Id).Sum(b => (decimal?)b.QuantidadeProduzida) ?? 0
                         }).ToList();

            // Summaries are grouped by the stored DataDeProducao value as it is, and ordered by
            // it. Products count distinct feeds and orders count distinct non-null order ids, so
            // items without an order add to neither count but do add to the quantities.
            return itens.GroupBy(i => i.DataDeProducao)
                .OrderBy(g => g.Key)
                .Select(g => new SumarioDePlanoDiarioDeProducaoDeRacoesDTO
                {
                    DataDeProducao = g.Key,
                    ContagemDeProdutos = g.Select(i => i.IdItemDeEstoque).Distinct().Count(),
                    ContagemDePedidos = g.Where(i => i.IdPedido.HasValue).Select(i => i.IdPedido).Distinct().Count(),
                    QuantidadeAProduzir = g.Sum(i => i.QuantidadeAProduzir),
                    QuantidadeProduzida = g.Sum(i => i.QuantidadeProduzida)
                }).ToList();
        }

        /// <summary>
        /// The plan of the given production day, or null.
        /// </summary>
        public PlanoDiarioDeProducaoDeRacoesDTO ConsultaPlano(DateTime dataDeProducao)
        {
            var inicio = dataDeProducao.Date;
            var fim = inicio.AddDays(1);
            // Takes the first plan within the day; no order is imposed if the day has more than
            // one.
            return monta(Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>().FirstOrDefault(p => p.DataDeProducao >= inicio && p.DataDeProducao < fim));
        }

        /// <summary>
        /// The plan with the given Id, or null.
        /// </summary>
        public PlanoDiarioDeProducaoDeRacoesDTO ConsultaPlano(int idPlano)
        {
            return monta(Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>().FirstOrDefault(p => p.Id == idPlano));
        }

        /// <summary>
        /// A null plan gives null, so both ConsultaPlano overloads return null when nothing
        /// matches.
        /// </summary>
        private PlanoDiarioDeProducaoDeRacoesDTO monta(PlanoDiarioDeProducaoDeRacoesEntity plano)
        {
            if (plano == null)
                return null;

            // Only the feed join is inner, so an item whose stock item is missing is dropped.
            // Category, order item, order and farm are left joins: missing rows show up as null
            // ids through the int? casts and lead to a null Granja or Categoria below.
            var itens = (from item in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>()
                         join racao in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals racao.Id
                         join categoria in Db.GetTable<CategoriaDeRacaoEntity>() on racao.IdCategoriaDeRacao equals categoria.Id into categorias
                         from categoria in categorias.DefaultIfEmpty()
                         join itemDePedido in Db.GetTable<ItemDePedidoDeRacao>() on item.IdItemDePedido equals itemDePedido.Id into itensDePedidos
                         from itemDePedido in itensDePedidos.DefaultIfEmpty()
                         join pedido in Db.GetTable<PedidoDeRacao>() on itemDePedido.IdPedidoDeRacao equals pedido.Id into pedidos
                         from pedido in pedidos.DefaultIfEmpty()
                         join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id into granjas
                         from granja in granjas.DefaultIfEmpty()
                         where item.IdPlano == plano.Id
                         orderby item.Sequencia
                         select new
                         {
                             item.Id,
                             item.IdPlano,
                             item.Sequencia,
                             item.IdItemDePedido,
                             IdPedido = (int?)pedido.Id,
                             IdGranja = (int?)granja.Id,
                             NomeDaGranja = granja.Nome,
                             IdRacao = racao.Id,
                             NomeDaRacao = racao.Nome,
                             IdCategoria = (int?)categoria.Id,
                             NomeDaCategoria = categoria.Nome,
                             item.QuantidadeAProduzir,
                             QuantidadeProduzida = Db.GetTable<BateladaDeRacaoEntity>().Where(b => b.IdItemDePlanoDeProducao == item.Id).Sum(b => (decimal?)b.QuantidadeProduzida) ?? 0
                         }).ToList();

            // Pairs of categories (previous, next) that the active grade says need the line cleaned.
            var exigemLimpeza = (from sensibilidade in Db.GetTable<SensibilidadeRacaoEntity>()
                                 join grade in Db.GetTable<GradeDeSensibilidadeEntity>() on sensibilidade.IdGrade equals grade.Id
                                 where grade.IsAtiva && sensibilidade.IsExigeLimpezaDeLinha
                                 select new { sensibilidade.IdCategoriaAnterior, sensibilidade.IdCategoriaSeguinte }).ToList();

            var itensDTO = new List<PlanoDiarioDeProducaoDeRacoesDTO.ItemDTO>();
            // categoriaAnterior carries the category of the previous item in Sequencia order. It
            // starts null, so the first item is always valid.
            int? categoriaAnterior = null;
            foreach (var item in itens)
            {
                // An item is valid unless both it and the previous item have a category and some
                // active grade flags that (previous, current) pair. For example, previous 3 and
                // current 5 with pair (3, 5) flagged gives false, while a flagged (5, 3) alone
                // would not.
                var anterior = categoriaAnterior;
                itensDTO.Add(new PlanoDiarioDeProducaoDeRacoesDTO.ItemDTO
                {
                    Id = item.Id,
                    IdPlano = item.IdPlano,
                    Sequencia = item.Sequencia,
                    IdPedido = item.IdPedido,
                    IdItemDePedido = item.IdItemDePedido,
                    Granja = item.IdGranja.HasValue ? new PlanoDiarioDeProducaoDeRacoesDTO.GranjaDTO { Id = item.IdGranja.Value, Nome = item.NomeDaGranja } : null,
                    ItemDeEstoque = new PlanoDiarioDeProducaoDeRacoesDTO.ItemDeEstoqueDTO
                    {
                        Id = item.IdRacao,
                        Nome = item.NomeDaRacao,
                        Categoria = item.IdCategoria.HasValue ? new PlanoDiarioDeProducaoDeRacoesDTO.CategoriaDeRacao { Id = item.IdCategoria.Value, Nome = item.NomeDaCategoria } : null
                    },
                    QuantidadeAProduzir = item.QuantidadeAProduzir,
                    QuantidadeProduzida = item.QuantidadeProduzida,
                    IsSequenciaValidaQuantoASensibilidade = !anterior.HasValue || !item.IdCategoria.HasValue
                        || !exigemLimpeza.Any(e => e.IdCategoriaAnterior == anterior.Value && e.IdCategoriaSeguinte == item.IdCategoria.Value)
                });
                // Advanced even when the category is null, so the item after an uncategorized one
                // is always valid.
                categoriaAnterior = item.IdCategoria;
            }

            return new PlanoDiarioDeProducaoDeRacoesDTO
            {
                Id = plano.Id,
                TimeStamp = plano.TimeStamp,
                IdWorkflow = plano.IdWorkflow,
                DataDeProducao = plano.DataDeProducao,
                Itens = itensDTO
            };
        }
    }
}
