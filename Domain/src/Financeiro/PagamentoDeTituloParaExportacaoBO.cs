/*
 * Holds one payment of a payable account for export: payment date, bank account, payment method,
 * cheque and receipt numbers, and the breakdown of the amounts. Every setter returns early when
 * the value is unchanged and raises a notification for its property otherwise. The related
 * ContaAPagarBO is loaded through the repository on first read, keyed by IdContaAPagar. That
 * loaded account stays cached until IdContaAPagar is set to a different value.
 */
using System;

namespace Domain.Financeiro
{
    public class PagamentoDeTituloParaExportacaoBO : BasicBO
    {
        /// <summary>
        /// Cache behind ContaAPagar; it is cleared whenever IdContaAPagar changes.
        /// </summary>
        private ContaAPagarBO contaAPagar;
        private int idContaAPagar;
        private DateTime dataPagamento;
        /// <summary>
        /// These ids are nullable, unlike IdContaAPagar, so the payment can be stored without a
        /// bank account, movement or notification linked to it.
        /// </summary>
        private int? idContaCorrente;
        private string formaPagamento;
        private string numeroCheque;
        private string numeroComprovante;
        private int? idMovimentacaoFinanceira;
        /// <summary>
        /// The amounts are independent fields; the class computes nothing among them, so ValorPago
        /// is not derived from the principal, interest, fine, additions, exchange variation or
        /// discounts here.
        /// </summary>
        private decimal valorPrincipal;
        private decimal valorDosJuros;
        private decimal valorDaMulta;
        private decimal valorDeOutrosAcrescimos;
        private decimal valorDaVariacaoCambial;
        private decimal valorDosDescontos;
        private decimal valorPago;
        private decimal valorBaixaProvisaoJuros;
        private int? idNotificacao;

        /// <summary>
        /// Both notifications are sent because a new id also changes which account ContaAPagar
        /// returns.
        /// </summary>
        public int IdContaAPagar
        {
            get { return this.idContaAPagar; }
            set
            {
                if (idContaAPagar == value) return;
                this.idContaAPagar = value;
                // Without this reset ContaAPagar would keep returning the account of the previous
                // id.
                this.contaAPagar = null;
                NotifyPropertyChanged(PropertyNames.ContaAPagar);
                NotifyPropertyChanged(PropertyNames.IdContaAPagar);
            }
        }

        public DateTime DataPagamento
        {
            get { return this.dataPagamento; }
            set
            {
                // DateTime equality compares ticks, so a change only in the time of day still
                // counts as a change and notifies.
                if (dataPagamento == value) return;
                this.dataPagamento = value;
                NotifyPropertyChanged(PropertyNames.DataPagamento);
            }
        }

        public int? IdContaCorrente
        {
            get { return this.idContaCorrente; }
            set
            {
                if (idContaCorrente == value) return;
                this.idContaCorrente = value;
                NotifyPropertyChanged(PropertyNames.IdContaCorrente);
            }
        }

        public string FormaPagamento
        {
            get { return this.formaPagamento; }
            set
            {
                // String equality is ordinal, so a change only in letter case still notifies.
                if (formaPagamento == value) return;
                this.formaPagamento = value;
                NotifyPropertyChanged(PropertyNames.FormaPagamento);
            }
        }

        public string NumeroCheque
        {
            get { return this.numeroCheque; }
            set
            {
                if (numeroCheque == value) return;
                this.numeroCheque = value;
                NotifyPropertyChanged(PropertyNames.NumeroCheque);
            }
        }

        public string NumeroComprovante
        {
            get { return this.numeroComprovante; }
            set
            {
                if (numeroComprovante == value) return;
                this.numeroComprovante = value;
                NotifyPropertyChanged(PropertyNames.NumeroComprovante);
            }
        }

        public int? IdMovimentacaoFinanceira
        {
            get { return this.idMovimentacaoFinanceira; }
            set
            {
                if (idMovimentacaoFinanceira == value) return;
                this.idMovimentacaoFinanceira = value;
                NotifyPropertyChanged(PropertyNames.IdMovimentacaoFinanceira);
            }
        }

        public decimal ValorPrincipal
        {
            get { return this.valorPrincipal; }
            set
            {
                if (valorPrincipal == value) return;
                this.valorPrincipal = value;
                NotifyPropertyChanged(PropertyNames.ValorPrincipal);
            }
        }

        public decimal ValorDosJuros
        {
            get { return this.valorDosJuros; }
            set
            {
                if (valorDosJuros == value) return;
                this.valorDosJuros = value;
                NotifyPropertyChanged(PropertyNames.ValorDosJuros);
            }
        }

        public decimal ValorDaMulta
        {
            get { return this.valorDaMulta; }
            set
            {
                if (valorDaMulta == value) return;
                this.valorDaMulta = value;
                NotifyPropertyChanged(PropertyNames.ValorDaMulta);
            }
        }

        public decimal ValorDeOutrosAcrescimos
        {
            get { return this.valorDeOutrosAcrescimos; }
            set
            {
                if (valorDeOutrosAcrescimos == value) return;
                this.valorDeOutrosAcrescimos = value;
                NotifyPropertyChanged(PropertyNames.ValorDeOutrosAcrescimos);
            }
        }

        public decimal ValorDaVariacaoCambial
        {
            get { return this.valorDaVariacaoCambial; }
            set
            {
                if (valorDaVariacaoCambial == value) return;
                this.valorDaVariacaoCambial = value;
                NotifyPropertyChanged(PropertyNames.ValorDaVariacaoCambial);
            }
        }

        public decimal ValorDosDescontos
        {
            get { return this.valorDosDescontos; }
            set
            {
                if (valorDosDescontos == value) return;
                this.valorDosDescontos = value;
                NotifyPropertyChanged(PropertyNames.ValorDosDescontos);
            }
        }

        public decimal ValorPago
        {
            get { return this.valorPago; }
            set
            {
                if (valorPago == value) return;
                this.valorPago = value;
                NotifyPropertyChanged(PropertyNames.ValorPago);
            }
        }

        public decimal ValorBaixaProvisaoJuros
        {
            get
            {
                return this.valorBaixaProvisaoJuros;
            }
            set
            {
                if (valorBaixaProvisaoJuros == value) return;
                this.valorBaixaProvisaoJuros = value;
                NotifyPropertyChanged(PropertyNames.ValorBaixaProvisaoJuros);
            }
        }

        public int? IdNotificacao
        {
            get { return this.idNotificacao; }
            set
            {
                if (idNotificacao == value) return;
                this.idNotificacao = value;
                NotifyPropertyChanged(PropertyNames.IdNotificacao);
            }
        }
        /// <summary>
        /// Returns the cached account when present; otherwise it needs a repositorio, queries by
        /// IdContaAPagar and caches the result. Unlike a value that may be absent, this getter
        /// never returns null: a missing repository or a missing account throws.
        /// </summary>
        public ContaAPagarBO ContaAPagar
        {
            get
            {
                if (contaAPagar != null)
                    return contaAPagar;

                if (repositorio == null)
                    throw new Exception("Sem acesso ao repositório!");
                
                // An id that was never set is still 0, since the field is an int, and it is
                // queried as 0.
                contaAPagar = repositorio.ContasAPagar.Consulta(IdContaAPagar);
                // The message carries the id that was searched, for example "Conta a pagar 15 não
                // encontrada!".
                if (contaAPagar == null)
                    throw new Exception($"Conta a pagar {IdContaAPagar} não encontrada!");
                
                // An account that already has its own repository keeps it; only one without a
                // repository receives this object's repositorio.
                contaAPagar.Repositorio = contaAPagar.Repositorio ?? repositorio;
                return contaAPagar;
            }
        }
    }
}
