/*
 * Holds one batch of receipts against receivables: the receipt rows, the receivables they settle,
 * the totals of each money component and, for the adjustment components, the ledger account each
 * is booked to. CalculaTotais sums every component over Recebimentos and derives
 * ValorParaRecebimento. Valida checks dates, signs, balances, the payee account and the match with
 * the financial movement, and calls ClassificacaoContabil.Valida for each adjustment whose total
 * is nonzero. The component checks run on the stored totals, so CalculaTotais must run first if
 * those totals are to reflect the current rows. Every setter of the outer class skips equal values
 * and raises PropertyChanged otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using DataTransfer.DTO;
using Infra.Type;
using Infra.TypeExtension;
using PropertyChanged;

namespace Domain.dto
{
    /// <summary>
    /// The data contract name and the one-letter member names are what appear in serialized form,
    /// so renaming a C# member is harmless, but changing any Name string changes the contract that
    /// both ends must share.
    /// </summary>
    [DataContract(Name = "DC120")]
    public class RecebimentoDeTitulosDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Every field carrying this attribute is hidden in the debugger's variable view, so only
        /// the matching property appears there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isConsolidado;

        /// <summary>
        /// The rows that CalculaTotais sums and that Valida checks one by one against
        /// TitulosRecebidos.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ExtendedBindingList<Domain.entity.RecebimentoDeTitulo> recebimentos;

        /// <summary>
        /// The receivables being settled; Valida finds each row's receivable here by Id and reads
        /// the latest DataEmissao from this list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Domain.entity.ContaAReceber> titulosRecebidos;

        private DateTime dataDeRecebimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaFavorecida;

        /// <summary>
        /// Valida compares this against ValorParaRecebimento only when it is above zero, so zero
        /// means no movement to match.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDaMovimentacaoFinanceira;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDoDocumentoBancario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDoCheque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorPrincipal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDosDescontos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDaMulta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDosJuros;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDeOutrosAcrescimos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDaVariacaoCambial;

        /// <summary>
        /// Set by CalculaTotais from the other component totals rather than summed directly from
        /// the rows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorParaRecebimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDaLiquidacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDaDotacao;
        
        /// <summary>
        /// One account classification per adjustment component; Valida checks a classification only
        /// when the matching total is nonzero, so each one may stay null while its component is
        /// zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassificacaoContabil classificacaoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassificacaoContabil classificacaoMulta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassificacaoContabil classificacaoJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassificacaoContabil classificacaoOutrosAcrescimos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassificacaoContabil classificacaoVariacaoCambial;

        /// <summary>
        /// The ledger account, business unit and cost center for one adjustment component, plus the
        /// flags saying which of the two the account requires. Unlike the outer class, its setters
        /// only store the value and raise no change notification.
        /// </summary>
        [DataContract(Name = "DC121")]
        public class ClassificacaoContabil : DTOBase
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string referencia;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idConta;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int codigoReduzidoDaConta;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaConta;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool exigeUnidadeDeNegocio;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool exigeCentroDeCustos;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idUnidadeDeNegocio;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaUnidadeDeNegocio;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idCentroDeCusto;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoCentroDeCusto;

            /// <summary>
            /// With EmitDefaultValue false, a null string is left out of the serialized data, and
            /// for the int and bool members below so are 0 and false.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public string Referencia
            {
                get
                {
                    return referencia;
                }
                set
                {
                    // Comparison is ordinal, so a value differing only in letter case counts as a
                    // change and is stored.
                    if (String.Equals(referencia, value, StringComparison.Ordinal)) return;
                    this.referencia = value;
                }
            }

            /// <summary>
            /// Valida treats 0 as no account chosen; 0 is also the value left out when serializing.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdConta
            {
                get
                {
                    return idConta;
                }
                set
                {
                    if (idConta == value) return;
                    this.idConta = value;
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int CodigoReduzidoDaConta
            {
                get
                {
                    return codigoReduzidoDaConta;
                }
                set
                {
                    if (codigoReduzidoDaConta == value) return;
                    this.codigoReduzidoDaConta = value;
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NomeDaConta
            {
                get
                {
                    return nomeDaConta;
                }
                set
                {
                    if (String.Equals(nomeDaConta, value, StringComparison.Ordinal)) return;
                    this.nomeDaConta = value;
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public bool ExigeUnidadeDeNegocio
            {
                get
                {
                    return exigeUnidadeDeNegocio;
                }
                set
                {
                    if (exigeUnidadeDeNegocio == value) return;
                    this.exigeUnidadeDeNegocio = value;
                }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public bool ExigeCentroDeCustos
            {
                get
                {
                    return exigeCentroDeCustos;
                }
                set
                {
                    if (exigeCentroDeCustos == value) return;
                    this.exigeCentroDeCustos = value;
                }
            }

            /// <summary>
            /// Valida treats both null and 0 as no business unit given.
            /// </summary>
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio
            {
                get
                {
                    return idUnidadeDeNegocio;
                }
                set
                {
                    if (Nullable.Equals(idUnidadeDeNegocio, value)) return;
                    this.idUnidadeDeNegocio = value;
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string NomeDaUnidadeDeNegocio
            {
                get
                {
                    return nomeDaUnidadeDeNegocio;
                }
                set
                {
                    if (String.Equals(nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal)) return;
                    this.nomeDaUnidadeDeNegocio = value;
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int? IdCentroDeCusto
            {
                get
                {
                    return idCentroDeCusto;
                }
                set
                {
                    if (Nullable.Equals(idCentroDeCusto, value)) return;
                    this.idCentroDeCusto = value;
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string NomeDoCentroDeCusto
            {
                get
                {
                    return nomeDoCentroDeCusto;
                }
                set
                {
                    if (String.Equals(nomeDoCentroDeCusto, value, StringComparison.Ordinal)) return;
                    this.nomeDoCentroDeCusto = value;
                }
            }

            /// <summary>
            /// Checks this classification against the supplied chart of accounts. The first three
            /// problems (no account, account not listed, account not analytic) throw at once. The
            /// business unit and cost center problems are gathered and thrown together as one
            /// exception with one line per problem.
            /// </summary>
            public void Valida(IEnumerable<ContaContabilDTO> contasContabeis)
            {
                var erros = new StringBuilder();
                // Reports the account as missing before any lookup, so a list that happens to
                // contain an account with Id 0 is never consulted for it.
                if (this.IdConta == 0) throw new Exception($"Conta para {this.Referencia} não informada!");
                // Takes the first account with a matching Id; any later duplicates are ignored.
                var conta = contasContabeis.Where(c => c.Id == this.IdConta).FirstOrDefault();
                // An empty list always ends here, so the Max call below never runs on an empty
                // sequence.
                if (conta == null) throw new Exception($"A conta informada para {this.Referencia} não consta no cadastro!");
                // An account counts as analytic only if its Grau equals the highest Grau in the
                // whole list. With grades running from 1 to 5, an account of grade 3 fails here
                // even if nothing sits beneath it.
                var grauMaximo = contasContabeis.Select(c => c.Grau).Max();
                if (conta.Grau < grauMaximo) throw new Exception($"A conta informada para {this.Referencia} não é analítica!");
                // A missing unit is reported only when the account requires a unit and does not
                // require a cost center. An account requiring both with no unit given produces no
                // unit error here; only the cost center rule below applies.
                if (conta.ExigeCentroDeCustos == false && conta.ExigeUnidadeDeNegocios &&
                    (!this.IdUnidadeDeNegocio.HasValue || this.IdUnidadeDeNegocio.Value == 0))
                {
                    erros.AppendLine($"Unidade de negócio para {this.Referencia} não informada!");
                }
                // A positive unit on an account that does not require one is rejected; null or 0
                // passes.
                if (conta.ExigeUnidadeDeNegocios == false && this.IdUnidadeDeNegocio.HasValue && this.IdUnidadeDeNegocio.Value > 0)
                {
                    erros.AppendLine($"Unidade de negócio desnecessária para {this.Referencia}!");
                }
                // A null or 0 cost center fails when the account requires one.
                if (conta.ExigeCentroDeCustos && (!this.IdCentroDeCusto.HasValue || this.IdCentroDeCusto.Value == 0))
                {
                    erros.AppendLine($"Centro de custos para {this.Referencia} não informado!");
                }
                // A positive cost center on an account that does not require one is rejected.
                if (conta.ExigeCentroDeCustos == false && this.IdCentroDeCusto.HasValue && this.IdCentroDeCusto.Value > 0)
                {
                    erros.AppendLine($"Centro de custos desnecessário para {this.Referencia}!");
                }
                // Each gathered message ends with a line break from AppendLine, so callers that
                // join several of these messages get one line per problem.
                if (erros.Length > 0) throw new Exception(erros.ToString());
            }
        }

        /// <summary>
        /// Unlike most members, this one is serialized even when false.
        /// </summary>
        [DataMember(Name = "A")]
        public bool IsConsolidado
        {
            get
            {
                return isConsolidado;
            }
            set
            {
                if (isConsolidado == value) return;
                this.isConsolidado = value;
                NotifyOfPropertyChange(nameof(IsConsolidado));
            }
        }

        [DataMember(Name="B", EmitDefaultValue=false)]
        public ExtendedBindingList<Domain.entity.RecebimentoDeTitulo> Recebimentos
        {
            get
            {
                return recebimentos;
            }
            set
            {
                // Assigning the instance already held raises nothing. Rows added to or removed
                // from the list never pass through this setter, so they raise no notification for
                // Recebimentos.
                if (Object.Equals(recebimentos, value)) return;
                this.recebimentos = value;
                NotifyOfPropertyChange(nameof(Recebimentos));
            }
        }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public List<Domain.entity.ContaAReceber> TitulosRecebidos
        {
            get
            {
                return titulosRecebidos;
            }
            set
            {
                if (Object.Equals(titulosRecebidos, value)) return;
                this.titulosRecebidos = value;
                NotifyOfPropertyChange(nameof(TitulosRecebidos));
            }
        }
        [DataMember(Name = "D")]
        public DateTime DataDeRecebimento
        {
            get
            {
                return dataDeRecebimento;
            }
            set
            {
                if (DateTime.Equals(dataDeRecebimento, value)) return;
                // The stored value is the result of ToUtc, while the early-return check above
                // compares the incoming value with the stored one.
                this.dataDeRecebimento = value.ToUtc();
                NotifyOfPropertyChange(nameof(DataDeRecebimento));
            }
        }
        
        [DataMember(Name = "E")]
        public int IdContaFavorecida
        {
            get
            {
                return idContaFavorecida;
            }
            set
            {
                if (idContaFavorecida == value) return;
                this.idContaFavorecida = value;
                NotifyOfPropertyChange(nameof(IdContaFavorecida));
            }
        }

        [DataMember(Name = "F")]
        public decimal ValorDaMovimentacaoFinanceira
        {
            get
            {
                return valorDaMovimentacaoFinanceira;
            }
            set
            {
                if (Decimal.Equals(valorDaMovimentacaoFinanceira, value)) return;
                this.valorDaMovimentacaoFinanceira = value;
                NotifyOfPropertyChange(nameof(ValorDaMovimentacaoFinanceira));
            }
        }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string NumeroDoDocumentoBancario
        {
            get
            {
                return numeroDoDocumentoBancario;
            }
            set
            {
                if (String.Equals(numeroDoDocumentoBancario, value, StringComparison.Ordinal)) return;
                this.numeroDoDocumentoBancario = value;
                NotifyOfPropertyChange(nameof(NumeroDoDocumentoBancario));
            }
        }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string NumeroDoCheque
        {
            get
            {
                return numeroDoCheque;
            }
            set
            {
                if (String.Equals(numeroDoCheque, value, StringComparison.Ordinal)) return;
                this.numeroDoCheque = value;
                NotifyOfPropertyChange(nameof(NumeroDoCheque));
            }
        }

        /// <summary>
        /// This total and the component totals below are normally filled by CalculaTotais from the
        /// rows, and each change raises its own notification.
        /// </summary>
        [DataMember(Name = "I")]
        public decimal ValorPrincipal
        {
            get
            {
                return valorPrincipal;
            }
            set
            {
                if (Decimal.Equals(valorPrincipal, value)) return;
                this.valorPrincipal = value;
                NotifyOfPropertyChange(nameof(ValorPrincipal));
            }
        }

        [DataMember(Name = "J")]
        public decimal ValorDosDescontos
        {
            get
            {
                return valorDosDescontos;
            }
            set
            {
                if (Decimal.Equals(valorDosDescontos, value)) return;
                this.valorDosDescontos = value;
                NotifyOfPropertyChange(nameof(ValorDosDescontos));
            }
        }

        [DataMember(Name = "K")]
        public decimal ValorDaMulta
        {
            get
            {
                return valorDaMulta;
            }
            set
            {
                if (Decimal.Equals(valorDaMulta, value)) return;
                this.valorDaMulta = value;
                NotifyOfPropertyChange(nameof(ValorDaMulta));
            }
        }

        [DataMember(Name = "L")]
        public decimal ValorDosJuros
        {
            get
            {
                return valorDosJuros;
            }
            set
            {
                if (Decimal.Equals(valorDosJuros, value)) return;
                this.valorDosJuros = value;
                NotifyOfPropertyChange(nameof(ValorDosJuros));
            }
        }

        [DataMember(Name = "M")]
        public decimal ValorDeOutrosAcrescimos
        {
            get
            {
                return valorDeOutrosAcrescimos;
            }
            set
            {
                if (Decimal.Equals(valorDeOutrosAcrescimos, value)) return;
                this.valorDeOutrosAcrescimos = value;
                NotifyOfPropertyChange(nameof(ValorDeOutrosAcrescimos));
            }
        }

        [DataMember(Name = "N")]
        public decimal ValorDaVariacaoCambial
        {
            get
            {
                return valorDaVariacaoCambial;
            }
            set
            {
                if (Decimal.Equals(valorDaVariacaoCambial, value)) return;
                this.valorDaVariacaoCambial = value;
                NotifyOfPropertyChange(nameof(ValorDaVariacaoCambial));
            }
        }

        /// <summary>
        /// Derived as principal minus discounts plus fine, interest, other additions and exchange
        /// variation; Valida compares it with ValorDaMovimentacaoFinanceira.
        /// </summary>
        [DataMember(Name = "O")]
        public decimal ValorParaRecebimento
        {
            get
            {
                return valorParaRecebimento;
            }
            set
            {
                if (Decimal.Equals(valorParaRecebimento, value)) return;
                this.valorParaRecebimento = value;
                NotifyOfPropertyChange(nameof(ValorParaRecebimento));
            }
        }

        [DataMember(Name = "P", EmitDefaultValue = false)]
        public string NumeroDaLiquidacao
        {
            get
            {
                return numeroDaLiquidacao;
            }
            set
            {
                if (String.Equals(numeroDaLiquidacao, value, StringComparison.Ordinal)) return;
                this.numeroDaLiquidacao = value;
                NotifyOfPropertyChange(nameof(NumeroDaLiquidacao));
            }
        }

        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public string NumeroDaDotacao
        {
            get
            {
                return numeroDaDotacao;
            }
            set
            {
                if (String.Equals(numeroDaDotacao, value, StringComparison.Ordinal)) return;
                this.numeroDaDotacao = value;
                NotifyOfPropertyChange(nameof(NumeroDaDotacao));
            }
        }

        /// <summary>
        /// The classification for ValorDosDescontos; the four that follow pair with the fine,
        /// interest, other additions and exchange variation totals in the same way.
        /// </summary>
        [DataMember(Name = "R", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoDesconto
        {
            get
            {
                return classificacaoDesconto;
            }
            set
            {
                if (Object.Equals(classificacaoDesconto, value)) return;
                this.classificacaoDesconto = value;
                NotifyOfPropertyChange(nameof(ClassificacaoDesconto));
            }
        }

        [DataMember(Name = "S", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoMulta
        {
            get
            {
                return classificacaoMulta;
            }
            set
            {
                if (Object.Equals(classificacaoMulta, value)) return;
                this.classificacaoMulta = value;
                NotifyOfPropertyChange(nameof(ClassificacaoMulta));
            }
        }

        [DataMember(Name = "T", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoJuros
        {
            get
            {
                return classificacaoJuros;
            }
            set
            {
                if (Object.Equals(classificacaoJuros, value)) return;
                this.classificacaoJuros = value;
                NotifyOfPropertyChange(nameof(ClassificacaoJuros));
            }
        }

        [DataMember(Name = "U", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoOutrosAcrescimos
        {
            get
            {
                return classificacaoOutrosAcrescimos;
            }
            set
            {
                if (Object.Equals(classificacaoOutrosAcrescimos, value)) return;
                this.classificacaoOutrosAcrescimos = value;
                NotifyOfPropertyChange(nameof(ClassificacaoOutrosAcrescimos));
            }
        }

        [DataMember(Name = "V", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoVariacaoCambial
        {
            get
            {
                return classificacaoVariacaoCambial;
            }
            set
            {
                if (Object.Equals(classificacaoVariacaoCambial, value)) return;
                this.classificacaoVariacaoCambial = value;
                NotifyOfPropertyChange(nameof(ClassificacaoVariacaoCambial));
            }
        }

        /// <summary>
        /// Recomputes every component total from the current rows, then the amount to receive. This
        /// should run after the rows change and before Valida.
        /// </summary>
        public void CalculaTotais()
        {
            // An empty Recebimentos list gives 0 for every total, while a null list makes
            // Enumerable.Sum throw ArgumentNullException.
            this.ValorPrincipal = this.Recebimentos.Sum(c => c.ValorPrincipal);
            this.ValorDosDescontos = this.Recebimentos.Sum(c => c.ValorDosDescontos);
            this.ValorDaMulta = this.Recebimentos.Sum(c => c.ValorDaMulta);
            this.ValorDosJuros = this.Recebimentos.Sum(c => c.ValorDosJuros);
            this.ValorDeOutrosAcrescimos = this.Recebimentos.Sum(c => c.ValorDeOutrosAcrescimos);
            this.ValorDaVariacaoCambial = this.Recebimentos.Sum(c => c.ValorDaVariacaoCambial);
            // Reads the totals set just above, so those lines must come first. Example: principal
            // 1000, discounts 50, fine 20, interest 10, other 0, variation 5 gives 1000 - 50 + 20
            // + 10 + 0 + 5 = 985.
            this.ValorParaRecebimento = this.ValorPrincipal - this.ValorDosDescontos + this.ValorDaMulta + this.ValorDosJuros
                + this.ValorDeOutrosAcrescimos + this.ValorDaVariacaoCambial;
        }

        /// <summary>
        /// Gathers every rule violation into one message and throws a single Exception if any was
        /// found. Some failures escape this gathering, such as an empty receivable list or a row
        /// with no unique receivable.
        /// </summary>
        public void Valida(IEnumerable<ContaContabilDTO> contasContabeis)
        {
            var erros = new StringBuilder();
            // The receipt date must not be earlier than the latest issue date among all the
            // receivables, not just the receivable of each row.
            var dataMaximaEmissao = this.TitulosRecebidos.Max(t => t.DataEmissao);
            if (this.DataDeRecebimento < dataMaximaEmissao) erros.AppendLine("Data de recebimento inferior à data de emissão!");
            // Checks each row's own ValorParaRecebimento, so one negative row is reported even
            // when the batch total is positive.
            var recebimentos = this.Recebimentos.Where(recebimento => recebimento.ValorParaRecebimento < 0.0m);
            if (recebimentos.Any()) erros.AppendLine("Recebimento(s) com valor negativo!");
            // Each row's principal must not exceed the principal still open on its receivable.
            foreach(var recebimento in this.Recebimentos ){
                // Single throws if no receivable, or more than one, has this Id. The call sits
                // outside any try, so that exception propagates directly instead of joining the
                // gathered messages.
                var titulo = TitulosRecebidos.Where(t => t.Id == recebimento.IdContaAReceber).Single();
                if (recebimento.ValorPrincipal > titulo.ValorPrincipalAReceber){
                    erros.AppendLine("Valor principal superior ao saldo a receber!");
                    // Stops at the first excess so the message is added once, however many rows
                    // exceed their balance.
                    break;
                }
            }
            if (this.IdContaFavorecida == 0) erros.AppendLine("Conta favorecida não informada!");
            // Example: a movement of 985 against an amount to receive of 980 fails; a movement of
            // 0 skips the check entirely.
            if (this.ValorDaMovimentacaoFinanceira > 0.0m && this.ValorParaRecebimento != this.ValorDaMovimentacaoFinanceira)
            {
                erros.AppendLine("Valor da baixa não corresponde ao valor do lançamento financeiro!");
            }
            // Each classification is checked only when its component total is nonzero. Its
            // exception message is added to the list, so one bad classification does not hide the
            // others.
            if (this.ValorDosDescontos != 0)
            {
                try {
                    // If the classification is null, the NullReferenceException is caught here too
                    // and its message joins the list.
                    this.ClassificacaoDesconto.Valida(contasContabeis);
                }
                catch(Exception e){
                    erros.Append(e.Message);
                }
            }
            if (this.ValorDaMulta != 0)
            {
                try {
                    this.ClassificacaoMulta.Valida(contasContabeis);
                }
                catch(Exception e){
                    erros.Append(e.Message);
                }
            }
            if (this.ValorDosJuros != 0)
            {
                try {
                    this.ClassificacaoJuros.Valida(contasContabeis);
                }
                catch(Exception e){
                    erros.Append(e.Message);
                }
            }
            if (this.ValorDeOutrosAcrescimos != 0)
            {
                try {
                    this.ClassificacaoOutrosAcrescimos.Valida(contasContabeis);
                }
                catch(Exception e){
                    erros.Append(e.Message);
                }
            }
            if (this.ValorDaVariacaoCambial != 0)
            {
                try {
                    this.ClassificacaoVariacaoCambial.Valida(contasContabeis);
                }
                catch(Exception e){
                    // The message is added with AppendLine, while the four blocks above use
                    // Append.
                    erros.AppendLine(e.Message);
                }
            }
            // Throws only when at least one rule failed; otherwise returns without a result.
            if (erros.Length > 0) throw new Exception(erros.ToString());
        }

        /// <summary>
        /// The attribute applies to the event's backing field, keeping subscribed handlers out of
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; when nothing is subscribed, the
        /// null-conditional call does nothing.
        /// </summary>
        protected void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
