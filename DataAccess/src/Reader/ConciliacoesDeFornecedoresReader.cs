/*
 * Compares four totals per supplier up to a reference date: credits and debits on liability
 * accounts tagged with the supplier, payables raised, and payments made. Each total is grouped in
 * the database and loaded into a dictionary keyed by supplier. The union of the dictionaries' keys
 * gives the rows, and a supplier missing from a dictionary reads as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Sets, per supplier and up to a reference date, the accounting side (credits and debits to
    /// liability accounts that name the supplier) against the financial side (payables raised and
    /// paid), so that differences between the two ledgers show up.
    /// </summary>
    public class ConciliacoesDeFornecedoresReader : BasicReader
    {
        /// <summary>
        /// A shared row shape, so that each grouped query projects to the type that soma turns into
        /// a dictionary.
        /// </summary>
        private class Valores
        {
            public int IdFornecedor { get; set; }
            public decimal Valor { get; set; }
        }

        public List<ConciliacaoDeFornecedorDTO> ListaConciliacoes(DateTime dataDeReferencia)
        {
            var data = dataDeReferencia.Date;

            // Liability accounts are those whose Classificacao starts with "2". Forecasts are
            // excluded, and entry dates are compared with the reference day's midnight.
            var partidas = from partida in Db.GetTable<PartidaContabilEntity>()
                           join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                           join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                           where partida.IdClienteFornecedor != null && !lancamento.IsPrevisao && !partida.IsPrevisao
                                 && conta.Classificacao.StartsWith("2") && lancamento.DataReferencia <= data
                           select partida;
            var provisoes = soma(from p in partidas where p.Natureza == "CREDITO" group p by p.IdClienteFornecedor.Value into g
                                 select new Valores { IdFornecedor = g.Key, Valor = g.Sum(p => p.Valor) });
            var baixas = soma(from p in partidas where p.Natureza == "DEBITO" group p by p.IdClienteFornecedor.Value into g
                              select new Valores { IdFornecedor = g.Key, Valor = g.Sum(p => p.Valor) });
            // A payable counts from its issue date, or from its due date when it has no issue
            // date.
            var contasAPagar = soma(from c in Db.GetTable<ContaAPagar>()
                                    where (c.DataEmissao ?? c.DataVencimento) <= data
                                    group c by c.IdFornecedor into g
                                    select new Valores { IdFornecedor = g.Key, Valor = g.Sum(c => c.ValorPrincipal) });
            var pagamentos = soma(from p in Db.GetTable<PagamentoDeTitulo>()
                                  join c in Db.GetTable<ContaAPagar>() on p.IdContaAPagar equals c.Id
                                  where p.DataPagamento <= data
                                  group p by c.IdFornecedor into g
                                  select new Valores { IdFornecedor = g.Key, Valor = g.Sum(p => p.ValorPrincipal) });

            // A supplier appears if any of the four totals includes it; the ids are sorted in
            // ascending order.
            var idsFornecedores = provisoes.Keys.Union(baixas.Keys).Union(contasAPagar.Keys).Union(pagamentos.Keys).OrderBy(id => id);
            return idsFornecedores.Select(id => new ConciliacaoDeFornecedorDTO
            {
                IdFornecedor = id,
                Provisoes = valor(provisoes, id),
                Baixas = valor(baixas, id),
                ContasAPagar = valor(contasAPagar, id),
                Pagamentos = valor(pagamentos, id)
            }).ToList();
        }

        private static Dictionary<int, decimal> soma(IQueryable<Valores> valores)
        {
            // Each query groups by supplier, so its keys are unique and ToDictionary meets no
            // duplicates.
            return valores.ToList().ToDictionary(v => v.IdFornecedor, v => v.Valor);
        }

        private static decimal valor(Dictionary<int, decimal> valores, int idFornecedor)
        {
            // A supplier missing from the dictionary gives 0 rather than throwing.
            return valores.TryGetValue(idFornecedor, out var v) ? v : 0m;
        }
    }
}
