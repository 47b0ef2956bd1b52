using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class MovimentoDeAnimalRepository : RepositoryBase, IMovimentoDeAnimalRepository
    {
        public void Exclui(int id, int idMovimento)
        {
            throw new NotImplementedException();
        }

        public List<MovimentosDeAnimalDTO.Item> Lista(int idAnimal)
        {
            throw new NotImplementedException();
        }
    }
}
