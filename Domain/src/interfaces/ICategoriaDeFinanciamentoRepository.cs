/*
 * Declares Consulta, Exclui and Salva for CategoriaDeFinanciamentoBO, with Consulta and Exclui
 * keyed by an integer id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface ICategoriaDeFinanciamentoRepository
    {
        CategoriaDeFinanciamentoBO ConsultaCategoria(int id);
        void ExcluiCategoria(int idCategoria);
        void SalvaCategoria(CategoriaDeFinanciamentoBO categoria);
    }
}
