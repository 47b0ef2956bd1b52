/*
 * Declares a single lookup of FaturaPadraoBO by integer id.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IFaturaPadraoRepository
    {
        FaturaPadraoBO Consulta(int idFaturaPadrao);
    }
}
