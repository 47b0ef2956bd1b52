/*
 * Declares access to TaxaDeAdministracaoFrotasBO: lookup by id, batch insert, and a list selected
 * by an OrigemDeIntegracaoBO from Domain.Compras.
 */
using System.Collections.Generic;
using Domain.Compras;
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface ITaxaDeAdministracaoFrotasRepository
    {
        TaxaDeAdministracaoFrotasBO ConsultaTaxa(int idTaxa);
        void IncluiTaxas(IEnumerable<TaxaDeAdministracaoFrotasBO> taxas);
        List<TaxaDeAdministracaoFrotasBO> ListaTaxas(OrigemDeIntegracaoBO origem);
    }
}
