/*
 * Holds one approval request as a business object that raises change notices: the company and user
 * that asked for it, when it was asked, which operation it covers, an optional source id, a
 * free-form data string, and the evaluation outcome with evaluator, date and justification. Each
 * setter stores a value only when it differs from the current one, then raises notices through the
 * inherited OnPropertyChanged, including notices for the derived Is* flags that read the changed
 * code. The requesting user is loaded lazily from the inherited repositorio and cached until the
 * requester id changes. Atualiza copies a DTO in: only the evaluation fields for an existing
 * record, or every field for a new one.
 */
using System;
using System.Diagnostics;
using Constants.Enums;
using Infra;
using DataTransfer.DTO;
using VO = Constants.VO;

namespace Domain.Administracao
{
    public class AprovacaoBO : BasicBO
    {
        /// <summary>
        /// Backing id for the requester, kept apart from the cached user below so the user can be
        /// reloaded when the id changes.
        /// </summary>
        private int idUsuarioSolicitante;
        /// <summary>
        /// Filled by UsuarioSolicitante on first read and reset to null whenever
        /// IdUsuarioSolicitante takes a new value.
        /// </summary>
        private UsuarioBO usuarioSoliciante;

        /// <summary>
        /// DebuggerBrowsable(Never) hides this backing field in the debugger so only the property
        /// shows; the other hidden fields here work the same way.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        public int IdEmpresa
        {
            get => idEmpresa;
            set
            {
                // Returns early on an equal value, so assigning the same company id again raises
                // no notice.
                if (idEmpresa == value) return;
                idEmpresa = value;
                this.OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }
        public int IdUsuarioSolicitante {
            get {
                return this.idUsuarioSolicitante;
            }
            set {

                if (this.idUsuarioSolicitante == value)
                    return;
                this.idUsuarioSolicitante = value;
                this.usuarioSoliciante = null;
                // The cached user is cleared before both notices, and the derived
                // UsuarioSolicitante is announced before the id itself.
                this.OnPropertyChanged(JsonLabels.UsuarioSolicitante);
                this.OnPropertyChanged(JsonLabels.IdUsuarioSolicitante);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDaSolicitacao;
        public DateTime DataDaSolicitacao
        {
            get => dataDaSolicitacao;
            set
            {
                // DateTime.Equals compares ticks only, so two values for the same instant with a
                // different Kind count as equal and raise no notice.
                if (DateTime.Equals(dataDaSolicitacao, value)) return;
                dataDaSolicitacao = value;
                this.OnPropertyChanged(JsonLabels.DataDaSolicitacao);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int codigoDaOperacao;
        public int CodigoDaOperacao
        {
            get => codigoDaOperacao;
            set
            {
                if (codigoDaOperacao == value) return;
                codigoDaOperacao = value;
                // Every Is* operation flag is computed from CodigoDaOperacao, so each one is
                // announced ahead of the code itself, and a bound listener rereads it after the
                // code has already changed.
                this.OnPropertyChanged(JsonLabels.IsAlteracaoDeVencimentoDeContaAPagar);
                this.OnPropertyChanged(JsonLabels.IsAlteracaoDeVencimentoDeContaAReceber);
                this.OnPropertyChanged(JsonLabels.IsAlteracaoDeDuplicatasDeFaturaDeVenda);
                this.OnPropertyChanged(JsonLabels.IsAlteracaoDeDuplicatasDeNFDeVenda);
                this.OnPropertyChanged(JsonLabels.IsAjusteDeEstoque);
                this.OnPropertyChanged(JsonLabels.IsCompraSemOrdem);
                this.OnPropertyChanged(JsonLabels.IsMedicaoAcimaDaContratada);
                this.OnPropertyChanged(JsonLabels.IsPagamentoDeTituloComAcrescimo);
                this.OnPropertyChanged(JsonLabels.CodigoDaOperacao);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idOrigem;
        public int? IdOrigem
        {
            get => idOrigem;
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus 0 as different, so
                // clearing the origin from 0 to null does raise a notice.
                if (Nullable.Equals<int>(idOrigem, value)) return;
                idOrigem = value;
                this.OnPropertyChanged(JsonLabels.IdOrigem);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string dados;
        public string Dados
        {
            get => dados;
            set
            {
                // The comparison is ordinal and case-sensitive: changing "abc" to "ABC" counts as
                // a change, while null to null does not.
                if (String.Equals(dados, value, StringComparison.Ordinal)) return;
                dados = value;
                this.OnPropertyChanged(JsonLabels.Dados);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int codigoDaSituacao;
        public int CodigoDaSituacao
        {
            get => codigoDaSituacao;
            set
            {
                if (codigoDaSituacao == value) return;
                codigoDaSituacao = value;
                // The four situation flags are derived from CodigoDaSituacao and are announced
                // ahead of it, in the same way as the operation code setter.
                this.OnPropertyChanged(JsonLabels.IsPendente);
                this.OnPropertyChanged(JsonLabels.IsAprovada);
                this.OnPropertyChanged(JsonLabels.IsIndeferida);
                this.OnPropertyChanged(JsonLabels.IsCancelada);
                this.OnPropertyChanged(JsonLabels.CodigoDaSituacao);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUsuarioAvaliador;
        public int? IdUsuarioAvaliador
        {
            get => idUsuarioAvaliador;
            set
            {
                if (Nullable.Equals<int>(idUsuarioAvaliador, value)) return;
                idUsuarioAvaliador = value;
                this.OnPropertyChanged(JsonLabels.IdUsuarioAvaliador);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? dataDaAvaliacao;
        public DateTime? DataDaAvaliacao
        {
            get => dataDaAvaliacao;
            set
            {
                if (Nullable.Equals<DateTime>(dataDaAvaliacao, value)) return;
                dataDaAvaliacao = value;
                this.OnPropertyChanged(JsonLabels.DataDaAvaliacao);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string justificativa;
        public string Justificativa
        {
            get => justificativa;
            set
            {
                if (String.Equals(justificativa, value, StringComparison.Ordinal)) return;
                justificativa = value;
                this.OnPropertyChanged(JsonLabels.Justificativa);
            }
        }
        /// <summary>
        /// Lazily loads the requester through the inherited repositorio on first read and caches
        /// it. A null result throws with the requested id in the message and caches nothing, so the
        /// next read queries again.
        /// </summary>
        public UsuarioBO UsuarioSolicitante {
            get {
                if (this.usuarioSoliciante != null)
                    return this.usuarioSoliciante;
                this.usuarioSoliciante = this.repositorio.Usuarios.Consulta(this.idUsuarioSolicitante);
                if (this.usuarioSoliciante == null)
                    throw new Exception(string.Format("Usuário {0} não encontrado!", this.idUsuarioSolicitante));
                // A loaded user that has no repository gets this object's repository, so its own
                // lazy lookups can work; a repository it already has is kept.
                this.usuarioSoliciante.Repositorio = this.usuarioSoliciante.Repositorio ?? this.repositorio;
                return this.usuarioSoliciante;
            }
        }
        /// <summary>
        /// True only when the situation code equals the Pendente code; a code that matches none of
        /// the four situations leaves all four flags false.
        /// </summary>
        public bool IsPendente
        {
            get
            {
                return this.CodigoDaSituacao == VO.SituacaoDeAprovacaoVO.Pendente.Codigo;
            }
        }
        public bool IsAprovada
        {
            get
            {
                return this.CodigoDaSituacao == VO.SituacaoDeAprovacaoVO.Aprovada.Codigo;
            }
        }
        public bool IsIndeferida
        {
            get
            {
                return this.CodigoDaSituacao == VO.SituacaoDeAprovacaoVO.Indeferida.Codigo;
            }
        }
        public bool IsCancelada
        {
            get
            {
                return this.CodigoDaSituacao == VO.SituacaoDeAprovacaoVO.Cancelada.Codigo;
            }
        }
        /// <summary>
        /// Each operation flag compares CodigoDaOperacao with one OperacaoAAprovarVO code and is
        /// evaluated on every read, not stored.
        /// </summary>
        public bool IsAlteracaoDeVencimentoDeContaAPagar {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAPagar.Codigo;
            }
        }
        public bool IsAlteracaoDeVencimentoDeContaAReceber {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAReceber.Codigo;
            }
        }
        public bool IsAlteracaoDeDuplicatasDeFaturaDeVenda {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.AlteracaoDeDuplicatasDeFaturaDeVenda.Codigo;
            }
        }
        public bool IsAlteracaoDeDuplicatasDeNFDeVenda {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.AlteracaoDeDuplicatasDeNFDeVenda.Codigo;
            }
        }
        public bool IsAjusteDeEstoque {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.AjusteDeEstoque.Codigo;
            }
        }
        public bool IsCompraSemOrdem {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.CompraSemOrdem.Codigo;
            }
        }
        public bool IsMedicaoAcimaDaContratada {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.MedicaoAcimaDaContratada.Codigo;
            }
        }
        public bool IsPagamentoDeTituloComAcrescimo {
            get {
                return CodigoDaOperacao == VO.OperacaoAAprovarVO.PagamentoDeTituloComAcrescimo.Codigo;
            }
        }
        /// <summary>
        /// An Id above zero is treated as an existing request: only the situation, evaluation date
        /// and evaluator are taken, and the requester, operation, data and request date stay as
        /// they are.
        /// </summary>
        public void Atualiza(AprovacaoDTO aprovacaoDTO) {
            if (aprovacaoDTO.Id > 0) {
                CodigoDaSituacao = aprovacaoDTO.CodigoDaSituacao;
                DataDaAvaliacao = aprovacaoDTO.DataDaAvaliacao;
                // As in the branch below, a missing evaluator leaves IdUsuarioAvaliador null.
                IdUsuarioAvaliador = aprovacaoDTO.UsuarioAvaliador?.Id;
            }
            else {
                // For an Id of zero or below every field is copied; the DTO's Empresa and
                // UsuarioSolicitante must not be null here, because their Id is read without a
                // check.
                CodigoDaOperacao = aprovacaoDTO.CodigoDaOperacao;
                CodigoDaSituacao = aprovacaoDTO.CodigoDaSituacao;
                Dados = aprovacaoDTO.Dados;
                DataDaAvaliacao = aprovacaoDTO.DataDaAvaliacao;
                DataDaSolicitacao = aprovacaoDTO.DataDaSolicitacao;
                IdEmpresa = aprovacaoDTO.Empresa.Id;
                IdOrigem = aprovacaoDTO.IdOrigem;
                IdUsuarioAvaliador = aprovacaoDTO.UsuarioAvaliador?.Id;
                // Assigns through IdUsuarioSolicitante, so the change notice is raised and any
                // cached UsuarioSolicitante is cleared.
                IdUsuarioSolicitante = aprovacaoDTO.UsuarioSolicitante.Id;
                Justificativa = aprovacaoDTO.Justificativa;
            }
        }
    }
}
