using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The tree of interface elements (screens, menus, actions) that permissions are granted on.
    /// </summary>
    public class ElementoDeInterfaceRepository : RepositoryBase
    {
        /// <summary>
        /// The top elements, each with its children nested in Itens, by name at every level.
        /// </summary>
        public List<ElementoDeInterfaceDTO> ListaElementos()
        {
            var elementos = Db.GetTable<ElementoDeInterfaceEntity>().OrderBy(e => e.Nome).ToList()
                .Select(e => new ElementoDeInterfaceDTO { Id = e.Id, TimeStamp = e.TimeStamp, IdElementoPai = e.IdElementoPai, Nome = e.Nome, Disponivel = e.Disponivel })
                .ToList();
            var filhos = elementos.Where(e => e.IdElementoPai.HasValue).ToLookup(e => e.IdElementoPai.Value);
            foreach (var elemento in elementos) elemento.Itens = filhos[elemento.Id].ToList();
            return elementos.Where(e => !e.IdElementoPai.HasValue).ToList();
        }
    }
}
