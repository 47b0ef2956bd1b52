/*
 * Declares ModeloDeEmailBO access, with Consulta by origem string plus idOrigem or by modelo id,
 * and Salva.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IModeloDeEmailRepository
    {
        ModeloDeEmailBO Consulta(string origem, int idOrigem);
        ModeloDeEmailBO Consulta(int idModelo);
        void Salva(ModeloDeEmailBO bo);
    }
}
