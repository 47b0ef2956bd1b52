/*
 * Declares ItemDeImobilizadoBO persistence and a parameterless ListaItensAtivos, plus
 * ConsultaUltimaLeituraDeHorimetroOdometro, which returns a decimal for one item id rather than an
 * object.
 */
using System.Collections.Generic;
using Domain.Imobilizado;

namespace Domain.interfaces
{
    public interface IItemDeImobilizadoRepository
    {
        ItemDeImobilizadoBO Consulta(int id);
        decimal ConsultaUltimaLeituraDeHorimetroOdometro(int idItemDeImobilizado);
        void CriaPool();
        List<ItemDeImobilizadoBO> ListaItensAtivos();
        void Salva(ItemDeImobilizadoBO item);
    }
}
