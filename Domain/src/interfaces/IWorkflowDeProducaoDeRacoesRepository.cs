/*
 * Declares access to WorkflowDeProducaoDeRacoesBO: lookup by workflow id or by production date,
 * delete by id, and save.
 */
using System;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IWorkflowDeProducaoDeRacoesRepository
    {
        WorkflowDeProducaoDeRacoesBO ConsultaWorkflow(int idWorkflow);
        WorkflowDeProducaoDeRacoesBO ConsultaWorkflow(DateTime dataDeProducao);
        void ExcluiWorkflow(int idWorkflow);
        void SalvaWorkflow(WorkflowDeProducaoDeRacoesBO workflow);
    }
}
