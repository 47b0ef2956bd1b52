/*
 * Declares access to UsuarioBO: lookups by name, id, name plus password or session, plus delete,
 * save and several lists.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IUsuarioRepository
    {
        /// <summary>
        /// Consulta is overloaded on a string name and an int id, so the argument type picks the
        /// key.
        /// </summary>
        UsuarioBO Consulta(string nome);
        UsuarioBO Consulta(int idUsuario);
        UsuarioBO ConsultaUsuario(string nomeDoUsuario, string senhaDoUsuario);
        UsuarioBO ConsultaUsuarioDaSessao();
        void ExcluiUsuario(int id);
        List<UsuarioBO> ListaUsuarios(IEnumerable<int> idsUsuarios);
        List<UsuarioBO> ListaUsuarios();
        /// <summary>
        /// Unlike the other two lists, this one filters by a company id and an interface-element
        /// id.
        /// </summary>
        List<UsuarioBO> ListaUsuariosAtivosComPermissao(int idEmpresa, int idElementoDeInterface);
        void SalvaUsuario(UsuarioBO usuario);
    }
}
