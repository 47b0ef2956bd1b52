using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AnimalRepository : RepositoryBase, IAnimalRepository
    {
        public AnimalBO Consulta(int idAnimal)
        {
            throw new NotImplementedException();
        }

        public AnimalBO Consulta(string codigo)
        {
            throw new NotImplementedException();
        }

        public void ExcluiAnimaisSemMovimentacao()
        {
            throw new NotImplementedException();
        }

        public List<AnimalBO> ListaAnimais(string idsDosAnimaisMovimentados)
        {
            throw new NotImplementedException();
        }

        public List<AnimalBO> ListaAnimais(IEnumerable<int> idsAnimais)
        {
            throw new NotImplementedException();
        }

        public void SalvaAnimais(IEnumerable<AnimalBO> novosAnimais)
        {
            throw new NotImplementedException();
        }

        public void SalvaAnimal(AnimalBO animal)
        {
            throw new NotImplementedException();
        }
    }
}
