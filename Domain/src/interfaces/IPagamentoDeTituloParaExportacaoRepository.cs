/*
 * Declares a read-only contract that lists PagamentoDeTituloParaExportacaoBO for one
 * idUnidadeDeNegocio within a BasicPeriodoDTO period.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IPagamentoDeTituloParaExportacaoRepository
    {
        List<PagamentoDeTituloParaExportacaoBO> ListaPagamentos(int idUnidadeDeNegocio, BasicPeriodoDTO periodo);
    }
}
