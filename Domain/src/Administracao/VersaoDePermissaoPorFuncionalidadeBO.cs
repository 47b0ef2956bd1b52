/*
 * Records one version of the per-feature permission set: when it was made and, optionally, which
 * user made it. PermissaoPorFuncionalidadeBuilder stamps every permission it builds with this
 * object's Id and Repositorio.
 */
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class VersaoDePermissaoPorFuncionalidadeBO : BasicBO
    {
        #region Campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataEHora;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idUsuario;

        #endregion Campos

        #region Propriedades

        public DateTime DataEHora
        {
            get { return dataEHora; }
            set { if (DateTime.Equals(dataEHora, value)) return; dataEHora = value; Notifique("DataEHora"); }
        }

        public Int32? IdUsuario
        {
            get { return idUsuario; }
            set { if (Object.Equals(idUsuario, value)) return; idUsuario = value; Notifique("IdUsuario"); }
        }

        #endregion Propriedades
    }
}
