/*
 * Declares lookup and save of EquivalenciaFornecedorBO, looked up by fornecedor id plus a classe
 * and a valor string.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IEquivalenciaFornecedorRepository
    {
        EquivalenciaFornecedorBO ConsultaEquivalencia(int idFornecedor, string classe, string valor);
        void SalvaEquivalencia(EquivalenciaFornecedorBO equivalencia);
    }
}
