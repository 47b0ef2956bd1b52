/*
 * Flat record of an agricultural year's origin and destination notas fiscais and romaneio numbers.
 * Fody raises PropertyChanged when any property is set. Client, destination place and both
 * romaneio numbers may be null, while the note numbers are strings.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DocumentosDeRomaneioDTO
    {
        public int Id { get; set; }
        public int IdAnoAgricola { get; set; }
        public int? IdCliente { get; set; }
        public int? IdLocalDestino { get; set; }
        public string InscricaoEstadual { get; set; }
        public string NumeroNotaFiscalDestino { get; set; }
        public string NumeroNotaFiscalOrigem { get; set; }
        public int? NumeroRomaneioDestino { get; set; }
        public int? NumeroRomaneioOrigem { get; set; }
    }
}
