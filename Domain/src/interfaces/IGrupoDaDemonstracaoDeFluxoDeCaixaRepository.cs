/*
 * Declares a read-only contract that returns one GrupoDaDemonstracaoDeFluxoDeCaixaBO by integer
 * id; it declares no save or delete.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IGrupoDaDemonstracaoDeFluxoDeCaixaRepository
    {
        GrupoDaDemonstracaoDeFluxoDeCaixaBO ConsultaGrupo(int idGrupo);
    }
}
