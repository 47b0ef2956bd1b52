/*
 * Builds an account-balance tree for one company at a reference date by pairing each account with
 * its balance looked up by account id. Root accounts, those with no parent id, are ordered by
 * Classificacao and always included. Their subordinate accounts are loaded recursively and
 * depth-first, each level ordered the same way. A subordinate is dropped when it has no children
 * list, no nonzero debit or credit and is inactive.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.IRPF
{
    public class SaldosIniciaisIRPFFactory
    {
        public SaldosIniciaisIRPFContainerDTO CriaContainer(
            int idEmpresa,
            string nomeDaEmpresa,
            DateTime dataDeReferencia,
            IEnumerable<ContaIRPFBO> contas,
            IEnumerable<SaldoIRPFDTO> saldos)
        {
            // Index balances by account id for constant-time lookups. A duplicate IdConta makes
            // ToDictionary throw.
            var saldosDic = saldos.ToDictionary(s => s.IdConta);
            var container = new SaldosIniciaisIRPFContainerDTO()
            {
                IdEmpresa = idEmpresa,
                NomeDaEmpresa = nomeDaEmpresa,
                DataDeReferencia = dataDeReferencia,
                Saldos = new List<SaldosIniciaisIRPFContainerDTO.Saldo>()
            };

            // Every parentless account becomes a top-level entry, even when inactive or without a
            // balance.
            var contasRaizes = contas.Where(c => !c.IdContaMae.HasValue).OrderBy(c => c.Classificacao).ToList();

            foreach (var contaRaiz in contasRaizes)
            {
                // An account with no balance entry gets null for both ValorCredito and
                // ValorDebito.
                var saldo = criaSaldo(contaRaiz, saldosDic.ContainsKey(contaRaiz.Id) ? saldosDic[contaRaiz.Id] : null);
                saldo.Saldos = carregaSaldosSubordinados(contaRaiz, saldosDic);
                container.Saldos.Add(saldo);
            }

            return container;
        }

        private SaldosIniciaisIRPFContainerDTO.Saldo criaSaldo(ContaIRPFBO conta, SaldoIRPFDTO saldoIRPF)
        {
            return new SaldosIniciaisIRPFContainerDTO.Saldo()
            {
                ContaAtiva = conta.Ativa,
                Classificacao = conta.Classificacao,
                CodigoReduzido = conta.CodigoReduzido,
                Grau = conta.Grau,
                IdConta = conta.Id,
                Nome = conta.Nome,
                ValorCredito = saldoIRPF?.ValorCredito,
                ValorDebito = saldoIRPF?.ValorDebito
            };
        }

        private List<SaldosIniciaisIRPFContainerDTO.Saldo> carregaSaldosSubordinados(ContaIRPFBO conta, IDictionary<int, SaldoIRPFDTO> saldosDic)
        {
            var contas = conta.ContasSubordinadas.OrderBy(c => c.Classificacao).ToList();

            // Null, not an empty list, marks a leaf, and the pruning test in the caller depends on
            // it.
            if (!contas.Any())
                return null;

            var saldos = new List<SaldosIniciaisIRPFContainerDTO.Saldo>();

            foreach (var c in contas)
            {
                var saldo = criaSaldo(c, saldosDic.ContainsKey(c.Id) ? saldosDic[c.Id] : null);
                saldo.Saldos = carregaSaldosSubordinados(c, saldosDic);

                // Pruning checks only this node's own list for null. A parent whose children were
                // all pruned still has an empty list, so it is kept.
                if (saldo.Saldos == null && (saldo.ValorDebito ?? 0) == 0 && (saldo.ValorCredito ?? 0) == 0 && !saldo.ContaAtiva)
                    continue;

                saldos.Add(saldo);
            }

            return saldos;
        }    
    }
}
