/*
 * Builds one user's business unit access list from a single left-join query ordered by unit name,
 * turned into DTOs in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every business unit, each marked with the user's access permission when there is one.
    /// </summary>
    public class PermissoesDeAcessoAUnidadesDeNegociosReader : BasicReader
    {
        public PermissoesDeAcessoAUnidadesDeNegociosDTO ListaPermissoes(int idUsuario)
        {
            // Restricting permissions to the user before the join keeps every unit. Where the user
            // has none, the int? cast yields a null permission id.
            var unidades = from unidade in Db.GetTable<UnidadeDeNegocioEntity>()
                           join permissao in Db.GetTable<PermissaoDeAcessoAUnidadeDeNegocioEntity>().Where(p => p.IdUsuario == idUsuario)
                               on unidade.Id equals permissao.IdUnidadeDeNegocio into permissoes
                           from permissao in permissoes.DefaultIfEmpty()
                           orderby unidade.Nome
                           select new { unidade.Id, unidade.Nome, IdPermissao = (int?)permissao.Id };

            // The unit name goes into NomeDaUnidade, and the access flag is true only when a
            // permission id is present.
            return new PermissoesDeAcessoAUnidadesDeNegociosDTO
            {
                IdUsuario = idUsuario,
                Unidades = unidades.ToList().Select(u => new PermissoesDeAcessoAUnidadesDeNegociosDTO.Unidade
                {
                    IdUnidadeDeNegocio = u.Id,
                    NomeDaUnidade = u.Nome,
                    IdPermissao = u.IdPermissao,
                    IsAcessoPermitido = u.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
