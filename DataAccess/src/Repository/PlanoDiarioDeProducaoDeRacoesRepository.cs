/*
 * Reads and stores daily feed production plans, each holding an ordered list of items to produce.
 * Both lookups share one header projection and then load the items sorted by sequence. Saving
 * reconciles the stored items with the BO by Id and, like deletion, only queues the writes for the
 * caller's SubmitChanges. Item rows and BO items are wired to each other's change events, so later
 * changes can pass between them.
 */
using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Daily feed production plans (one for each production date) and their items. Saving queues
    /// the writes for the caller's SubmitChanges: a new plan's Id reaches its items through
    /// PlanoChanged, and from them the rows still waiting to be inserted.
    /// </summary>
    public class PlanoDiarioDeProducaoDeRacoesRepository : RepositoryBase, IPlanoDiarioDeProducaoDeRacoesRepository
    {
        /// <summary>
        /// Header projection only, left as IQueryable so that the callers' filters and ordering are
        /// translated into the same SQL query.
        /// </summary>
        private IQueryable<PlanoDiarioDeProducaoDeRacoesBO> QueryPlanos
        {
            get
            {
                return from p in Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>()
                       select new PlanoDiarioDeProducaoDeRacoesBO
                       {
                           Id = p.Id,
                           TimeStamp = p.TimeStamp,
                           IdWorkflow = p.IdWorkflow,
                           DataDeProducao = p.DataDeProducao
                       };
            }
        }

        /// <summary>
        /// Null when there is no such plan.
        /// </summary>
        public PlanoDiarioDeProducaoDeRacoesBO ConsultaPlano(int idPlano)
        {
            return carregaItens(QueryPlanos.FirstOrDefault(p => p.Id == idPlano));
        }

        /// <summary>
        /// The plan of that production day; null when there is none.
        /// </summary>
        public PlanoDiarioDeProducaoDeRacoesBO ConsultaPlano(DateTime dataDeProducao)
        {
            // Matches the whole day: any stored time from midnight up to, but not including,
            // midnight of the next day. A plan stored at 14:30 matches; one at 00:00 of the next
            // day does not. If several plans share the day, the lowest Id wins.
            var dia = dataDeProducao.Date;
            var diaSeguinte = dia.AddDays(1);
            return carregaItens(QueryPlanos.Where(p => p.DataDeProducao >= dia && p.DataDeProducao < diaSeguinte).OrderBy(p => p.Id).FirstOrDefault());
        }

        /// <summary>
        /// Throws when the plan does not exist; otherwise queues its items' deletion and then the
        /// plan's.
        /// </summary>
        public void ExcluiPlano(int idPlano)
        {
            var table = Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>();
            var entity = table.FirstOrDefault(p => p.Id == idPlano);
            if (entity == null) throw new Exception("Plano não encontrado!");
            var itens = Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdPlano == idPlano).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Writes the plan and makes its stored items exactly the BO's items: new items are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaPlano(PlanoDiarioDeProducaoDeRacoesBO planoBO)
        {
            var table = Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>();
            PlanoDiarioDeProducaoDeRacoesEntity entity;

            // Id 0 means a new plan. For any other Id the plan must already exist.
            if (planoBO.Id == 0)
            {
                entity = new PlanoDiarioDeProducaoDeRacoesEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == planoBO.Id);
                if (entity == null) throw new Exception("Plano não encontrado!");
            }
            entity.IdWorkflow = planoBO.IdWorkflow;
            entity.DataDeProducao = planoBO.DataDeProducao;
            Copia(planoBO.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += planoBO.EntityChanged;

            var itens = Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>();
            // A new plan cannot have stored items, so the query is skipped. The dictionary is
            // keyed by item Id and is emptied by the loop, leaving only the rows to delete.
            var gravados = planoBO.Id == 0 ? new Dictionary<int, ItemDePlanoDiarioDeProducaoDeRacoesEntity>() : itens.Where(i => i.IdPlano == planoBO.Id).ToDictionary(i => i.Id);

            foreach (var item in planoBO.Itens)
            {
                // For a new plan this is still 0 at this point.
                item.IdPlano = planoBO.Id;
                ItemDePlanoDiarioDeProducaoDeRacoesEntity linha;
                if (item.Id == 0)
                {
                    linha = new ItemDePlanoDiarioDeProducaoDeRacoesEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                {
                    // Unlike Id 0, a nonzero Id that is not among this plan's stored items aborts
                    // the save rather than being inserted.
                    if (!gravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} do plano não encontrado!", item.Id));
                    // Removed so that this row is not deleted at the end.
                    gravados.Remove(item.Id);
                }
                linha.IdPlano = item.IdPlano;
                linha.Sequencia = item.Sequencia;
                linha.IdItemDePedido = item.IdItemDePedido;
                linha.IdItemDeEstoque = item.IdItemDeEstoque;
                linha.QuantidadeAProduzir = item.QuantidadeAProduzir;
                Copia(item.TimeStamp, linha.TimeStamp);

                // Two-way wiring: a later change on the BO item reaches the row through BOChanged,
                // and a change on the row reaches the BO item through EntityChanged.
                item.PropertyChanged += linha.BOChanged;
                linha.PropertyChanged += item.EntityChanged;
            }

            // Whatever is left was stored but is no longer in the BO. Example: stored items 3, 4
            // and 5, BO items 3, 0 and 5: 3 and 5 are updated, one is inserted and 4 is deleted.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);
        }

        /// <summary>
        /// Shared by both lookups. It passes null through, so a plan that was not found needs no
        /// extra check. Items come sorted by Sequencia, with Id breaking ties.
        /// </summary>
        private PlanoDiarioDeProducaoDeRacoesBO carregaItens(PlanoDiarioDeProducaoDeRacoesBO plano)
        {
            if (plano == null) return null;

            plano.AdicionaItens((from i in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>()
                                 where i.IdPlano == plano.Id
                                 orderby i.Sequencia, i.Id
                                 select new PlanoDiarioDeProducaoDeRacoesBO.ItemBO
                                 {
                                     Id = i.Id,
                                     TimeStamp = i.TimeStamp,
                                     IdPlano = i.IdPlano,
                                     Sequencia = i.Sequencia,
                                     IdItemDePedido = i.IdItemDePedido,
                                     IdItemDeEstoque = i.IdItemDeEstoque,
                                     QuantidadeAProduzir = i.QuantidadeAProduzir
                                 }).ToList());
            return plano;
        }
    }
}
