/*
 * Declares OperadorBO persistence: lookup by id, a parameterless CriaPool, save of one operador,
 * and deletion of many by ids.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IOperadorRepository
    {
        OperadorBO ConsultaOperador(int idOperador);
        void CriaPool();
        void ExcluiOperadores(IEnumerable<int> idsOperadores);
        void SalvaOperador(OperadorBO operador);
    }
}
