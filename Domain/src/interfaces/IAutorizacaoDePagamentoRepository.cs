/*
 * Declares the storage contract for AutorizacaoDePagamentoBO: single lookup by id, batch Lista and
 * Exclui by id sets, and Salva for one object or a sequence.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IAutorizacaoDePagamentoRepository
    {
        AutorizacaoDePagamentoBO Consulta(int idAutorizacaoDePagamento);
        void Exclui(IEnumerable<int> idsAutorizacoes);
        List<AutorizacaoDePagamentoBO> Lista(IEnumerable<int> idsAutorizacoes);
        void Salva(AutorizacaoDePagamentoBO autorizacao);
        void Salva(IEnumerable<AutorizacaoDePagamentoBO> autorizacoes);
    }
}
