/*
 * Declares access to ResumoNFeBO: lookup and save of one summary, batch save, and a list selected
 * by access-key strings rather than ids.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IResumoNFeRepository
    {
        ResumoNFeBO ConsultaResumo(int idResumo);
        List<ResumoNFeBO> ListaResumosUsandoChaveDeAcesso(IEnumerable<string> chavesDeAcesso);
        void SalvaResumo(ResumoNFeBO resumo);
        void SalvaResumos(IEnumerable<ResumoNFeBO> resumosExistentes);
    }
}
