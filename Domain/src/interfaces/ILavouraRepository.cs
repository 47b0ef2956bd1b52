/*
 * Declares LavouraBO persistence: lookup by id, a parameterless CriaPool, a list filtered by
 * idsLavouras, and Salva overloads for one lavoura or a collection.
 */
using System.Collections.Generic;
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    public interface ILavouraRepository
    {
        LavouraBO Consulta(int idLavoura);
        void CriaPool();
        List<LavouraBO> ListaLavouras(IEnumerable<int> idsLavouras);
        void Salva(IEnumerable<LavouraBO> lavouras);
        void Salva(LavouraBO lavoura);
    }
}
