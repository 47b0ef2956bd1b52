using System;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IFaturaDeFornecedorRepository
    {
        FaturaDeFornecedorBO ConsultaFaturaDaContaAPagar(int idContaAPagar);
        decimal ConsultaValorTotalBrirenixIxverencoesDaFatura(Guid uid);
        void Salva(FaturaDeFornecedorBO fatura);
    }
}
