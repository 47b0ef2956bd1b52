/*
 * Declares access to PesagemDeIngredientesParaRacaoBO: lookup by weighing id, save, and a delete
 * whose int parameter is named idDosagem.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IPesagemDeIngredientesParaRacaoRepository
    {
        PesagemDeIngredientesParaRacaoBO ConsultaPesagem(int idPesagem);
        void ExcluiPesagem(int idDosagem);
        void SalvaPesagem(PesagemDeIngredientesParaRacaoBO pesagemBO);
    }
}
