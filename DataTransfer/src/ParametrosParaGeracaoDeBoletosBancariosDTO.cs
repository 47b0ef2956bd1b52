/*
 * Carries a request to issue bank slips for one checking account and for the receivables and
 * invoices listed by id.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ParametrosParaGeracaoDeBoletosBancariosDTO
    {
        public int IdContaCorrente { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so callers can add ids at once.
        /// </summary>
        public List<int> IdsContasAReceber { get; set; } = new List<int>();
        public List<int> IdsFaturas { get; set; } = new List<int>();
    }
}
