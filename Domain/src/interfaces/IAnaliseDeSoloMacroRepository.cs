/*
 * Contract for AnaliseDeSoloMacroBO with lookup, save and deletion, each handling a single
 * analysis.
 */
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IAnaliseDeSoloMacroRepository
    {
        AnaliseDeSoloMacroBO ConsultaAnalise(int idAnalise);
        void ExcluiAnalise(int idAnalise);
        void SalvaAnalise(AnaliseDeSoloMacroBO analise);
    }
}
