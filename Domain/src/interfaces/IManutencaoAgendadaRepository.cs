/*
 * Declares a contract for Domain.Frota ManutencaoAgendadaBO with single and bulk save, bulk delete
 * by ids, a lookup by id, and ConsultaUltimoId, which returns an int.
 */
using System.Collections.Generic;
using Domain.Frota;

namespace Domain.interfaces
{
    public interface IManutencaoAgendadaRepository
    {
        ManutencaoAgendadaBO ConsultaManutencao(int idManutencaoAgendada);
        int ConsultaUltimoId();
        void ExcluiManutencoes(IEnumerable<int> idsManutencoes);
        /// <summary>
        /// ListaManutencoesFuturas is overloaded: this form filters by idRegraDeManutencao, and the
        /// next one takes no argument.
        /// </summary>
        List<ManutencaoAgendadaBO> ListaManutencoesFuturas(int idRegraDeManutencao);
        List<ManutencaoAgendadaBO> ListaManutencoesFuturas();
        void SalvaManutencao(ManutencaoAgendadaBO manutencaoAgendada);
        void SalvaManutencoes(IEnumerable<ManutencaoAgendadaBO> manutencoesAgendadas);
    }
}
