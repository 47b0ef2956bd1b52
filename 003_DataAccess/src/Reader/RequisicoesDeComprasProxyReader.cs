using Domain.interfaces;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using System.Management.Instrumentation;
using Constants;

namespace DataAccess.Reader
{
    /// <summary>
    /// Holds only a repository instance; no queries are defined here.
    /// </summary>
    public class RequisicoesDeComprasProxyReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();
    }
}
