using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads an animal by any of its codes.
    /// </summary>
    public class AnimalReader : BasicReader
    {
        /// <summary>
        /// The animal whose code, second or third code or old code is this one (compared without
        /// spaces around it); null when there is none.
        /// </summary>
        public AnimalDTO Consulta(string codigo)
        {
            var valor = (codigo ?? string.Empty).Trim();
            var animais = from animal in Db.GetTable<AnimalEntity>()
                          where animal.Codigo == valor || animal.Codigo2 == valor || animal.Codigo3 == valor || animal.CodigoAntigo == valor
                          join raca in Db.GetTable<RacaAnimalEntity>() on animal.IdRaca equals raca.Id into racas
                          from raca in racas.DefaultIfEmpty()
                          orderby animal.Codigo == valor ? 0 : 1, animal.Id
                          select new AnimalDTO
                          {
                              Id = animal.Id,
                              TimeStamp = animal.TimeStamp,
                              Codigo = animal.Codigo,
                              Codigo2 = animal.Codigo2,
                              Codigo3 = animal.Codigo3,
                              Categoria = animal.Categoria,
                              IdRaca = animal.IdRaca,
                              NomeDaRaca = raca.Nome,
                              Procedencia = animal.Procedencia,
                              CodigoAntigo = animal.CodigoAntigo
                          };
            return animais.FirstOrDefault();
        }
    }
}
