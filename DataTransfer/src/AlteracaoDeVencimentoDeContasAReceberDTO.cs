/*
 * A due-date change applied to a set of receivables, with the new date and the interest and fine
 * percentages kept as strings.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AlteracaoDeVencimentoDeContasAReceberDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class ContaAReceber
        {
            public AlteracaoDeVencimentoDTO AlteracaoDeVencimento { get; set; }
            public int Id { get; set; }
            public int IdEmpresa { get; set; }
            public decimal ValorDaMulta { get; set; }
            public decimal ValorDosJuros { get; set; }
        }

        /// <summary>
        /// Starts as an empty list, so it can be added to without a null check.
        /// </summary>
        public List<ContaAReceber> ContasAReceber { get; set; } = new List<ContaAReceber>();
        public DateTime? DataVencimento { get; set; }
        public string PercJuros { get; set; }
        public string PercMulta { get; set; }
    }
}
