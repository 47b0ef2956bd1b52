/*
 * Serializable reconciliation record in which four decimal inputs feed three read-only totals
 * computed on every read. Each input setter raises change notifications for the totals it affects
 * as well as for itself, so bound views refresh derived columns that are never stored. Only the id
 * and the four inputs are serialized.
 */
using Constants;
using Infra.TypeExtension;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    [DataContract(Name = "DC057", Namespace = "")]
    public class ConciliacaoDeFornecedorDTO : DTOBase
    {
        [DataMember(Name = "A")]
        public Int32 IdFornecedor
        {
            get => idFornecedor;
            set
            {
                if (idFornecedor != value)
                {
                    idFornecedor = value;
                    this.OnPropertyChanged(nameof(IdFornecedor));
                }
            }
        }

        [DataMember(Name = "B")]
        public Decimal Provisoes
        {
            get => provisoes;
            set
            {
                if (provisoes != value)
                {
                    provisoes = value;
                    // Dependent totals are announced before the property itself, and since they
                    // are computed from fields, the field must already hold the new value at this
                    // point. A new total built on this input needs its own notification added
                    // here, or bound views keep showing a stale figure.
                    this.OnPropertyChanged(nameof(SaldoContabil));
                    this.OnPropertyChanged(nameof(Diferenca));
                    this.OnPropertyChanged(nameof(Provisoes));
                }
            }
        }

        [DataMember(Name = "C")]
        public Decimal Baixas
        {
            get => baixas;
            set
            {
                if (baixas != value)
                {
                    baixas = value;
                    this.OnPropertyChanged(nameof(SaldoContabil));
                    this.OnPropertyChanged(nameof(Diferenca));
                    this.OnPropertyChanged(nameof(Baixas));
                }
            }
        }

        [DataMember(Name = "D")]
        public Decimal ContasAPagar
        {
            get => contasAPagar;
            set
            {
                if (contasAPagar != value)
                {
                    contasAPagar = value;
                    this.OnPropertyChanged(nameof(SaldoFinanceiro));
                    this.OnPropertyChanged(nameof(Diferenca));
                    this.OnPropertyChanged(nameof(ContasAPagar));
                }
            }
        }

        [DataMember(Name = "E")]
        public Decimal Pagamentos
        {
            get => pagamentos;
            set
            {
                if (pagamentos != value)
                {
                    pagamentos = value;
                    this.OnPropertyChanged(nameof(SaldoFinanceiro));
                    this.OnPropertyChanged(nameof(Diferenca));
                    this.OnPropertyChanged(nameof(Pagamentos));
                }
            }
        }

        /// <summary>
        /// Carries no DataMember, so it is never serialized and is computed from the deserialized
        /// inputs on each read.
        /// </summary>
        public Decimal SaldoContabil
        {
            get => Provisoes - Baixas;
        }

        public Decimal SaldoFinanceiro
        {
            get => ContasAPagar - Pagamentos;
        }

        public Decimal Diferenca
        {
            // Example: Provisoes 500 and Baixas 200 give SaldoContabil 300, and ContasAPagar 450
            // and Pagamentos 100 give SaldoFinanceiro 350. Diferenca is then 350 − 300 = 50, which
            // is positive when the financial balance exceeds the accounting one.
            get => SaldoFinanceiro - SaldoContabil;
        }
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal provisoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal baixas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal contasAPagar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal pagamentos;
    }
}
