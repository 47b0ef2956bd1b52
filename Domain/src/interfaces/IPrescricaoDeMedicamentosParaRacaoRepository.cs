/*
 * Declares access to PrescricaoDeMedicamentosParaRacaoBO: lookup and delete keyed by prescription
 * id, and save of one object.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IPrescricaoDeMedicamentosParaRacaoRepository
    {
        PrescricaoDeMedicamentosParaRacaoBO ConsultaPrescricao(int idPrescricao);
        void ExcluiPrescricao(int idPrescricao);
        void SalvaPrescricao(PrescricaoDeMedicamentosParaRacaoBO prescricaoBO);
    }
}
