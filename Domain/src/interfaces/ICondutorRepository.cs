/*
 * Declares Consulta by id, batch Exclui by id set, and Salva for CondutorBO.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface ICondutorRepository
    {
        CondutorBO ConsultaCondutor(int idCondutor);
        void ExcluiCondutores(IEnumerable<int> idsCondutores);
        void SalvaCondutor(CondutorBO condutor);
    }
}
