/*
 * Lists all bank accounts for one user in a single query. The query left-joins each account's
 * company and the user's permission rows, and each row is then mapped to a DTO in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every bank account, with the name of its holder company, each marked with the user's
    /// access permission when there is one.
    /// </summary>
    public class PermissoesDeAcessoAContasCorrentesReader : BasicReader
    {
        public PermissoesDeAcessoAContasCorrentesDTO ListaPermissoes(int idUsuario)
        {
            // Both joins are left joins, so an account without a company still appears with no
            // holder name, and so does one the user has no permission on. For the same reason, the
            // user filter goes on the permission table before the join.
            var contas = from conta in Db.GetTable<ContaCorrenteEntity>()
                         join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id into empresas
                         from empresa in empresas.DefaultIfEmpty()
                         join permissao in Db.GetTable<PermissaoDeAcessoAContaCorrenteEntity>().Where(p => p.IdUsuario == idUsuario)
                             on conta.Id equals permissao.IdContaCorrente into permissoes
                         from permissao in permissoes.DefaultIfEmpty()
                         orderby empresa.Nome, conta.Nome
                         select new { conta.Id, conta.Nome, NomeDoTitular = empresa.Nome, IdPermissao = (int?)permissao.Id };

            // Access is true exactly when a permission id came back.
            return new PermissoesDeAcessoAContasCorrentesDTO
            {
                IdUsuario = idUsuario,
                ContasCorrentes = contas.ToList().Select(c => new PermissoesDeAcessoAContasCorrentesDTO.ContaCorrente
                {
                    IdContaCorrente = c.Id,
                    Nome = c.Nome,
                    NomeDoTitular = c.NomeDoTitular,
                    IdPermissao = c.IdPermissao,
                    IsAcessoPermitido = c.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
