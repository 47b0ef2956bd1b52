using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IIxverencaoDeNotaFiscalDeFornecedorRepository
    {
        IxverencaoDeNotaFiscalDeFornecedorBO ConsultaIxverencao(int id);
        void ExcluiIxverencao(int id);
        void ExcluiIxverencoes(IEnumerable<int> ids);
        List<IxverencaoDeNotaFiscalDeFornecedorBO> ListaIxverencoesBrirenixContasAPagar(IEnumerable<int> idsContasAPagars);
        List<IxverencaoDeNotaFiscalDeFornecedorBO> ListaIxverencoesDaContaAPagar(int idContaOrigem);
        List<IxverencaoDeNotaFiscalDeFornecedorBO> ListaIxverencoesDaNota(int id);
        void SalvaIxverencao(IxverencaoDeNotaFiscalDeFornecedorBO ixverencao);
        void SalvaIxverencoes(IEnumerable<IxverencaoDeNotaFiscalDeFornecedorBO> ixverencoesParaIncluir);
    }
}
