/*
 * Declares Consulta, Exclui and Salva for ContaDeEmailBO, keyed by integer id.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IContaDeEmailRepository
    {
        ContaDeEmailBO ConsultaConta(int idContaDeEmail);
        void ExcluiConta(int contaDeEmailId);
        void SalvaConta(ContaDeEmailBO conta);
    }
}
