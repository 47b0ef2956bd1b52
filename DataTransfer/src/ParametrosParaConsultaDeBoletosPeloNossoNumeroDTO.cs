/*
 * Carries the inputs for a bank-slip lookup: NossosNumeros as a single string, within the account
 * given by NumeroDaContaCorrente.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ParametrosParaConsultaDeBoletosPeloNossoNumeroDTO
    {
        public string NossosNumeros { get; set; }
        public string NumeroDaContaCorrente { get; set; }
    }
}
