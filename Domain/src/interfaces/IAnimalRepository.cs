/*
 * Contract for AnimalBO: lookup by numeric id or by code, listing by an id string or an id
 * sequence, single or batch save, and an argument-free bulk delete.
 */
using System.Collections.Generic;
using Domain.Pecuaria;

namespace Domain.interfaces
{
    public interface IAnimalRepository
    {
        AnimalBO Consulta(int idAnimal);
        AnimalBO Consulta(string codigo);
        void ExcluiAnimaisSemMovimentacao();
        List<AnimalBO> ListaAnimais(string idsDosAnimaisMovimentados);
        List<AnimalBO> ListaAnimais(IEnumerable<int> idsAnimais);
        void SalvaAnimais(IEnumerable<AnimalBO> novosAnimais);
        void SalvaAnimal(AnimalBO animal);
    }
}
