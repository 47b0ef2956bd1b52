/*
 * Decides whether an accounting entry dated on a given day may still be posted, and throws an
 * exception saying that day's accounts are already closed when it may not. Each Valida overload
 * gets a user: passed in, looked up by id, or taken from the session. It accepts the date if the
 * date falls after the closing date read from system parameters, if the user's profile holds a
 * given feature permission, or if the user has a current temporary authorization covering the
 * date. Three overloads also accept any entry flagged as a forecast. The closing date is fetched
 * on first use and then cached for the instance.
 */
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using Domain.service;
using System;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{ 
    public class LancamentoContabilValidator : BasicService
    {
        /// <summary>
        /// Cache for DataDeEncerramento; it stays null until the parameter has been read
        /// successfully.
        /// </summary>
        private DateTime? dataDeEncerramento;
        private DateTime DataDeEncerramento
        {
            get
            {
                if (dataDeEncerramento.HasValue)
                    return dataDeEncerramento.Value;
                else
                {
                    // Read lazily on first access; if the parameter is absent the field stays
                    // null, so every later access queries the repository again before throwing.
                    dataDeEncerramento = repositorio.ParametrosDeSistema.ValorDeParametroAsNullableDateTime("DATA_FECHAMENTO_CONTABIL");

                    if (!dataDeEncerramento.HasValue)
                        throw new Exception("Data de encerramento contábil não encontrada!");

                    return dataDeEncerramento.Value;
                }
            }
        }

        public LancamentoContabilValidator(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public void Valida(DateTime dataDeReferencia, UsuarioDTO usuario, bool isPrevisao)
        {
            // Conditions short-circuit left to right, so the closing-date lookup runs first and a
            // missing parameter throws even when isPrevisao is true.
            if ((isDentroDoPrazo(dataDeReferencia) || isPermitidoForaDoPrazo(usuario) || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(dataDeReferencia, usuario)) || isPrevisao)
                return;

            throw new Exception(string.Format("A contabilidade de {0:dd/MM/yyyy} já está encerrada!", dataDeReferencia));
        }

        public void Valida(DateTime? dataDeReferencia, UsuarioDTO usuario, bool isPrevisao)
        {
            // A null date skips validation entirely.
            if (!dataDeReferencia.HasValue)
                return;

            if ((isDentroDoPrazo(dataDeReferencia.Value) || isPermitidoForaDoPrazo(usuario) || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(dataDeReferencia.Value, usuario)) || isPrevisao)
                return;


            throw new Exception(string.Format("A contabilidade de {0:dd/MM/yyyy} já está encerrada!", dataDeReferencia));
        }

        public void Valida(DateTime dataDeReferencia, int idUsuario, bool isPrevisao)
        {
            var usuario = repositorio.Usuarios.Consulta(idUsuario);
            // An id with no matching user skips validation rather than failing.
            if (usuario == null)
                return;

            if ((isDentroDoPrazo(dataDeReferencia) || isPermitidoForaDoPrazo(usuario) || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(dataDeReferencia, usuario)) || isPrevisao)
                return;

            throw new Exception(string.Format("A contabilidade de {0:dd/MM/yyyy} já está encerrada!", dataDeReferencia));
        }

        public void Valida(DateTime dataDeReferencia)
        {
            // This overload takes no forecast flag, so only the date, the permission or a
            // temporary authorization can let the entry through.
            var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
            if ((isDentroDoPrazo(dataDeReferencia) || isPermitidoForaDoPrazo(usuario) || isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(dataDeReferencia, usuario)))
                return;

            throw new Exception(string.Format("A contabilidade de {0:dd/MM/yyyy} já está encerrada!", dataDeReferencia));
        }

        private bool isDentroDoPrazo(DateTime dataDeReferencia)
        {
            // The date must be strictly later than the closing date: with closing 31/03, a
            // reference of 31/03 compares to 0 and counts as closed, while 01/04 passes.
            return (DateTime.Compare(dataDeReferencia, DataDeEncerramento) > 0);
        }

        private bool isPermitidoForaDoPrazo(UsuarioDTO usuario)
        {
            // The permission is checked by profile, not by individual user, and any non-null
            // result grants it.
            var usuarioPermitido = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 703);
            return (usuarioPermitido != null);
        }

        private bool isPermitidoForaDoPrazo(UsuarioBO usuario)
        {
            var usuarioPermitido = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 703);
            return (usuarioPermitido != null);
        }

        private bool isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(DateTime dataDeReferencia, UsuarioDTO usuario)
        {
            var autorizacoes = repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesVigentes(usuario.Id);
            // Only authorizations listed as current for the user count, and the date must lie
            // within one's start and end, both inclusive; a range of 10/03 to 20/03 admits 20/03
            // but not 21/03.
            if (!autorizacoes.Any())
                return false;
            
            else if (!autorizacoes.Any(a => a.DataDeReferenciaInicial <= dataDeReferencia && a.DataDeReferenciaFinal >= dataDeReferencia))
            {
                return false;
            }
            return true;
        }

        private bool isPossuiAutorizacaoTemporariaParaLancarForaDoPrazo(DateTime dataDeReferencia, UsuarioBO usuario)
        {
            var autorizacoes = repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesVigentes(usuario.Id);
            // Same inclusive date-range rule as the UsuarioDTO overload.
            if (!autorizacoes.Any())
                return false;

            else if (!autorizacoes.Any(a => a.DataDeReferenciaInicial <= dataDeReferencia && a.DataDeReferenciaFinal >= dataDeReferencia))
            {
                return false;
            }
            return true;
        }
    }
}
