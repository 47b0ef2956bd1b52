/*
 * Lists and saves the ValorDeTaxaReferencialBO values of one rate id for a year passed as a
 * string.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IValorDeTaxaReferencialRepository
    {
        List<ValorDeTaxaReferencialBO> ListaValores(int idTaxa, string ano);
        void SalvaValores(int idTaxa, string ano, IEnumerable<ValorDeTaxaReferencialBO> valores);
    }
}
