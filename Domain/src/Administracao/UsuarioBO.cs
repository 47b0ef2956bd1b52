/*
 * Holds a user account and its profile link. The PerfilBO is loaded lazily from the repository and
 * cached until IdPerfil changes. Atualiza copies every editable field and the TimeStamp from a
 * UsuarioDTO through the notifying setters, so an unchanged IdPerfil keeps the cached profile.
 */
using DataTransfer.DTO;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class UsuarioBO : BasicBO
    {
        #region Campos

        private int idPerfil;
        /// <summary>
        /// Caches the profile loaded for idPerfil. Null means it has not been loaded yet or was
        /// dropped by a change of IdPerfil.
        /// </summary>
        private PerfilBO perfil;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String nome;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String senha;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean ativo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String email;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idUsuarioGestor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal valorAlcadaCompras;

        #endregion Campos

        #region Propriedades

        public String Nome
        {
            get { return nome; }
            set { if (String.Equals(nome, value, StringComparison.Ordinal)) return; nome = value; Notifique("Nome"); }
        }

        public String Senha
        {
            get { return senha; }
            set { if (String.Equals(senha, value, StringComparison.Ordinal)) return; senha = value; Notifique("Senha"); }
        }

        public Boolean Ativo
        {
            get { return ativo; }
            set { if (ativo == value) return; ativo = value; Notifique("Ativo"); }
        }

        public Int32 IdPerfil
        {
            set
            {
                if (idPerfil == value) return;
                // The cache is cleared before the notifications, so a handler that reads Perfil
                // during them gets the new profile. PropertyChanged.Fody also raises them right
                // after idPerfil is stored, so the clear comes before the store.
                perfil = null;
                idPerfil = value;
                // Perfil is notified as well, because the computed Perfil value changes whenever
                // the id does.
                Notifique("Perfil");
                Notifique("IdPerfil");
            }

            get { return idPerfil; }
        }

        public String Email
        {
            get { return email; }
            set { if (String.Equals(email, value, StringComparison.Ordinal)) return; email = value; Notifique("Email"); }
        }

        public Int32? IdUsuarioGestor
        {
            get { return idUsuarioGestor; }
            set { if (Object.Equals(idUsuarioGestor, value)) return; idUsuarioGestor = value; Notifique("IdUsuarioGestor"); }
        }

        public Decimal ValorAlcadaCompras
        {
            get { return valorAlcadaCompras; }
            set { if (Object.Equals(valorAlcadaCompras, value)) return; valorAlcadaCompras = value; Notifique("ValorAlcadaCompras"); }
        }

        /// <summary>
        /// Read-only and derived from idPerfil. It has no setter and no notification of its own
        /// beyond the one raised from IdPerfil.
        /// </summary>
        public PerfilBO Perfil
        {
            get
            {
                if (perfil != null)
                    return perfil;

                // The lookup goes through this.repositorio, so a repository must be set before the
                // first read. An unknown id throws and leaves perfil null, so the next read
                // queries again.
                perfil = this.repositorio.Perfis.ConsultaPerfil(idPerfil);
                if (perfil == null)
                    throw new Exception("Perfil não encontrado!");
                // The loaded profile is given this user's repository, which its permission flags
                // use for their lookups.
                perfil.Repositorio = this.repositorio;
                return perfil;
            }
        }

        #endregion Propriedades

        /// <summary>
        /// A null usuarioDTO throws before any field changes. Id and Repositorio are not touched.
        /// </summary>
        public void Atualiza(UsuarioDTO usuarioDTO)
        {
            Ativo = usuarioDTO.Ativo;
            Email = usuarioDTO.Email;
            IdPerfil = usuarioDTO.IdPerfil;
            IdUsuarioGestor = usuarioDTO.IdUsuarioGestor;
            Nome = usuarioDTO.Nome;
            Senha = usuarioDTO.Senha;
            TimeStamp = usuarioDTO.TimeStamp;
            ValorAlcadaCompras = usuarioDTO.ValorAlcadaCompras;
        }

        /// <summary>
        /// Goes through the Senha setter, so the value is stored exactly as given and notifies only
        /// if it differs from the current one.
        /// </summary>
        public void AlteraSenha(string senha)
        {
            Senha = senha;
        }
    }
}
