using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IOrigemDeIxverencaoRepository
    {
        OrigemDeIxverencaoBO ConsultaOrigemRelacionadaAoCliente(int idCliente);
        List<OrigemDeIxverencaoBO> ListaOrigens();
        void SalvaOrigens(IEnumerable<OrigemDeIxverencaoBO> origens);
    }
}
