/*
 * Holds the chosen payment date, payment method and drawn account id, with change notifications on
 * every property.
 */
using PropertyChanged;
using System;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PreferenciasPagamentoDeTitulosDTO
    {
        public DateTime DataDePagamento { get; set; }
        public string FormaDePagamento { get; set; }
        public int IdContaSacada { get; set; }
    }
}
