/*
 * Holds an account id, a balance and a date, and the date setter stores what ToUtc returns rather
 * than the raw value.
 */
using Infra.TypeExtension;
using System;

namespace DataTransfer.DTO
{
    public class ConciliacaoDeSaldoDTO
    {
        private DateTime data;

        public Int32 IdContaCorrente { get; set; }

        public DateTime Data
        {
            get { return data; }
            set { data = value.ToUtc(); }
        }

        public Decimal Saldo { get; set; }
    }
}
