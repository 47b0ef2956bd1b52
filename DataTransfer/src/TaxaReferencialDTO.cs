/*
 * Bindable record for a reference rate with id, name, active flag, latest reference date and
 * value, and a raw byte-array TimeStamp.
 */
using System;
using PropertyChanged;

namespace DataTransfer.DTO {
    [AddINotifyPropertyChangedInterface]
    public class TaxaReferencialDTO {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Nome { get; set; }
        public bool IsAtiva { get; set; }
        public DateTime UltimaDataDeReferencia { get; set; }
        public decimal UltimoValor { get; set; }
    }
}
