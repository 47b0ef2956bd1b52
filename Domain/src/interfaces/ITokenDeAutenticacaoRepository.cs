/*
 * Read-only: fetches one TokenDeAutenticacaoBO from a token string.
 */
using Domain.Integracao;

namespace Domain.interfaces
{
    public interface ITokenDeAutenticacaoRepository
    {
        TokenDeAutenticacaoBO Consulta(string token);
    }
}
