/*
 * Declares a lookup of ContratoDeMutuoBO by an origin and a destination empresa id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContratoDeMutuoRepository
    {
        ContratoDeMutuoBO ConsultaContrato(int idEmpresaDeOrigem, int idEmpresaDeDestino);
    }
}
