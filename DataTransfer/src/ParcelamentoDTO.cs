/*
 * Describes an installment plan: the total, the number of installments as text, and each
 * installment's number, amount and due date.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ParcelamentoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Parcela
        {
            public int Numero { get; set; }
            public decimal Valor { get; set; }
            public DateTime Vencimento { get; set; }
        }

        /// <summary>
        /// Held as a string; nothing here checks it against the length of Parcelas or that the
        /// amounts add up to ValorTotal.
        /// </summary>
        public string NumeroDeParcelas { get; set; }
        public List<Parcela> Parcelas { get; set; } = new List<Parcela>();
        public decimal ValorTotal { get; set; }
    }
}
