using Domain.Ixverencao;

namespace Domain.interfaces
{
    public interface ITokenDeAutenticacaoRepository
    {
        TokenDeAutenticacaoBO Consulta(string token);
    }
}
