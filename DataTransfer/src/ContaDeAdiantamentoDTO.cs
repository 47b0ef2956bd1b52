/*
 * Carries an advance account with its holder, supplier, company and ledger account identifiers,
 * display names and the current balance. Each setter returns early when the new value equals the
 * stored one. Otherwise it stores the value and calls NotifyChanged with the matching
 * PropertyNames entry. Situacao is computed from Ativa and has no field of its own, so the Ativa
 * setter also raises the notification for Situacao, which keeps any bound view of the status text
 * in step.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ContaDeAdiantamentoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 id;
        public Int32 Id { get => this.id; set { if (this.id==value) return; this.id=value; this.NotifyChanged((PropertyNames.Id)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Byte[] timeStamp;
        /// <summary>
        /// Reference comparison: a different array holding the same bytes is treated as a change.
        /// </summary>
        public Byte[] TimeStamp { get => this.timeStamp; set { if (Object.Equals( this.timeStamp, value)) return; this.timeStamp=value; this.NotifyChanged((PropertyNames.TimeStamp)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Nullable<Int32> idTitular;
        /// <summary>
        /// Nullable.Equals treats two nulls as equal and a null against a value as different, so
        /// changing null to 0 raises a notification.
        /// </summary>
        public Nullable<Int32> IdTitular { get => this.idTitular; set { if (Nullable.Equals( this.idTitular, value)) return; this.idTitular=value; this.NotifyChanged((PropertyNames.IdTitular)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeFantasiaDoFornecedor;
        /// <summary>
        /// The comparison is ordinal, checking character by character with no culture or case
        /// folding, so changing only the letter case, such as "abc" to "ABC", raises a
        /// notification.
        /// </summary>
        public String NomeFantasiaDoFornecedor { get => this.nomeFantasiaDoFornecedor; set { if (String.Equals( this.nomeFantasiaDoFornecedor, value, StringComparison.Ordinal)) return; this.nomeFantasiaDoFornecedor=value; this.NotifyChanged((PropertyNames.NomeFantasiaDoFornecedor)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String cnpjDoFornecedor;
        public String CnpjDoFornecedor { get => this.cnpjDoFornecedor; set { if (String.Equals( this.cnpjDoFornecedor, value, StringComparison.Ordinal)) return; this.cnpjDoFornecedor=value; this.NotifyChanged((PropertyNames.CnpjDoFornecedor)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String cpfDoFornecedor;
        public String CpfDoFornecedor { get => this.cpfDoFornecedor; set { if (String.Equals( this.cpfDoFornecedor, value, StringComparison.Ordinal)) return; this.cpfDoFornecedor=value; this.NotifyChanged((PropertyNames.CpfDoFornecedor)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 idEmpresa;
        /// <summary>
        /// IdEmpresa and IdContaContabil are plain Int32, so 0 is the unset default; unlike
        /// IdTitular they have no null state.
        /// </summary>
        public Int32 IdEmpresa { get => this.idEmpresa; set { if (this.idEmpresa==value) return; this.idEmpresa=value; this.NotifyChanged((PropertyNames.IdEmpresa)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 idContaContabil;
        public Int32 IdContaContabil { get => this.idContaContabil; set { if (this.idContaContabil==value) return; this.idContaContabil=value; this.NotifyChanged((PropertyNames.IdContaContabil)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean ativa;
        /// <summary>
        /// Situacao is notified before Ativa, and both fire only when the flag actually flips. For
        /// example, false to true turns Situacao from "INATIVA" into "ATIVA".
        /// </summary>
        public Boolean Ativa { get => this.ativa; set { if (this.ativa==value) return; this.ativa=value; this.NotifyChanged((PropertyNames.Situacao)); this.NotifyChanged((PropertyNames.Ativa)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String razaoSocialDaEmpresa;
        public String RazaoSocialDaEmpresa { get => this.razaoSocialDaEmpresa; set { if (String.Equals( this.razaoSocialDaEmpresa, value, StringComparison.Ordinal)) return; this.razaoSocialDaEmpresa=value; this.NotifyChanged((PropertyNames.RazaoSocialDaEmpresa)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeDaEmpresa;
        public String NomeDaEmpresa { get => this.nomeDaEmpresa; set { if (String.Equals( this.nomeDaEmpresa, value, StringComparison.Ordinal)) return; this.nomeDaEmpresa=value; this.NotifyChanged((PropertyNames.NomeDaEmpresa)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String classificacao;
        public String Classificacao { get => this.classificacao; set { if (String.Equals( this.classificacao, value, StringComparison.Ordinal)) return; this.classificacao=value; this.NotifyChanged((PropertyNames.Classificacao)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeDaContaContabil;
        public String NomeDaContaContabil { get => this.nomeDaContaContabil; set { if (String.Equals( this.nomeDaContaContabil, value, StringComparison.Ordinal)) return; this.nomeDaContaContabil=value; this.NotifyChanged((PropertyNames.NomeDaContaContabil)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal saldoAtual;
        /// <summary>
        /// Decimal.Equals compares numeric value and ignores scale, so replacing 10.0 with 10.00 is
        /// not a change and raises nothing.
        /// </summary>
        public Decimal SaldoAtual { get => this.saldoAtual; set { if (Decimal.Equals( this.saldoAtual, value)) return; this.saldoAtual=value; this.NotifyChanged((PropertyNames.SaldoAtual)); }}

        /// <summary>
        /// Read-only text form of Ativa. It never raises its own notification and depends on the
        /// Ativa setter for that.
        /// </summary>
        public String Situacao
        {
            get
            {
                return this.Ativa ? "ATIVA" : "INATIVA";
            }
        }
    }
}
