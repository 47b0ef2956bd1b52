/*
 * Builds one user's storage place access list in one left-join query ordered by place name, with
 * the DTO mapping done in memory after ToList.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every storage place, each marked with the user's access permission when there is one.
    /// </summary>
    public class PermissoesDeAcessoALocaisDeArmazenagemReader : BasicReader
    {
        public PermissoesDeAcessoALocaisDeArmazenagemDTO ListaPermissoes(int idUsuario)
        {
            // Permissions are narrowed to the user before joining, so every place yields a row.
            // That row holds the permission id when the user has one, and null through the int?
            // cast otherwise.
            var locais = from local in Db.GetTable<LocalDeArmazenagemEntity>()
                         join permissao in Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>().Where(p => p.IdUsuario == idUsuario)
                             on local.Id equals permissao.IdLocalDeArmazenagem into permissoes
                         from permissao in permissoes.DefaultIfEmpty()
                         orderby local.Nome
                         select new { local.Id, local.Nome, IdPermissao = (int?)permissao.Id };

            // IsAcessoPermitido is derived, not read: a place with permission row 4 gives true,
            // and one with no row gives false.
            return new PermissoesDeAcessoALocaisDeArmazenagemDTO
            {
                IdUsuario = idUsuario,
                LocaisDeArmazenagem = locais.ToList().Select(l => new PermissoesDeAcessoALocaisDeArmazenagemDTO.LocalDeArmazenagem
                {
                    IdLocalDeArmazenagem = l.Id,
                    Nome = l.Nome,
                    IdPermissao = l.IdPermissao,
                    IsAcessoPermitido = l.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
