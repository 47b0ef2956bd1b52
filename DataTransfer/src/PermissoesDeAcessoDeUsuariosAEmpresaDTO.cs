/*
 * Holds a company id and a list of Usuario rows, each flagging whether one user may access that
 * company, with a nullable permission id and a name. Both levels inherit DTOBase, so the outer
 * setters and each Usuario setter call OnPropertyChanged only when the value actually changes. A
 * listener on the outer object hears a list replacement but not a toggle on a row; to see that, it
 * must subscribe to each Usuario.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class PermissoesDeAcessoDeUsuariosAEmpresaDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<PermissoesDeAcessoDeUsuariosAEmpresaDTO.Usuario> usuarios;

        public int IdEmpresa
        {
            get { return this.idEmpresa; }

            set
            {
                if (this.idEmpresa == value)
                {
                    return;
                }
                this.idEmpresa = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
            }
        }

        public System.Collections.Generic.List<PermissoesDeAcessoDeUsuariosAEmpresaDTO.Usuario> Usuarios
        {
            get { return this.usuarios; }

            set
            {
                // Reference equality means editing rows or the list in place never raises
                // Usuarios; only assigning another list instance does.
                if (System.Object.Equals(this.usuarios, value))
                {
                    return;
                }
                this.usuarios = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Usuarios);
            }
        }

        public class Usuario : DTOBase
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool isAcessoPermitido;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idPermissao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idUsuario;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nome;

            /// <summary>
            /// Toggling from false to true notifies on this Usuario only; setting true again
            /// returns early.
            /// </summary>
            public bool IsAcessoPermitido
            {
                get { return this.isAcessoPermitido; }

                set
                {
                    if (this.isAcessoPermitido == value)
                    {
                        return;
                    }
                    this.isAcessoPermitido = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IsAcessoPermitido);
                }
            }

            public int? IdPermissao
            {
                get { return this.idPermissao; }

                set
                {
                    // Two nulls count as equal, so null to null stays silent, while going from 7
                    // to null notifies.
                    if (System.Nullable.Equals(this.idPermissao, value))
                    {
                        return;
                    }
                    this.idPermissao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdPermissao);
                }
            }

            public int IdUsuario
            {
                get { return this.idUsuario; }

                set
                {
                    if (this.idUsuario == value)
                    {
                        return;
                    }
                    this.idUsuario = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUsuario);
                }
            }

            public string Nome
            {
                get { return this.nome; }

                set
                {
                    // Ordinal and case-sensitive, so changing "x" to "X" notifies.
                    if (string.Equals(this.nome, value, System.StringComparison.Ordinal))
                    {
                        return;
                    }
                    this.nome = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }
        }
    }
}
