/*
 * Builds a feed-production workflow BO with its steps in step order, and queues saves and deletes
 * of workflows and steps on the shared Db context. monta turns a workflow row into a BO for both
 * lookups, by Id and by production day. SalvaWorkflow writes the workflow and each step in its
 * Etapas, inserting those with Id 0 and updating the rest, and links each step to its workflow
 * through IdWorkflow.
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
    /// The feed-production workflow of each production day, with its steps. Saving and deleting
    /// queue the writes for the caller's SubmitChanges; a new workflow's Id reaches its steps
    /// when it is inserted.
    /// </summary>
    public class WorkflowDeProducaoDeRacoesRepository : RepositoryBase, IWorkflowDeProducaoDeRacoesRepository
    {
        /// <summary>
        /// A null row gives null, so the lookups can pass FirstOrDefault straight in. The steps
        /// come from a second query ordered by NumeroDaEtapa; ToList runs it before the Select
        /// builds the EtapaBOs in memory.
        /// </summary>
        private WorkflowDeProducaoDeRacoesBO monta(WorkflowDeProducaoDeRacoesEntity entity)
        {
            if (entity == null) return null;
            var workflow = new WorkflowDeProducaoDeRacoesBO { Id = entity.Id, TimeStamp = entity.TimeStamp, DataDeProducao = entity.DataDeProducao };
            workflow.AdicionaEtapas(Db.GetTable<EtapaDeProducaoDeRacoesEntity>().Where(e => e.IdWorkflow == entity.Id).OrderBy(e => e.NumeroDaEtapa).ToList()
                .Select(e => new WorkflowDeProducaoDeRacoesBO.EtapaBO
                {
                    Id = e.Id,
                    TimeStamp = e.TimeStamp,
                    NumeroDaEtapa = e.NumeroDaEtapa,
                    DataEHoraRealizacao = e.DataEHoraRealizacao,
                    IdUsuario = e.IdUsuario
                }));
            return workflow;
        }

        /// <summary>
        /// Null when there is no such workflow.
        /// </summary>
        public WorkflowDeProducaoDeRacoesBO ConsultaWorkflow(int idWorkflow)
        {
            return monta(Db.GetTable<WorkflowDeProducaoDeRacoesEntity>().FirstOrDefault(w => w.Id == idWorkflow));
        }

        /// <summary>
        /// The workflow of the production day; null when the day has none.
        /// </summary>
        public WorkflowDeProducaoDeRacoesBO ConsultaWorkflow(DateTime dataDeProducao)
        {
            // The day runs from midnight up to, but not including, the next midnight, so a stored
            // value at any time of that day matches; one at the next midnight does not.
            var dia = dataDeProducao.Date;
            var seguinte = dia.AddDays(1);
            // When the day has more than one workflow, the one with the lowest Id is returned.
            return monta(Db.GetTable<WorkflowDeProducaoDeRacoesEntity>().Where(w => w.DataDeProducao >= dia && w.DataDeProducao < seguinte).OrderBy(w => w.Id).FirstOrDefault());
        }

        /// <summary>
        /// Queues deletion of the workflow's steps and of the workflow itself; an Id with no rows
        /// queues nothing and does not throw.
        /// </summary>
        public void ExcluiWorkflow(int idWorkflow)
        {
            var etapas = Db.GetTable<EtapaDeProducaoDeRacoesEntity>();
            etapas.DeleteAllOnSubmit(etapas.Where(e => e.IdWorkflow == idWorkflow).ToList());
            var workflows = Db.GetTable<WorkflowDeProducaoDeRacoesEntity>();
            workflows.DeleteAllOnSubmit(workflows.Where(w => w.Id == idWorkflow).ToList());
        }

        /// <summary>
        /// Steps not present in Etapas are neither deleted nor changed here; only the steps listed
        /// are inserted or updated.
        /// </summary>
        public void SalvaWorkflow(WorkflowDeProducaoDeRacoesBO workflow)
        {
            var workflows = Db.GetTable<WorkflowDeProducaoDeRacoesEntity>();
            WorkflowDeProducaoDeRacoesEntity entity;
            if (workflow.Id == 0)
            {
                entity = new WorkflowDeProducaoDeRacoesEntity();
                workflows.InsertOnSubmit(entity);
            }
            else
            {
                entity = workflows.FirstOrDefault(w => w.Id == workflow.Id);
                if (entity == null) throw new Exception("Workflow de produção não encontrado!");
                // TimeStamp is copied only for an existing workflow; a new entity keeps its own.
                Copia(workflow.TimeStamp, entity.TimeStamp);
            }
            entity.DataDeProducao = workflow.DataDeProducao;
            entity.PropertyChanged += workflow.EntityChanged;

            var etapas = Db.GetTable<EtapaDeProducaoDeRacoesEntity>();
            foreach (var etapa in workflow.Etapas)
            {
                EtapaDeProducaoDeRacoesEntity etapaEntity;
                if (etapa.Id == 0)
                {
                    etapaEntity = new EtapaDeProducaoDeRacoesEntity();
                    etapas.InsertOnSubmit(etapaEntity);
                }
                else
                {
                    etapaEntity = etapas.FirstOrDefault(e => e.Id == etapa.Id);
                    // A step Id with no row throws, after the workflow and any earlier steps have
                    // already been queued.
                    if (etapaEntity == null) throw new Exception("Etapa do workflow não encontrada!");
                    Copia(etapa.TimeStamp, etapaEntity.TimeStamp);
                }
                // For a new workflow entity.Id is still 0 at this point, so this value holds only
                // for an existing workflow; the handler below sets it again once the Id changes.
                etapaEntity.IdWorkflow = entity.Id;
                etapaEntity.NumeroDaEtapa = etapa.NumeroDaEtapa;
                etapaEntity.DataEHoraRealizacao = etapa.DataEHoraRealizacao;
                etapaEntity.IdUsuario = etapa.IdUsuario;
                etapaEntity.PropertyChanged += etapa.EntityChanged;
                // alvo pins this step's entity, so each handler updates its own step. When the
                // workflow entity reports an Id change, the step's IdWorkflow takes the new Id,
                // which is how a new workflow's Id reaches its steps.
                var alvo = etapaEntity;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") alvo.IdWorkflow = entity.Id; };
            }
        }
    }
}
