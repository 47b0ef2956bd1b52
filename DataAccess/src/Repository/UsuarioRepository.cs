/*
 * Reads system users by id, name, credentials, session or permission, and queues their inserts,
 * updates and deletes on the shared Db context without submitting them. Every read projects
 * through QueryUsuarios. The session look-up turns the working unit's session into a user id and
 * then reads that user again. The permission listing joins the newest permission version, the
 * company access rows and the user rows in one database query.
 */
using DataAccess.Context;
using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// System users. The user of the session comes from the session the working unit began with.
    /// </summary>
    public class UsuarioRepository : RepositoryBase, IUsuarioRepository
    {
        private IQueryable<UsuarioBO> QueryUsuarios
        {
            get
            {
                return from usuario in Db.GetTable<UsuarioEntity>()
                       select new UsuarioBO
                       {
                           Id = usuario.Id,
                           TimeStamp = usuario.TimeStamp,
                           Nome = usuario.Nome,
                           Senha = usuario.Senha,
                           Ativo = usuario.Ativo,
                           IdPerfil = usuario.IdPerfil,
                           Email = usuario.Email,
                           IdUsuarioGestor = usuario.IdUsuarioGestor,
                           ValorAlcadaCompras = usuario.ValorAlcadaCompras
                       };
            }
        }

        /// <summary>
        /// Null when there is no such user.
        /// </summary>
        public UsuarioBO Consulta(int idUsuario)
        {
            return QueryUsuarios.FirstOrDefault(u => u.Id == idUsuario);
        }

        public UsuarioBO Consulta(string nome)
        {
            // Returns the first user with that name, or null; this query does not require names to
            // be unique.
            return QueryUsuarios.FirstOrDefault(u => u.Nome == nome);
        }

        /// <summary>
        /// The user with this name and password as stored; null when they do not match.
        /// </summary>
        public UsuarioBO ConsultaUsuario(string nomeDoUsuario, string senhaDoUsuario)
        {
            // Name and password are both compared inside the database query, so null results from
            // either a wrong name or a wrong password.
            return QueryUsuarios.FirstOrDefault(u => u.Nome == nomeDoUsuario && u.Senha == senhaDoUsuario);
        }

        /// <summary>
        /// Null outside a session (a unit begun without one, or a session that ended).
        /// </summary>
        public UsuarioBO ConsultaUsuarioDaSessao()
        {
            if (WorkingUnit.SessionId == null) return null;
            // A session id the controller no longer knows yields null, and so does a session
            // without a user.
            var sessao = SessionController.GetSession(WorkingUnit.SessionId);
            if (sessao == null || sessao.Usuario == null) return null;
            // Reads the user again from the database by id, so the result holds stored values, and
            // it is null if the user is no longer stored.
            return Consulta(sessao.Usuario.Id);
        }

        public List<UsuarioBO> ListaUsuarios()
        {
            return QueryUsuarios.OrderBy(u => u.Nome).ToList();
        }

        public List<UsuarioBO> ListaUsuarios(IEnumerable<int> idsUsuarios)
        {
            var ids = idsUsuarios.ToList();
            // Duplicate or unknown ids add nothing to the result, and an empty list returns an
            // empty one; the order is by name.
            return QueryUsuarios.Where(u => ids.Contains(u.Id)).OrderBy(u => u.Nome).ToList();
        }

        /// <summary>
        /// The active users allowed into the company whose profile grants the interface element in
        /// the latest version of the profile permissions.
        /// </summary>
        public List<UsuarioBO> ListaUsuariosAtivosComPermissao(int idEmpresa, int idElementoDeInterface)
        {
            // The highest version Id is taken as the latest; the cast to int? makes Max return
            // null on an empty table, which yields an empty list.
            var idVersao = Db.GetTable<VersaoDePermissaoPorFuncionalidadeEntity>().Select(v => (int?)v.Id).Max();
            if (!idVersao.HasValue) return new List<UsuarioBO>();

            // Both subqueries stay unmaterialised, so Contains becomes part of the final SQL
            // instead of loading profiles or access rows into memory.
            var perfis = Db.GetTable<PermissaoPorFuncionalidadeEntity>().Where(p => p.IdVersao == idVersao.Value && p.IdElementoDeInterface == idElementoDeInterface).Select(p => p.IdPerfil);
            var usuariosDaEmpresa = Db.GetTable<PermissaoDeAcessoAEmpresaEntity>().Where(p => p.IdEmpresa == idEmpresa).Select(p => p.IdUsuario);

            // A user must pass all three tests: active, a profile that grants the element in that
            // version, and access to the company.
            return QueryUsuarios.Where(u => u.Ativo && perfis.Contains(u.IdPerfil) && usuariosDaEmpresa.Contains(u.Id)).OrderBy(u => u.Nome).ToList();
        }

        public void SalvaUsuario(UsuarioBO usuario)
        {
            var table = Db.GetTable<UsuarioEntity>();

            if (usuario.Id == 0)
            {
                var entity = new UsuarioEntity(); adapta(usuario, entity);
                // Subscribed after adapta, so the copied values raise no events to the BO; only
                // later changes, such as at submit, reach it.
                table.InsertOnSubmit(entity); entity.PropertyChanged += usuario.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(u => u.Id == usuario.Id);
                if (entity == null) throw new Exception("Usuário não encontrado!");
                adapta(usuario, entity);
                entity.PropertyChanged += usuario.EntityChanged;
            }
        }

        public void ExcluiUsuario(int idUsuario)
        {
            var table = Db.GetTable<UsuarioEntity>();
            var entity = table.FirstOrDefault(u => u.Id == idUsuario);
            // A missing Id throws; an existing row is only queued for deletion until the caller
            // submits.
            if (entity == null) throw new Exception("Usuário não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Copies every field but Id, the password as it stands in the BO included.
        /// </summary>
        private void adapta(UsuarioBO bo, UsuarioEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Senha = bo.Senha;
            entity.Ativo = bo.Ativo;
            entity.IdPerfil = bo.IdPerfil;
            entity.Email = bo.Email;
            entity.IdUsuarioGestor = bo.IdUsuarioGestor;
            entity.ValorAlcadaCompras = bo.ValorAlcadaCompras;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
