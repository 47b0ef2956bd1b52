/*
 * Declares a single lookup of ContaDaDemonstracaoDeFluxoDeCaixaBO by integer id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaDaDemonstracaoDeFluxoDeCaixaRepository
    {
        ContaDaDemonstracaoDeFluxoDeCaixaBO ConsultaConta(int idConta);
    }
}
