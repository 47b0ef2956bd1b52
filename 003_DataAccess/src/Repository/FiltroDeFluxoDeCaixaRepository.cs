using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Saved filters of the cash-flow screens.
    /// </summary>
    public class FiltroDeFluxoDeCaixaRepository : RepositoryBase
    {
        /// <summary>
        /// Every saved filter with the name of the user who last saved it, by name.
        /// </summary>
        public List<FiltroDeFluxoDeCaixaProxy> ListaFiltrosProxy()
        {
            return (from filtro in Db.GetTable<FiltroDeFluxoDeCaixaEntity>()
                    join usuario in Db.GetTable<UsuarioEntity>() on filtro.IdUsuario equals usuario.Id into usuarios
                    from usuario in usuarios.DefaultIfEmpty()
                    orderby filtro.Nome
                    select new FiltroDeFluxoDeCaixaProxy
                    {
                        Id = filtro.Id,
                        Nome = filtro.Nome,
                        DataAlteracao = filtro.DataAlteracao,
                        NomeDoUsuario = usuario.Nome
                    }).ToList();
        }
    }
}
