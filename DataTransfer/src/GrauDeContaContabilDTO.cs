/*
 * Accounting-account level row: level number, id, an optional digit count and a Timestamp byte
 * array.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class GrauDeContaContabilDTO
    {
        public int? Digitos { get; set; }
        public int Grau { get; set; }
        public int Id { get; set; }
        public byte[] Timestamp { get; set; }
    }
}
