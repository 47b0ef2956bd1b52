/*
 * Declares Consulta and Exclui for ContratoDeServicosBO by contract id; there is no save.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IContratoDeServicosRepository
    {
        ContratoDeServicosBO ConsultaContrato(int idContrato);
        void Exclui(int idContrato);
    }
}
