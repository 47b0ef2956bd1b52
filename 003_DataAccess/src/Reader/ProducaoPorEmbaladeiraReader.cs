using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;

using Domain.interfaces;

namespace DataAccess.Reader
{ 
    /// <summary>
    /// Holds only a repository instance; no queries are defined here.
    /// </summary>
    public class ProducaoPorEmbaladeiraReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();
    }
}
