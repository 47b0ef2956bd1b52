/*
 * Holds one return record for a client id, with service-order and document numbers, a date and an
 * amount. PropertyChanged.Fody adds change notification to its setters.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RetornoFornecedorJMKDTO
    {
        public int Id { get; set; }
        public int IdCliente { get; set; }
        public string NumeroDaOS { get; set; }
        public string NumeroDoDocumento { get; set; }
        public DateTime Data { get; set; }
        public decimal Valor { get; set; }
    }
}
