using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The IRPF trial balance: each account's balance before the period, its debits and credits in
    /// it and its balance at the end (debit positive), parents holding their subordinates' sums.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class BalanceteIRPFDTO
    {
        public string Periodo { get; set; }
        public List<Conta> Contas { get; set; }

        public class Conta
        {
            public int IdConta { get; set; }
            public int? IdContaMae { get; set; }
            public int CodigoReduzido { get; set; }
            public string Classificacao { get; set; }
            public string Nome { get; set; }
            public int Grau { get; set; }
            public decimal SaldoAnterior { get; set; }
            public decimal ValorDebito { get; set; }
            public decimal ValorCredito { get; set; }
            public decimal SaldoAtual { get; set; }
        }
    }
}
