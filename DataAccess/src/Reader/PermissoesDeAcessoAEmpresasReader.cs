/*
 * Lists every company for one user. The companies are left-joined to that user's company
 * permissions in one query and mapped to DTOs after it runs.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every company, each marked with the user's access permission when there is one.
    /// </summary>
    public class PermissoesDeAcessoAEmpresasReader : BasicReader
    {
        public PermissoesDeAcessoAEmpresasDTO ListaPermissoes(int idUsuario)
        {
            // Filtering the permissions by user inside the join keeps the companies with no
            // permission. The nullable cast makes their permission id null rather than failing.
            var empresas = from empresa in Db.GetTable<EmpresaEntity>()
                           join permissao in Db.GetTable<PermissaoDeAcessoAEmpresaEntity>().Where(p => p.IdUsuario == idUsuario)
                               on empresa.Id equals permissao.IdEmpresa into permissoes
                           from permissao in permissoes.DefaultIfEmpty()
                           orderby empresa.Nome
                           select new { empresa.Id, empresa.Nome, IdPermissao = (int?)permissao.Id };

            // A company with a permission row comes out with its id and IsAcessoPermitido true;
            // one without comes out with null and false.
            return new PermissoesDeAcessoAEmpresasDTO
            {
                IdUsuario = idUsuario,
                Empresas = empresas.ToList().Select(e => new PermissoesDeAcessoAEmpresasDTO.Empresa
                {
                    IdEmpresa = e.Id,
                    Nome = e.Nome,
                    IdPermissao = e.IdPermissao,
                    IsAcessoPermitido = e.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
