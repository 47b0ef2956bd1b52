/*
 * Represents an access profile whose permission flags are answered by asking the repository
 * whether a permission row exists for this profile's Id and a fixed interface-element id. Nothing
 * is cached, so every read of a flag runs a new lookup.
 */
using DataTransfer.DTO;
using Domain.dto;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class PerfilBO : BasicBO
    {
        #region Campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String nome;

        #endregion Campos

        #region Propriedades

        public String Nome
        {
            get { return nome; }
            set { if (String.Equals(nome, value, StringComparison.Ordinal)) return; nome = value; Notifique("Nome"); }
        }

        public Boolean IsPermitidoLancamentoParaAnosAgricolasInativos
        {
            get { return isPossuiPermissao(192); }
        }


        public Boolean IsPermitidaAprovacaoDeRequisicaoDeCompra
        {
            get { return isPossuiPermissao(36); }
        }

        public Boolean IsPermitidaAprovacaoDeOrdemDeCompra
        {
            get { return isPossuiPermissao(37); }
        }

        public bool IsPermitidoMovimentarAdiantamentosEmDataAnteriorAUltimaBaixa
        {
            get { return isPossuiPermissao(999); }
        }

        #endregion Propriedades

        /// <summary>
        /// Copies only the name and the TimeStamp from the DTO. Id and Repositorio stay as they
        /// were.
        /// </summary>
        public void Atualiza(PerfilDTO perfilDTO)
        {
            this.Nome = perfilDTO.Nome;
            TimeStamp = perfilDTO.TimeStamp;
        }

        /// <summary>
        /// Any exception, including a null repositorio, becomes false, so a failed lookup reads the
        /// same as a denied permission.
        /// </summary>
        private bool isPossuiPermissao(int idElementoDeInterface)
        {
            try
            {
                return repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(this.Id, idElementoDeInterface) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
