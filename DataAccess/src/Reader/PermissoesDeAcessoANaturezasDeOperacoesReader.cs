/*
 * Builds one user's access list over the natures of operation in one left-join query, mapping the
 * rows to DTOs in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every nature of operation, each marked with the user's access permission when there is one.
    /// </summary>
    public class PermissoesDeAcessoANaturezasDeOperacoesReader : BasicReader
    {
        public PermissoesDeAcessoANaturezasDeOperacoesDTO ListaPermissoes(int idUsuario)
        {
            // Rows are ordered by Descricao, but only the id and the permission id are selected.
            // The DTO list keeps that order without carrying the description itself.
            var naturezas = from natureza in Db.GetTable<NaturezaDeOperacaoEntity>()
                            join permissao in Db.GetTable<PermissaoDeAcessoANaturezaDeOperacaoEntity>().Where(p => p.IdUsuario == idUsuario)
                                on natureza.Id equals permissao.IdNatureza into permissoes
                            from permissao in permissoes.DefaultIfEmpty()
                            orderby natureza.Descricao
                            select new { natureza.Id, IdPermissao = (int?)permissao.Id };

            // The user filter sits on the permission table before the left join. So a nature
            // without a permission row for the user comes out with a null id and IsAcessoPermitido
            // false.
            return new PermissoesDeAcessoANaturezasDeOperacoesDTO
            {
                IdUsuario = idUsuario,
                Naturezas = naturezas.ToList().Select(n => new PermissoesDeAcessoANaturezasDeOperacoesDTO.Natureza
                {
                    IdNatureza = n.Id,
                    IdPermissao = n.IdPermissao,
                    IsAcessoPermitido = n.IdPermissao.HasValue
                }).ToList()
            };
        }
    }
}
