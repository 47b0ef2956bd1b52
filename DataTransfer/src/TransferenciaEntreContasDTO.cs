/*
 * Records a transfer between two accounts as an origin and a destination financial movement. It
 * also carries its own value, date, due date, description, transfer type id and document number.
 * TimeStamp is a raw byte array kept with the record.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class TransferenciaEntreContasDTO
    {
        public DateTime Data { get; set; }
        public DateTime DataVencimento { get; set; }
        public string Descricao { get; set; }
        public int Id { get; set; }
        public int IdTipoDeTransferencia { get; set; }
        public MovimentacaoFinanceiraDTO MovimentacaoDeDestino { get; set; }
        public MovimentacaoFinanceiraDTO MovimentacaoDeOrigem { get; set; }
        public string NumeroDoDocumento { get; set; }
        public byte[] TimeStamp { get; set; }
        public decimal Valor { get; set; }
    }
}
