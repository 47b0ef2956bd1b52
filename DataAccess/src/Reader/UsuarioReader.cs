/*
 * Reads users through one shared query, QueryUsuarios, which left-joins each user's profile and
 * manager to fill in their names. The list and lookup methods add their own filters and sorting on
 * top. ListaUsuariosAtivosComPermissao first finds the highest permission version Id. It then
 * builds two subqueries, one for profiles that grant the element and one for users allowed into
 * the company, and filters the shared query by both in one statement.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class UsuarioReader : BasicReader
    {
        /// <summary>
        /// Inactive users are included.
        /// </summary>
        public List<UsuarioDTO> ListaUsuarios()
        {
            return QueryUsuarios.OrderBy(u => u.Nome).ToList();
        }

        public List<UsuarioDTO> ListaUsuariosAtivos()
        {
            return QueryUsuarios.Where(u => u.Ativo).OrderBy(u => u.Nome).ToList();
        }

        /// <summary>
        /// The active users allowed into the company whose profile grants the interface element in
        /// the latest version of the profile permissions.
        /// </summary>
        public List<UsuarioDTO> ListaUsuariosAtivosComPermissao(int idEmpresa, int idElementoDeInterface)
        {
            // The cast to int? makes Max return null on an empty table instead of failing. The
            // next line checks that null. The highest Id is taken as the latest version.
            var idVersao = Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>().Select(v => (int?)v.Id).Max();
            // With no permission version at all, no one is granted anything, so the method returns
            // an empty list without further queries.
            if (!idVersao.HasValue) return new List<UsuarioDTO>();

            // Not run here. perfis and usuariosDaEmpresa stay IQueryable so the final query can
            // use them as subqueries.
            var perfis = Db.GetTable<PermissaoPorFuncionalidadeEntity>().Where(p => p.IdVersao == idVersao.Value && p.IdElementoDeInterface == idElementoDeInterface).Select(p => p.IdPerfil);
            var usuariosDaEmpresa = Db.GetTable<PermissaoDeAcessoAEmpresaEntity>().Where(p => p.IdEmpresa == idEmpresa).Select(p => p.IdUsuario);

            // A user is kept only if all three hold: active, a profile that grants the element,
            // and access to the company.
            return QueryUsuarios.Where(u => u.Ativo && perfis.Contains(u.IdPerfil) && usuariosDaEmpresa.Contains(u.Id)).OrderBy(u => u.Nome).ToList();
        }

        /// <summary>
        /// Null when there is no such user.
        /// </summary>
        public UsuarioDTO ConsultaUsuario(int idUsuario)
        {
            // Null when no user has the Id.
            return QueryUsuarios.FirstOrDefault(u => u.Id == idUsuario);
        }

        /// <summary>
        /// Users with the names of their profile and manager.
        /// </summary>
        IQueryable<UsuarioDTO> QueryUsuarios
        {
            get
            {
                // The left joins keep users with no profile or no manager. For them, NomeDoPerfil
                // or NomeDoUsuarioGestor is null. The manager join reads the same user table a
                // second time.
                return from usuario in Db.GetTable<UsuarioEntity>()
                       join perfil in Db.GetTable<PerfilEntity>() on usuario.IdPerfil equals perfil.Id into perfis
                       from perfil in perfis.DefaultIfEmpty()
                       join gestor in Db.GetTable<UsuarioEntity>() on usuario.IdUsuarioGestor equals gestor.Id into gestores
                       from gestor in gestores.DefaultIfEmpty()
                       select new UsuarioDTO
                       {
                           Id = usuario.Id,
                           TimeStamp = usuario.TimeStamp,
                           Nome = usuario.Nome,
                           IdPerfil = usuario.IdPerfil,
                           NomeDoPerfil = perfil.Nome,
                           Ativo = usuario.Ativo,
                           Email = usuario.Email,
                           Senha = usuario.Senha,
                           IdUsuarioGestor = usuario.IdUsuarioGestor,
                           NomeDoUsuarioGestor = gestor.Nome,
                           ValorAlcadaCompras = usuario.ValorAlcadaCompras
                       };
            }
        }
    }
}
