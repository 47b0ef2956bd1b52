/*
 * Builds, for each profile in name order, its own copy of the available element tree and then
 * calls Atualiza on that profile. Each node is flagged from the (profile, element) pairs granted
 * in the latest version. The version, the elements and the grants are read once and shared by
 * every profile's tree.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The tree of the available interface elements for each profile, the leaves marked with what
    /// the latest version of the permissions grants, and the inner nodes worked out from them.
    /// </summary>
    public class PermissoesPorPerfilReader : BasicReader
    {
        public PermissoesPorPerfilDTO Consulta()
        {
            var versao = (from v in Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>()
                          join usuario in Db.GetTable<UsuarioEntity>() on v.IdUsuario equals usuario.Id into usuarios
                          from usuario in usuarios.DefaultIfEmpty()
                          orderby v.Id descending
                          select new PermissoesPorPerfilDTO.VersaoDTO { Id = v.Id, DataEHora = v.DataEHora, NomeDoUsuario = usuario.Nome }).FirstOrDefault();

            var elementos = Db.GetTable<ElementoDeInterfaceEntity>().Where(e => e.Disponivel).OrderBy(e => e.Id)
                .Select(e => new { e.Id, e.IdElementoPai, e.Nome }).ToList();

            var idVersao = versao != null ? versao.Id : 0;
            var permitidos = new HashSet<KeyValuePair<int, int>>(Db.GetTable<PermissaoPorFuncionalidadeEntity>()
                .Where(p => p.IdVersao == idVersao)
                .Select(p => new { p.IdPerfil, p.IdElementoDeInterface }).ToList()
                .Select(p => new KeyValuePair<int, int>(p.IdPerfil, p.IdElementoDeInterface)));

            // Root elements sit under the null key. An element that is absent as a key yields an
            // empty sequence, which ends the recursion.
            var filhos = elementos.ToLookup(e => e.IdElementoPai);

            var perfis = Db.GetTable<PerfilEntity>().OrderBy(p => p.Nome).Select(p => new { p.Id, p.Nome }).ToList()
                .Select(p => new PermissoesPorPerfilDTO.PerfilDTO { Id = p.Id, Nome = p.Nome }).ToList();

            foreach (var perfil in perfis)
            {
                var idPerfil = perfil.Id;
                System.Func<int?, List<PermissoesPorPerfilDTO.PermissaoDTO>> ramo = null;
                // Here every node, inner or leaf, gets IsPermitido straight from the set. With (5,
                // 2) granted and 2 a child of 1, profile 5's node 2 is true and its node 1 is
                // false before Atualiza runs. Elements under an unavailable parent are left out.
                ramo = idPai => filhos[idPai].Select(e => new PermissoesPorPerfilDTO.PermissaoDTO
                {
                    IdElementoDeInterface = e.Id,
                    IsPermitido = permitidos.Contains(new KeyValuePair<int, int>(idPerfil, e.Id)),
                    Permissoes = ramo(e.Id)
                }).ToList();

                perfil.Permissoes = ramo(null);
                perfil.Atualiza();
            }

            // Nodes carry only element ids, so names are looked up in Elementos, keyed by id.
            return new PermissoesPorPerfilDTO
            {
                Versao = versao,
                Perfis = perfis,
                Elementos = elementos.ToDictionary(e => e.Id, e => new PermissoesPorPerfilDTO.ElementoDTO { Id = e.Id, Nome = e.Nome })
            };
        }
    }
}
