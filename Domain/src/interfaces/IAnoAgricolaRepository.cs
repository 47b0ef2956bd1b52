/*
 * Contract for AnoAgricolaBO: lookups by date, by id or for the current year, an id lookup that
 * bypasses a cache, a cache clear, get-or-create by date, listing, save and delete.
 */
using System;
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IAnoAgricolaRepository
    {
        AnoAgricolaBO ConsultaAno(DateTime dataDaBaixa);
        AnoAgricolaBO ConsultaAno(int idAnoAgricola);
        AnoAgricolaBO ConsultaAnoAtual();
        AnoAgricolaBO ConsultaAnoSemUsarCache(int idAnoAgricola);
        AnoAgricolaBO ConsultaOuCriaAno(DateTime dataDeEmissao);
        void ExcluiAno(int id);
        void LimpaCache();
        List<AnoAgricolaBO> ListaAnos();
        void SalvaAno(AnoAgricolaBO anoAgricola);
    }
}
