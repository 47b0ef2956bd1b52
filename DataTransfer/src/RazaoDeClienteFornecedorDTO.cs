/*
 * Carries ledger lines per client or supplier and ledger account: date, description, debit, credit
 * and balance, with a flag marking the opening-balance line.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RazaoDeClienteFornecedorDTO
    {
        /// <summary>
        /// Not initialized, unlike most lists in these types, so it is null until set.
        /// </summary>
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdContaContabil { get; set; }
            public string NomeDaContaContabil { get; set; }
            public int IdClienteFornecedor { get; set; }
            public string NomeDoClienteFornecedor { get; set; }
            public DateTime? Data { get; set; }
            public string Historico { get; set; }
            public decimal ValorDebito { get; set; }
            public decimal ValorCredito { get; set; }
            public decimal Saldo { get; set; }
            public bool IsSaldoAnterior { get; set; }
        }
    }
}
