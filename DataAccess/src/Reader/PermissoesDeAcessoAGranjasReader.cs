/*
 * Builds one user's farm access list from a single left-join query over all farms, ordered by name
 * and mapped to DTOs once it has run.
 */
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every farm, each marked with the user's access (the user's UsuarioEmGranja row) when there is one.
    /// </summary>
    public class PermissoesDeAcessoAGranjasReader : BasicReader
    {
        public PermissoesDeAcessoAGranjasDTO ListaPermissoes(int idUsuario)
        {
            // The UsuarioEmGranja row id serves as the permission id. The user filter goes on that
            // table before the join, so farms without a row remain, with a null id.
            var granjas = from granja in Db.GetTable<Granja>()
                          join permissao in Db.GetTable<UsuarioEmGranja>().Where(p => p.IdUsuario == idUsuario)
                              on granja.Id equals permissao.IdGranja into permissoes
                          from permissao in permissoes.DefaultIfEmpty()
                          orderby granja.Nome
                          select new { granja.Id, granja.Nome, IdPermissao = (int?)permissao.Id };

            // The flag is only IdPermissao.HasValue, so the flag and the id never disagree.
            return new PermissoesDeAcessoAGranjasDTO
            {
                IdUsuario = idUsuario,
                Granjas = granjas.ToList().Select(g => new PermissoesDeAcessoAGranjasDTO.Granja
                {
                    IdGranja = g.Id,
                    Nome = g.Nome,
                    IdPermissao = g.IdPermissao,
                    IsAcessoPermitido = g.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
