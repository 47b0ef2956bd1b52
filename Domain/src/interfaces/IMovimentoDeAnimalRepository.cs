/*
 * Works with MovimentosDeAnimalDTO.Item rows: a list by idAnimal, and a delete by an id paired
 * with idMovimento.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IMovimentoDeAnimalRepository
    {
        void Exclui(int id, int idMovimento);
        List<MovimentosDeAnimalDTO.Item> Lista(int idAnimal);
    }
}
