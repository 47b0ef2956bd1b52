/*
 * Declares access to PlanoDiarioDeProducaoDeRacoesBO: lookup by plan id or by production date,
 * delete by id, and save.
 */
using System;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IPlanoDiarioDeProducaoDeRacoesRepository
    {
        PlanoDiarioDeProducaoDeRacoesBO ConsultaPlano(int idPlano);
        /// <summary>
        /// The ConsultaPlano overloads differ only in parameter type, so passing an int or a
        /// DateTime picks the key.
        /// </summary>
        PlanoDiarioDeProducaoDeRacoesBO ConsultaPlano(DateTime dataDeProducao);
        void ExcluiPlano(int idPlano);
        void SalvaPlano(PlanoDiarioDeProducaoDeRacoesBO planoBO);
    }
}
