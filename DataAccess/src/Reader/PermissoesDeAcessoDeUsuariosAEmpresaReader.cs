/*
 * Reads the company permission table from the company's side. Every user, ordered by name, is
 * left-joined to the permission rows of one company and mapped to DTOs in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every user, each marked with its access permission to one company when there is one.
    /// </summary>
    public class PermissoesDeAcessoDeUsuariosAEmpresaReader : BasicReader
    {
        public PermissoesDeAcessoDeUsuariosAEmpresaDTO ListaPermissoes(int idEmpresa)
        {
            // The company filter sits on the permission table before the join, so users without
            // access to it still appear, with a null permission id.
            var usuarios = from usuario in Db.GetTable<UsuarioEntity>()
                           join permissao in Db.GetTable<PermissaoDeAcessoAEmpresaEntity>().Where(p => p.IdEmpresa == idEmpresa)
                               on usuario.Id equals permissao.IdUsuario into permissoes
                           from permissao in permissoes.DefaultIfEmpty()
                           orderby usuario.Nome
                           select new { usuario.Id, usuario.Nome, IdPermissao = (int?)permissao.Id };

            // Access true here means the user holds a permission row for idEmpresa.
            return new PermissoesDeAcessoDeUsuariosAEmpresaDTO
            {
                IdEmpresa = idEmpresa,
                Usuarios = usuarios.ToList().Select(u => new PermissoesDeAcessoDeUsuariosAEmpresaDTO.Usuario
                {
                    IdUsuario = u.Id,
                    Nome = u.Nome,
                    IdPermissao = u.IdPermissao,
                    IsAcessoPermitido = u.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
