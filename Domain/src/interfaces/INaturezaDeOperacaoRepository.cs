/*
 * Declares NaturezaDeOperacaoBO access through Consulta, Salva and Exclui, with lookup and delete
 * taking an int id.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface INaturezaDeOperacaoRepository
    {
        NaturezaDeOperacaoBO Consulta(int id);
        void Exclui(int id);
        void Salva(NaturezaDeOperacaoBO natureza);
    }
}
