/*
 * Customer/supplier ledger filter: a period plus company, accounting-account and customer-supplier
 * id lists, all null until set, with woven change notification.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDoRazaoDeClienteFornecedorDTO
    {
        public BasicPeriodoDTO Periodo { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsContasContabeis { get; set; }
        public List<int> IdsClientesFornecedores { get; set; }
    }
}
