/*
 * Declares the storage contract for FaixaDePrazoDePagamentoBO, with single-id Consulta and Exclui,
 * an unfiltered Lista, and Salva.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IFaixaDePrazoDePagamentoRepository
    {
        FaixaDePrazoDePagamentoBO ConsultaFaixa(int idFaixa);
        void ExcluiFaixa(int idFaixa);
        List<FaixaDePrazoDePagamentoBO> Lista();
        void SalvaFaixa(FaixaDePrazoDePagamentoBO faixa);
    }
}
