/*
 * Carries one receipt of a receivable title: its dates, ids, document numbers and the amount
 * breakdown. The three date setters store the value after passing it through ToUtc from the Infra
 * extensions. Reading a date back therefore returns the converted value, not the one assigned.
 */
using Infra.TypeExtension;
using System;

namespace DataTransfer.DTO
{
    public class RecebimentoDeTituloDTO
    {
        private DateTime dataCredito;
        public DateTime DataCredito
        {
            get => dataCredito;
            set => dataCredito = value.ToUtc();
        }

        private DateTime dataRecebimento;
        public DateTime DataRecebimento
        {
            get => dataRecebimento;
            set => dataRecebimento = value.ToUtc();
        }

        private DateTime dataVencimento;
        public DateTime DataVencimento
        {
            get => dataVencimento;
            set => dataVencimento = value.ToUtc();
        }

        public int IdRecebimento { get; set; }
        public int IdContaAReceber { get; set; }
        /// <summary>
        /// Only the nullable ids can be absent. IdContaAReceber and IdCliente are plain ints and
        /// read 0 when unset.
        /// </summary>
        public int? IdOrigemDaContaAReceber { get; set; }
        public int? IdContaCorrente { get; set; }
        public string NumeroDocumento { get; set; }
        public string NumeroDoCheque { get; set; }
        public string NumeroParcela { get; set; }
        public int? IdMovimentacaoFinanceira { get; set; }
        public int IdCliente { get; set; }
        /// <summary>
        /// The amount parts are separate fields, and nothing here sums them or checks them against
        /// ValorRecebido.
        /// </summary>
        public decimal ValorPrincipal { get; set; }
        public decimal ValorDosJuros { get; set; }
        public decimal ValorDaMulta { get; set; }
        public decimal ValorDeOutrosAcrescimos { get; set; }
        public decimal ValorDaVariacaoCambial { get; set; }
        public decimal ValorDosDescontos { get; set; }
        public decimal ValorRecebido { get; set; }
        /// <summary>
        /// CoeficienteDeRetencao is stored as given, with no range check in this class.
        /// </summary>
        public decimal CoeficienteDeRetencao { get; set; }
    }
}
