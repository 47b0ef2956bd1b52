/*
 * Reads feed production workflows. ListaArvore builds a year-and-week tree in memory from the
 * distinct production dates. The two ConsultaWorkflow overloads find one workflow, by id or by
 * calendar day, and pass it to monta. monta adds the workflow's steps, who did each one, and
 * whether its daily plan holds any medicated feed.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the daily feed production workflows: their steps, who carried each out and when, and
    /// the tree of production dates by year and week.
    /// </summary>
    public class WorkflowDeProducaoDeRacoesReader : BasicReader
    {
        /// <summary>
        /// The weeks (Sunday to Saturday) of each year that have a workflow.
        /// </summary>
        public ArvoreDeProducoesDeRacoesDTO ListaArvore()
        {
            // Distinct runs on full date-times, and the time is dropped only after loading, so
            // several workflows on one day fall into the same week.
            var datas = Db.GetTable<WorkflowDeProducaoDeRacoesEntity>().Select(w => w.DataDeProducao).Distinct().ToList();
            // The invariant calendar keeps the week numbering independent of the server's culture.
            var calendario = CultureInfo.InvariantCulture.Calendar;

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
                            // The week starts on the Sunday on or before its earliest date. A
                            // Wednesday has DayOfWeek 3, so three days are subtracted, and the
                            // week ends six days after that Sunday. For week 1 this Sunday can
                            // fall in the previous year, because the FirstDay rule starts week 1
                            // on 1 January.
                            var inicio = s.Min().AddDays(-(int)s.Min().DayOfWeek);
                            return new ArvoreDeProducoesDeRacoesDTO.NodeSemana { Numero = s.Key, DataInicial = inicio, DataFinal = inicio.AddDays(6) };
                        }).ToList()
                }).ToList();

            return new ArvoreDeProducoesDeRacoesDTO { Anos = anos };
        }

        public WorkflowDeProducaoDeRacoesDTO ConsultaWorkflow(int idWorkflow)
        {
            return monta(Db.GetTable<WorkflowDeProducaoDeRacoesEntity>().FirstOrDefault(w => w.Id == idWorkflow));
        }

        public WorkflowDeProducaoDeRacoesDTO ConsultaWorkflow(DateTime dataDeProducao)
        {
            var inicio = dataDeProducao.Date;
            var fim = inicio.AddDays(1);
            // The day is a half-open range, so a workflow at any time of that day matches. If
            // several match, the first one found is used.
            return monta(Db.GetTable<WorkflowDeProducaoDeRacoesEntity>().FirstOrDefault(w => w.DataDeProducao >= inicio && w.DataDeProducao < fim));
        }

        private WorkflowDeProducaoDeRacoesDTO monta(WorkflowDeProducaoDeRacoesEntity workflow)
        {
            // Both lookups pass null through when no workflow is found.
            if (workflow == null)
                return null;

            // The left join keeps steps that have no user; steps are ordered by their number.
            var etapas = (from etapa in Db.GetTable<EtapaDeProducaoDeRacoesEntity>()
                          join usuario in Db.GetTable<UsuarioEntity>() on etapa.IdUsuario equals usuario.Id into usuarios
                          from usuario in usuarios.DefaultIfEmpty()
                          where etapa.IdWorkflow == workflow.Id
                          orderby etapa.NumeroDaEtapa
                          select new { etapa.Id, etapa.IdWorkflow, etapa.NumeroDaEtapa, etapa.DataEHoraRealizacao, etapa.IdUsuario, NomeDoUsuario = usuario.Nome })
                         .ToList();

            // This is true when any plan item of the workflow is a stock item whose feed category
            // is marked medicated. Inner joins drop plan items that lack a stock item row or a
            // category row.
            var isContemRacoesMedicadas = (from plano in Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>()
                                           join item in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on plano.Id equals item.IdPlano
                                           join racao in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals racao.Id
                                           join categoria in Db.GetTable<CategoriaDeRacaoEntity>() on racao.IdCategoriaDeRacao equals categoria.Id
                                           where plano.IdWorkflow == workflow.Id && categoria.IsMedicada
                                           select item.Id).Any();

            // A step with no completion time gets no log. A completed step with no user gets user
            // id 0.
            return new WorkflowDeProducaoDeRacoesDTO
            {
                Id = workflow.Id,
                TimeStamp = workflow.TimeStamp,
                DataDeProducao = workflow.DataDeProducao,
                IsContemRacoesMedicadas = isContemRacoesMedicadas,
                Etapas = etapas.Select(e => new WorkflowDeProducaoDeRacoesDTO.EtapaDTO
                {
                    Id = e.Id,
                    IdWorkflow = e.IdWorkflow,
                    NumeroDaEtapa = e.NumeroDaEtapa,
                    Log = e.DataEHoraRealizacao.HasValue
                        ? new WorkflowDeProducaoDeRacoesDTO.LogDTO { IdUsuario = e.IdUsuario ?? 0, NomeDoUsuario = e.NomeDoUsuario, DataEHoraRealizacao = e.DataEHoraRealizacao.Value }
                        : null
                }).ToList()
            };
        }
    }
}
