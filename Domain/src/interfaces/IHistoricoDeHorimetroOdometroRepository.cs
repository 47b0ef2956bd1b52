/*
 * Declares a read contract for HistoricoDeHorimetroOdometroBO. ConsultaHistorico takes one
 * idItemDeImobilizado, and ListaHistoricos takes a collection of ids and returns a List.
 */
using System.Collections.Generic;
using Domain.Imobilizado;

namespace Domain.interfaces
{
    public interface IHistoricoDeHorimetroOdometroRepository
    {
        HistoricoDeHorimetroOdometroBO ConsultaHistorico(int idItemDeImobilizado);
        List<HistoricoDeHorimetroOdometroBO> ListaHistoricos(IEnumerable<int> ids);
    }
}
