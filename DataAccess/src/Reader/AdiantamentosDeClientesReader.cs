/*
 * QueryPartidas projects every ledger entry that is not a forecast, on the parameterized account,
 * into Partida rows with separate credit and debit columns. ConsultaSaldo sums one company and
 * customer pair from those rows. ListaAdiantamentos groups all pairs, keeps non-zero balances and
 * attaches names from dictionaries. Each read of QueryPartidas looks up the parameterized account
 * again.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Customer advances as the ledger holds them: the entries of the customer on the account named
    /// by CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES. An advance received is a credit and raises the
    /// balance; a settlement is a debit and lowers it. Forecast entries are left out.
    /// </summary>
    public class AdiantamentosDeClientesReader : BasicReader
    {
        /// <summary>
        /// The row shape shared by both methods. A credit entry has Debito 0 and a debit entry has
        /// Credito 0, so Credito - Debito gives the signed amount.
        /// </summary>
        private class Partida
        {
            public int IdEmpresa { get; set; }
            public int IdCliente { get; set; }
            public System.DateTime Data { get; set; }
            public decimal Credito { get; set; }
            public decimal Debito { get; set; }
        }

        private IQueryable<Partida> QueryPartidas
        {
            get
            {
                var conta = new ContaContabilRepository().ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");
                var idConta = conta == null ? 0 : conta.Id;
                // Entries without a customer are excluded here, which is what lets
                // IdClienteFornecedor.Value below be read without failing. A missing parameterized
                // account falls back to id 0.
                return from partida in Db.GetTable<PartidaContabilEntity>()
                       join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                       where partida.IdContaContabil == idConta && partida.IdClienteFornecedor != null && !partida.IsPrevisao && !lancamento.IsPrevisao
                       select new Partida
                       {
                           // An entry whose Natureza is neither CREDITO nor DEBITO gets 0 in both
                           // columns, so it adds nothing to balances and sets no date.
                           IdEmpresa = lancamento.IdEmpresa,
                           IdCliente = partida.IdClienteFornecedor.Value,
                           Data = lancamento.DataReferencia,
                           Credito = partida.Natureza == "CREDITO" ? partida.Valor : 0m,
                           Debito = partida.Natureza == "DEBITO" ? partida.Valor : 0m
                       };
            }
        }

        /// <summary>
        /// For example, credits of 800 and a debit of 300 give 500. A pair with no entries gets 0
        /// from ??.
        /// </summary>
        public decimal ConsultaSaldo(int idEmpresa, int idCliente)
        {
            return QueryPartidas.Where(p => p.IdEmpresa == idEmpresa && p.IdCliente == idCliente)
                .Sum(p => (decimal?)(p.Credito - p.Debito)) ?? 0m;
        }

        /// <summary>
        /// Each company and customer with a balance of advances, with the dates of the last advance
        /// and of the last settlement, by company and customer name.
        /// </summary>
        public AdiantamentosDeClientesDTO ListaAdiantamentos(FiltroDeAdiantamentosDeClientesDTO filtro)
        {
            // Grouping and sums run in the database. The Saldo != 0 filter runs in memory after
            // ToList, so negative balances are kept.
            var saldos = (from partida in QueryPartidas
                          group partida by new { partida.IdEmpresa, partida.IdCliente } into grupo
                          select new
                          {
                              // The last advance is the latest date with Credito > 0, and the last
                              // settlement is the latest date with Debito > 0. Each is null when
                              // the group has no such entry.
                              grupo.Key.IdEmpresa,
                              grupo.Key.IdCliente,
                              Saldo = grupo.Sum(p => p.Credito - p.Debito),
                              DataDoUltimoAdiantamento = grupo.Where(p => p.Credito > 0m).Max(p => (System.DateTime?)p.Data),
                              DataDaUltimaBaixa = grupo.Where(p => p.Debito > 0m).Max(p => (System.DateTime?)p.Data)
                          }).ToList().Where(s => s.Saldo != 0m).ToList();
            var idsClientes = saldos.Select(s => s.IdCliente).Distinct().ToList();
            var clientes = Db.GetTable<ClienteFornecedorEntity>().Where(c => idsClientes.Contains(c.Id))
                .Select(c => new { c.Id, c.Nome, c.Cnpj, c.Cpf }).ToList().ToDictionary(c => c.Id);
            var empresas = Db.GetTable<EmpresaEntity>().Select(e => new { e.Id, e.Nome }).ToList().ToDictionary(e => e.Id, e => e.Nome);

            var itens = new List<AdiantamentosDeClientesDTO.Item>();
            foreach (var saldo in saldos)
            {
                // TryGetValue leaves cliente and nomeDaEmpresa null for an id that is not found,
                // so the item is still listed, with empty names.
                clientes.TryGetValue(saldo.IdCliente, out var cliente);
                empresas.TryGetValue(saldo.IdEmpresa, out var nomeDaEmpresa);
                itens.Add(new AdiantamentosDeClientesDTO.Item
                {
                    IdEmpresa = saldo.IdEmpresa,
                    IdCliente = saldo.IdCliente,
                    NomeDoCliente = cliente?.Nome,
                    CnpjDoCliente = cliente?.Cnpj,
                    CpfDoCliente = cliente?.Cpf,
                    NomeDaEmpresa = nomeDaEmpresa,
                    Saldo = saldo.Saldo,
                    DataDoUltimoAdiantamento = saldo.DataDoUltimoAdiantamento,
                    DataDaUltimaBaixa = saldo.DataDaUltimaBaixa
                });
            }
            // Sorting is done in memory on names, and null names come first.
            return new AdiantamentosDeClientesDTO { Itens = itens.OrderBy(i => i.NomeDaEmpresa).ThenBy(i => i.NomeDoCliente).ToList() };
        }
    }
}
