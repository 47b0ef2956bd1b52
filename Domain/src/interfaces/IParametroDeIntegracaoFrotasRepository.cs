/*
 * Declares a read-only contract that returns a RegraDeContabilizacaoDeComprasJMKDTO for one
 * idClienteVinculado.
 */
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IParametroDeIntegracaoFrotasRepository
    {
        RegraDeContabilizacaoDeComprasJMKDTO ConsultaRegraDeContabilizacaoDeCompras(int idClienteVinculado);
    }
}
