/*
 * Declares a single lookup of EnderecoDeEmpresaBO by integer id.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IEnderecoDeEmpresaRepository
    {
        EnderecoDeEmpresaBO ConsultaEndereco(int idEndereco);
    }
}
