/*
 * Builds the permission grid from four reads: the latest version, the available elements, the
 * profile and element pairs granted in that version, and the profiles. A recursive function turns
 * the flat element list into a tree. Atualiza is called on each top node, and the tree is returned
 * with the version and a dictionary of profiles by id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The tree of the available interface elements; under each element without child elements
    /// hangs one node per profile, marked with what the latest version of the permissions grants,
    /// and the element nodes are worked out from them.
    /// </summary>
    public class PermissoesPorFuncionalidadeReader : BasicReader
    {
        public PermissoesPorFuncionalidadeDTO Consulta()
        {
            // The highest id counts as the latest version. The user join is left, so a version
            // without a user row keeps a null name; with no version at all, versao is null and
            // idVersao below falls back to 0.
            var versao = (from v in Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>()
                          join usuario in Db.GetTable<UsuarioEntity>() on v.IdUsuario equals usuario.Id into usuarios
                          from usuario in usuarios.DefaultIfEmpty()
                          orderby v.Id descending
                          select new PermissoesPorFuncionalidadeDTO.VersaoClass { Id = v.Id, DataEHora = v.DataEHora, NomeDoUsuario = usuario.Nome }).FirstOrDefault();

            var elementos = Db.GetTable<ElementoDeInterfaceEntity>().Where(e => e.Disponivel).OrderBy(e => e.Id)
                .Select(e => new { e.Id, e.IdElementoPai, e.Nome }).ToList();

            var idVersao = versao != null ? versao.Id : 0;
            var permitidos = new HashSet<KeyValuePair<int, int>>(Db.GetTable<PermissaoPorFuncionalidadeEntity>()
                .Where(p => p.IdVersao == idVersao)
                .Select(p => new { p.IdPerfil, p.IdElementoDeInterface }).ToList()
                .Select(p => new KeyValuePair<int, int>(p.IdPerfil, p.IdElementoDeInterface)));

            var perfis = Db.GetTable<PerfilEntity>().OrderBy(p => p.Nome).Select(p => new { p.Id, p.Nome }).ToList()
                .Select(p => new PermissoesPorFuncionalidadeDTO.Perfil { Id = p.Id, Nome = p.Nome }).ToList();

            // The lookup is keyed by parent id. Root elements sit under the null key, and a key
            // with no children gives an empty sequence, which ends the recursion.
            var filhos = elementos.ToLookup(e => e.IdElementoPai);

            System.Func<int?, List<PermissoesPorFuncionalidadeDTO.Permissao>> ramo = null;
            // ramo is declared null first so the lambda can call itself. Take root 1 with children
            // 2 and 3, profiles 5 and 7, and (5, 2) granted: node 1 holds nodes 2 and 3, each of
            // which holds one node per profile. Only node 2's node for profile 5 is IsPermitido
            // true. Profile nodes carry the profile name in NomeDoElemento. An available element
            // under an unavailable parent is never reached.
            ramo = idPai => filhos[idPai].Select(e => new PermissoesPorFuncionalidadeDTO.Permissao
            {
                IdElemento = e.Id,
                NomeDoElemento = e.Nome,
                IsPermitido = false,
                Permissoes = filhos[e.Id].Any()
                    ? ramo(e.Id)
                    : perfis.Select(p => new PermissoesPorFuncionalidadeDTO.Permissao
                    {
                        IdElemento = e.Id,
                        IdPerfil = p.Id,
                        NomeDoElemento = p.Nome,
                        IsPermitido = permitidos.Contains(new KeyValuePair<int, int>(p.Id, e.Id)),
                        Permissoes = new List<PermissoesPorFuncionalidadeDTO.Permissao>()
                    }).ToList()
            }).ToList();

            var permissoes = ramo(null);
            foreach (var permissao in permissoes)
                permissao.Atualiza();

            return new PermissoesPorFuncionalidadeDTO
            {
                Versao = versao,
                Permissoes = permissoes,
                Perfis = perfis.ToDictionary(p => p.Id)
            };
        }
    }
}
