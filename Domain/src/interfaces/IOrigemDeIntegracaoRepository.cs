/*
 * Declares OrigemDeIntegracaoBO access: a parameterless list, a bulk save, and a lookup of the
 * origem tied to one idCliente.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IOrigemDeIntegracaoRepository
    {
        OrigemDeIntegracaoBO ConsultaOrigemRelacionadaAoCliente(int idCliente);
        List<OrigemDeIntegracaoBO> ListaOrigens();
        void SalvaOrigens(IEnumerable<OrigemDeIntegracaoBO> origens);
    }
}
