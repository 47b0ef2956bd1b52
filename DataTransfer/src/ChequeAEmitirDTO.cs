/*
 * A check to issue from a current account on a date for a value. The payee is held by name, and
 * the client-or-supplier id is optional.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ChequeAEmitirDTO
    {
        public DateTime Data { get; set; }
        public int Id { get; set; }
        public int? IdClienteFornecedor { get; set; }
        public int IdContaCorrente { get; set; }
        public string NomeDoFavorecido { get; set; }
        public byte[] TimeStamp { get; set; }
        public decimal Valor { get; set; }
    }
}
