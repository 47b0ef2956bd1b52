/*
 * Declares Consulta, Exclui and Salva for DosagemDeMedicamentosParaRacaoBO, keyed by integer id.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IDosagemDeMedicamentosParaRacaoRepository
    {
        DosagemDeMedicamentosParaRacaoBO ConsultaDosagem(int idDosagem);
        void ExcluiDosagem(int idDosagem);
        void SalvaDosagem(DosagemDeMedicamentosParaRacaoBO dosagemBO);
    }
}
