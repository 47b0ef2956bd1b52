/*
 * Declares ParametroDeFolhaDePagamentoBO persistence, with lookup by its own id or by
 * idContaContabil, plus save and delete by id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IParametroDeFolhaDePagamentoRepository
    {
        ParametroDeFolhaDePagamentoBO ConsultaParametro(int idParametro);
        ParametroDeFolhaDePagamentoBO ConsultaParametroDeContaContabil(int idContaContabil);
        void ExcluiParametro(int id);
        void SalvaParametro(ParametroDeFolhaDePagamentoBO parametro);
    }
}
