/*
 * Declares OperacaoAgricolaBO persistence: lookup by id, a parameterless CriaPool and Lista, save,
 * and delete by idOperacao.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IOperacaoAgricolaRepository
    {
        OperacaoAgricolaBO Consulta(int idOperacao);
        void CriaPool();
        void ExcluiOperacao(int idOperacao);
        List<OperacaoAgricolaBO> Lista();
        void SalvaOperacao(OperacaoAgricolaBO operacao);
    }
}
