#region References

using DataAccess.Context;
using DataTransfer.DTO;
using Domain.interfaces;

#endregion

namespace DataAccess.Reader
{
    /// <summary>
    /// Reader for the per-worker production report; it holds its own repository instance.
    /// </summary>
    public class ProducaoPorColaboradorReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();

        public ProducaoPorColaboradorReader() { }
    }
}
