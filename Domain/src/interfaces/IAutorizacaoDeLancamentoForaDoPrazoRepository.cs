/*
 * Declares the storage contract for AutorizacaoDeLancamentoForaDoPrazoBO, looked up either by
 * string uids or by a user id, never by an integer autorização id.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IAutorizacaoDeLancamentoForaDoPrazoRepository
    {
        List<AutorizacaoDeLancamentoForaDoPrazoBO> ListaAutorizacoesIdentificadas(IEnumerable<string> uidsAutorizacoes);
        List<AutorizacaoDeLancamentoForaDoPrazoBO> ListaAutorizacoesVigentes(int idUsuario);
        void Salva(AutorizacaoDeLancamentoForaDoPrazoBO autorizacao);
    }
}
