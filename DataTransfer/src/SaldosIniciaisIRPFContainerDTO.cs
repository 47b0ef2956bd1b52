/*
 * Holds a company's opening IRPF balances as a tree of accounts, where each Saldo may hold child
 * Saldos. Calcula rolls totals upward so that each parent's debit and credit become the sums of
 * its children's values. The flattened views walk the tree depth-first, listing each parent before
 * its children, and SaldoDaConta uses that order to find any account by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class SaldosIniciaisIRPFContainerDTO
    {
        private DateTime dataDeReferencia;
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public DateTime DataDeReferencia
        {
            get { return dataDeReferencia; }
            set { dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        }
        public List<Saldo> Saldos { get; set; }
        public List<Saldo> SaldosSemHierarquia
        {
            get
            {
                var saldos = new List<Saldo>();
                // Saldos must be non-null here. Nested lists that are null or empty are treated as
                // leaves.
                foreach (var saldo in Saldos)
                {
                    saldos.Add(saldo);
                    if (saldo.Saldos != null && saldo.Saldos.Any())
                        saldos.AddRange(saldo.SaldosSemHierarquia());
                }
                return saldos;
            }
        }

        public void Calcula()
        {
            // Top-level entries without children keep their own values. For the others, the
            // recursive call runs first, so the totals of deeper levels are ready before this
            // level sums them.
            foreach (var saldo in Saldos)
            {
                if (saldo.Saldos == null || !saldo.Saldos.Any())
                    continue;
                saldo.Calcula();
                // Sum skips null child values, so children with debits 10, null and 5 give 15.
                saldo.ValorDebito = (saldo.Saldos != null && saldo.Saldos.Any()) ? saldo.Saldos.Sum(s => s.ValorDebito) : null;
                saldo.ValorCredito = (saldo.Saldos != null && saldo.Saldos.Any()) ? saldo.Saldos.Sum(s => s.ValorCredito) : null;
            }
        }
        public Saldo SaldoDaConta(int idConta)
        {
            // Returns the first match in depth-first order, or null when no account has that id.
            return SaldosSemHierarquia.FirstOrDefault(s => s.IdConta == idConta);
        }
        public class Saldo
        {
            public int IdConta { get; set; }
            public int Grau { get; set; }
            public int CodigoReduzido { get; set; }
            public string Classificacao { get; set; }
            public string Nome { get; set; }
            public bool ContaAtiva { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public List<Saldo> Saldos { get; set; }
            /// <summary>
            /// Does the same depth-first walk as the container, starting below this node. It is
            /// only called when Saldos holds entries.
            /// </summary>
            public List<Saldo> SaldosSemHierarquia()
            {
                var saldos = new List<Saldo>();
                foreach (var saldo in Saldos)
                {
                    saldos.Add(saldo);
                    if (saldo.Saldos != null && saldo.Saldos.Any())
                        saldos.AddRange(saldo.SaldosSemHierarquia());
                }
                return saldos;
            }
            public void Calcula()
            {
                // Updates only this node's descendants. The caller then sets this node's own
                // totals from them.
                foreach (var saldo in Saldos)
                {
                    if (saldo.Saldos == null || !saldo.Saldos.Any())
                        continue;
                    saldo.Calcula();
                    saldo.ValorDebito = (saldo.Saldos != null && saldo.Saldos.Any()) ? saldo.Saldos.Sum(s => s.ValorDebito) : null;
                    saldo.ValorCredito = (saldo.Saldos != null && saldo.Saldos.Any()) ? saldo.Saldos.Sum(s => s.ValorCredito) : null;
                }
            }
        }

    }
}
