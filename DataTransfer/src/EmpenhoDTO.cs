/*
 * Carries an Empenho record of a company: identifiers, number strings, validity dates and money
 * amounts for parts and for services. Each kind of amount is split into the committed value, the
 * value already taken by orders and the value in notes. SaldoPecas and SaldoServicos are committed
 * minus ordered and have no fields. Each setter that feeds one of them notifies the derived
 * balance first and then its own property. The note totals feed neither balance and notify only
 * themselves. As in the other setters, storage and notification are skipped when the value is
 * unchanged.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class EmpenhoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 id;
        public Int32 Id { get => this.id; set { if (this.id==value) return; this.id=value; this.NotifyChanged((PropertyNames.Id)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Byte[] timeStamp;
        public Byte[] TimeStamp { get => this.timeStamp; set { if (Object.Equals( this.timeStamp, value)) return; this.timeStamp=value; this.NotifyChanged((PropertyNames.TimeStamp)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 idEmpresa;
        public Int32 IdEmpresa { get => this.idEmpresa; set { if (this.idEmpresa==value) return; this.idEmpresa=value; this.NotifyChanged((PropertyNames.IdEmpresa)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String numeroEmpenho;
        public String NumeroEmpenho { get => this.numeroEmpenho; set { if (String.Equals( this.numeroEmpenho, value, StringComparison.Ordinal)) return; this.numeroEmpenho=value; this.NotifyChanged((PropertyNames.NumeroEmpenho)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String numeroDotacao;
        public String NumeroDotacao { get => this.numeroDotacao; set { if (String.Equals( this.numeroDotacao, value, StringComparison.Ordinal)) return; this.numeroDotacao=value; this.NotifyChanged((PropertyNames.NumeroDotacao)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime dataInicioVigencia;
        /// <summary>
        /// DateTime.Equals compares only Ticks and ignores Kind, so reassigning the same tick count
        /// with a different Kind is not treated as a change.
        /// </summary>
        public DateTime DataInicioVigencia { get => this.dataInicioVigencia; set { if (DateTime.Equals( this.dataInicioVigencia, value)) return; this.dataInicioVigencia=value; this.NotifyChanged((PropertyNames.DataInicioVigencia)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime dataTerminoVigencia;
        public DateTime DataTerminoVigencia { get => this.dataTerminoVigencia; set { if (DateTime.Equals( this.dataTerminoVigencia, value)) return; this.dataTerminoVigencia=value; this.NotifyChanged((PropertyNames.DataTerminoVigencia)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorPecas;
        /// <summary>
        /// Raising SaldoPecas here lets bound views recompute the balance when the committed parts
        /// value moves.
        /// </summary>
        public Decimal ValorPecas { get => this.valorPecas; set { if (Decimal.Equals( this.valorPecas, value)) return; this.valorPecas=value; this.NotifyChanged((PropertyNames.SaldoPecas)); this.NotifyChanged((PropertyNames.ValorPecas)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorServicos;
        /// <summary>
        /// Mirrors ValorPecas for services: SaldoServicos is notified before ValorServicos.
        /// </summary>
        public Decimal ValorServicos { get => this.valorServicos; set { if (Decimal.Equals( this.valorServicos, value)) return; this.valorServicos=value; this.NotifyChanged((PropertyNames.SaldoServicos)); this.NotifyChanged((PropertyNames.ValorServicos)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeDaEmpresa;
        public String NomeDaEmpresa { get => this.nomeDaEmpresa; set { if (String.Equals( this.nomeDaEmpresa, value, StringComparison.Ordinal)) return; this.nomeDaEmpresa=value; this.NotifyChanged((PropertyNames.NomeDaEmpresa)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorOrdensPecas;
        /// <summary>
        /// This is the other operand of SaldoPecas, so a change in the ordered parts value also
        /// shifts the balance and is announced for it.
        /// </summary>
        public Decimal ValorOrdensPecas { get => this.valorOrdensPecas; set { if (Decimal.Equals( this.valorOrdensPecas, value)) return; this.valorOrdensPecas=value; this.NotifyChanged((PropertyNames.SaldoPecas)); this.NotifyChanged((PropertyNames.ValorOrdensPecas)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorOrdensServicos;
        public Decimal ValorOrdensServicos { get => this.valorOrdensServicos; set { if (Decimal.Equals( this.valorOrdensServicos, value)) return; this.valorOrdensServicos=value; this.NotifyChanged((PropertyNames.SaldoServicos)); this.NotifyChanged((PropertyNames.ValorOrdensServicos)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorNotasPecas;
        /// <summary>
        /// Unlike the order totals, note totals are not part of either balance, so only this
        /// property is notified.
        /// </summary>
        public Decimal ValorNotasPecas { get => this.valorNotasPecas; set { if (Decimal.Equals( this.valorNotasPecas, value)) return; this.valorNotasPecas=value; this.NotifyChanged((PropertyNames.ValorNotasPecas)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorNotasServicos;
        public Decimal ValorNotasServicos { get => this.valorNotasServicos; set { if (Decimal.Equals( this.valorNotasServicos, value)) return; this.valorNotasServicos=value; this.NotifyChanged((PropertyNames.ValorNotasServicos)); }}

        /// <summary>
        /// Committed parts value minus parts already ordered. For example, ValorPecas 1000 and
        /// ValorOrdensPecas 350 give 650. Nothing clamps the result, so orders above the committed
        /// value give a negative balance: 300 minus 450 gives -150.
        /// </summary>
        public Decimal SaldoPecas
        {
            get
            {
                return this.ValorPecas - this.ValorOrdensPecas;
            }
        }

        /// <summary>
        /// Same formula for services, recomputed on every read from ValorServicos and
        /// ValorOrdensServicos.
        /// </summary>
        public Decimal SaldoServicos
        {
            get
            {
                return this.ValorServicos - this.ValorOrdensServicos;
            }
        }
    }
}
