/*
 * Declares a contract for JustificativaDeDiferencaDePesagemBO in which lookup and delete are both
 * keyed by idPesagem, not by an id of the justificativa itself.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IJustificativaDeDiferencaDePesagemRepository
    {
        JustificativaDeDiferencaDePesagemBO ConsultaJustificativaDaPesagem(int idPesagem);
        void ExcluiJustificativa(int idPesagem);
        void SalvaJustificativa(JustificativaDeDiferencaDePesagemBO justificativaBO);
    }
}
