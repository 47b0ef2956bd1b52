using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Trial balance of a period: each account with its balance before the period, debits and
    /// credits in it and balance at its end (debit minus credit).
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class BalanceteDTO
    {
        public string Periodo { get; set; }
        public List<Conta> Contas { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Conta
        {
            public int IdConta { get; set; }
            public int? IdContaMae { get; set; }
            public int CodigoReduzido { get; set; }
            public string Classificacao { get; set; }
            public string Nome { get; set; }
            public string Natureza { get; set; }
            public int Grau { get; set; }
            public decimal SaldoAnterior { get; set; }
            public decimal ValorDebito { get; set; }
            public decimal ValorCredito { get; set; }
            public decimal SaldoAtual { get; set; }
        }
    }
}
