/*
 * Declares storage for ContaDeAdiantamentoBO, found by id or by destination empresa and fornecedor
 * ids, plus ConsultaSaldo giving a decimal at a given DateTime.
 */
using System;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaDeAdiantamentoRepository
    {
        ContaDeAdiantamentoBO Consulta(int idContaDeAdiantamento);
        ContaDeAdiantamentoBO Consulta(int idEmpresaDestino, int idFornecedorDestino);
        decimal ConsultaSaldo(int idContaDeAdiantamento, DateTime data);
        void Exclui(int idConta);
        void Salva(ContaDeAdiantamentoBO adiantamentoBO);
    }
}
