/*
 * Declares the storage contract for ConfirmacaoDeEntregaBO, reachable by its own id or by nota
 * fiscal id, either for one nota or for a set of notas.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IConfirmacaoDeEntregaRepository
    {
        ConfirmacaoDeEntregaBO ConsultaConfirmacao(int idConfirmacao);
        ConfirmacaoDeEntregaBO ConsultaConfirmacaoDaNota(int id);
        void ExcluiConfirmacao(int idConfirmacao);
        List<ConfirmacaoDeEntregaBO> ListaConfirmacoesDasNotas(IEnumerable<int> idsNotasFiscais);
        void SalvaConfirmacao(ConfirmacaoDeEntregaBO confirmacao);
    }
}
