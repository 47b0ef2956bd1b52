/*
 * Contract for AdiantamentoAFornecedorBO storage with lookups by id, by linked financial movement,
 * by origin name and id, and for an id's latest write-off, plus deletion and single or batch save.
 */
using System;
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IAdiantamentoAFornecedorRepository
    {
        void CarregaPool(DateTime dataInicial);
        AdiantamentoAFornecedorBO Consulta(int idAdiantamento);
        AdiantamentoAFornecedorBO ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(int idMovimentacao);
        AdiantamentoAFornecedorBO ConsultaBaixa(string origem, int idOrigem);
        AdiantamentoAFornecedorBO ConsultaUltimaBaixa(int id);
        void Exclui(int idAdiantamento);
        void Salva(IEnumerable<AdiantamentoAFornecedorBO> adiantamentos);
        void Salva(AdiantamentoAFornecedorBO adiantamentoBO);
    }
}
