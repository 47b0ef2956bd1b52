/*
 * Declares access to CategoriaDeRacaoBO by id or through ListaCategoriasAtivas, plus CriaPool; it
 * offers no save.
 */
using System.Collections.Generic;
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface ICategoriaDeRacaoRepository
    {
        CategoriaDeRacaoBO ConsultaCategoria(int idCategoriaAnterior);
        void CriaPool();
        List<CategoriaDeRacaoBO> ListaCategoriasAtivas();
    }
}
