/*
 * Reads and stores one ToleranciasPesagemIngredientesParaRacoesBO; neither call takes a key.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IToleranciasPesagemIngredientesParaRacoesRepository
    {
        ToleranciasPesagemIngredientesParaRacoesBO Consulta();
        void Salva(ToleranciasPesagemIngredientesParaRacoesBO tolerancias);
    }
}
