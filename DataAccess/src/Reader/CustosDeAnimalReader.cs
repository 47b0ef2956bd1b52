using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The costs and results of one animal over all its movements, as the performance by animal
    /// reports them; null when there is no animal with this id.
    /// </summary>
    public class CustosDeAnimalReader : DesempenhoPorAnimalReader
    {
        public DesempenhoPorAnimalDTO.Item Consulta(int idAnimal)
        {
            return ListaItens(new List<int> { idAnimal }).FirstOrDefault();
        }
    }
}
