using DataAccess.Context;
using Domain.Compras;
using Domain.interfaces;
using Infra.Constants.Topazio.Documentos.Itens;

namespace VeldeVik.localServices
{
    /// <summary>
    /// Holds the repository passed in; it exposes no operations of its own.
    /// </summary>
    public class NotaFiscalDeCompraService
    {
        private readonly IRepositorio repositorio;

        public NotaFiscalDeCompraService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }
    }
}
