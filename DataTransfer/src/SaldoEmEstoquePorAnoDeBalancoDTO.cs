/*
 * Holds one stock balance for a balance year, keyed by ledger account, item, location and
 * unit-of-measure ids. Fody-woven setters raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class SaldoEmEstoquePorAnoDeBalancoDTO
    {
        public int IdContaContabil { get; set; }
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        public int IdUnidadeDeMedida { get; set; }
        public int AnoDeBalanco { get; set; }
        public decimal Saldo { get; set; }
    }
}
