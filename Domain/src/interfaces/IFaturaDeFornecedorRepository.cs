/*
 * Declares FaturaDeFornecedorBO lookup by conta a pagar id, a decimal total of integrações for a
 * fatura Guid, and Salva.
 */
using System;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IFaturaDeFornecedorRepository
    {
        FaturaDeFornecedorBO ConsultaFaturaDaContaAPagar(int idContaAPagar);
        decimal ConsultaValorTotalDasIntegracoesDaFatura(Guid uid);
        void Salva(FaturaDeFornecedorBO fatura);
    }
}
