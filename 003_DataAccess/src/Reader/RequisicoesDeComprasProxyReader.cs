using Domain.interfaces;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.Criteria;
using DataTransfer.DTO;
using Domain.Agricolas;
using Domain.Compras;
using Domain.Requisicoes;
using System.Management.Instrumentation;
using Constants;
using Domain.Sistema;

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
