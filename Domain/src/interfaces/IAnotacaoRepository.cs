/*
 * Contract for AnotacaoBO: lookup, deletion and save of a single annotation.
 */
using Domain.Anotacoes;

namespace Domain.interfaces
{
    public interface IAnotacaoRepository
    {
        AnotacaoBO ConsultaAnotacao(int idAnotacao);
        void ExcluiAnotacao(int idAnotacao);
        void SalvaAnotacao(AnotacaoBO bo);
    }
}
