using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IPagamentoDeTituloRepository1
    {
        List<PagamentoDeTituloBO1> ListaPagamentos(int idUnidadeDeNegocio, BasicPeriodoDTO periodo);
    }
}
