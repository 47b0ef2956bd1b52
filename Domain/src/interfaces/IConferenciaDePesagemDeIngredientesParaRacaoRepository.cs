/*
 * Declares Consulta, Exclui and Salva for ConferenciaDePesagemDeIngredientesParaRacaoBO, with
 * Consulta and Exclui keyed by one integer id.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IConferenciaDePesagemDeIngredientesParaRacaoRepository
    {
        ConferenciaDePesagemDeIngredientesParaRacaoBO ConsultaConferencia(int idConferencia);
        void ExcluiConferencia(int idConferencia);
        void SalvaConferencia(ConferenciaDePesagemDeIngredientesParaRacaoBO conferenciaBO);
    }
}
