/*
 * Reads packing machines from a shared query, returning either all of them sorted by name or the
 * single one with a given id.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public partial class EmbaladeiraReader : BasicReader
    {
        public List<EmbaladeiraDTO> ListaEmbaladeiras()
        {
            var embaladeiras = from embaladeira in QueryEmbaladeiras
                               orderby embaladeira.Nome
                               select embaladeira;

            return embaladeiras.ToList();
        }

        public EmbaladeiraDTO ConsultaEmbaladeira(int idEmbaladeira)
        {
            var embaladeira = from e in QueryEmbaladeiras
                               where e.Id == idEmbaladeira
                               select e;

            // FirstOrDefault yields the default, which is null for a reference type, when no
            // machine has the given id.
            return embaladeira.FirstOrDefault();
        }
    }
}
