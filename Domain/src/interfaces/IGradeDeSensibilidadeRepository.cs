/*
 * Declares a contract for GradeDeSensibilidadeBO with lookup by id, a parameterless
 * ConsultaUltimaGrade, and a save.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IGradeDeSensibilidadeRepository
    {
        GradeDeSensibilidadeBO ConsultaGrade(int idGrade);
        GradeDeSensibilidadeBO ConsultaUltimaGrade();
        void SalvaGrade(GradeDeSensibilidadeBO ultimaGrade);
    }
}
