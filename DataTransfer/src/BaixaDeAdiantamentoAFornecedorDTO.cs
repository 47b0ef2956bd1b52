/*
 * Plain data carrier for a supplier-advance settlement record: ids, amounts, debit and credit
 * accounting accounts, user details and a list of debit entries. It has no change notification and
 * no validation; only the Data setter alters what it is given.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class BaixaDeAdiantamentoAFornecedorDTO
    {
        public Int32 Id { get; set; }
        public Byte[] TimeStamp { get; set; }
        public Int32 IdContaDeAdiantamento { get; set; }

        private DateTime _data;

        public DateTime Data
        {
            get { return _data; }
            // SpecifyKind relabels the kind without shifting the clock, so a local 10:00 is stored
            // as 10:00 UTC. Until it is set, Data is DateTime.MinValue with Unspecified kind.
            // DataEHora gets no such relabelling.
            set { _data = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }

        public int IdAnoAgricola { get; set; }
        public decimal Valor { get; set; }
        public decimal ValorMaximo { get; set; }
        public int IdContaContabilCredito { get; set; }
        public int IdContaContabilDebito { get; set; }
        public Int32 IdUsuario { get; set; }
        public DateTime DataEHora { get; set; }
        public string Historico { get; set; }

        public string NomeDoUsuario { get; set; }
        public ClassificacaoContabilDTO ClassificacaoContabil { get; set; }
        public List<LancamentoContabilDTO.Partida> Debitos { get; set; }
    }
}
