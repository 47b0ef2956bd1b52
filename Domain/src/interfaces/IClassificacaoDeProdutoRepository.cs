/*
 * Declares the storage contract for ClassificacaoDeProdutoBO, with a listing scoped to a single
 * pesagem id and batch Exclui by id set.
 */
using System.Collections.Generic;
using Domain.Graos;

namespace Domain.interfaces
{
    public interface IClassificacaoDeProdutoRepository
    {
        ClassificacaoDeProdutoBO Consulta(int idClassificacao);
        void Exclui(IEnumerable<int> idsClassificacoes);
        List<ClassificacaoDeProdutoBO> ListaClassificacoesDaPesagem(int idPesagem);
        void Salva(ClassificacaoDeProdutoBO classificacao);
    }
}
