/*
 * Counts the supplier invoices entered in a date range, grouped by company, supplier and storage
 * place. One query reads distinct invoice, company, supplier and place keys through a left join to
 * the items, and three small queries then load the names of only the companies, suppliers and
 * places those keys mention. The keys are grouped in memory, and each group counts its distinct
 * invoice ids. The finished table is normalized before it is returned.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.FactTables;

namespace DataAccess.Reader
{
    /// <summary>
    /// Counts the supplier invoices entered in a period per company, supplier and storage place
    /// (an invoice whose items went to several places counts once in each).
    /// </summary>
    public class NotasFiscaisDeEntradaFactTableReader : BasicReader
    {
        public NotasFiscaisDeEntradaFactTable Lista(BasicPeriodoDTO periodo)
        {
            var inicio = periodo.DataInicial.Date;
            // The end is exclusive and falls on the day after DataFinal, so entries at any hour of
            // the last day count: for 1 to 31 March, DataDeEntrada must be at least 1 March 00:00
            // and before 1 April 00:00.
            var fim = periodo.DataFinal.Date.AddDays(1);
            var notas = Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.DataDeEntrada >= inicio && n.DataDeEntrada < fim);

            // The left join keeps invoices that have no items; in the SQL they give a key with a
            // null place. Distinct merges items of the same invoice in the same place into one
            // key, so an invoice counts once in each place it used.
            var chaves = (from nota in notas
                          join item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>() on nota.Id equals item.IdNota into itens
                          from item in itens.DefaultIfEmpty()
                          select new { nota.Id, nota.IdEmpresa, nota.IdFornecedor, IdLocalDeArmazenagem = item.IdLocalDeArmazenagem })
                         .Distinct().ToList();

            // Only ids found in the keys are collected, so each name query reads just the rows it
            // needs. Null company and place ids are skipped because they have no row to look up.
            var idsEmpresas = chaves.Where(c => c.IdEmpresa.HasValue).Select(c => c.IdEmpresa.Value).Distinct().ToList();
            var idsFornecedores = chaves.Select(c => c.IdFornecedor).Distinct().ToList();
            var idsLocais = chaves.Where(c => c.IdLocalDeArmazenagem.HasValue).Select(c => c.IdLocalDeArmazenagem.Value).Distinct().ToList();
            var empresas = Db.GetTable<EmpresaEntity>().Where(e => idsEmpresas.Contains(e.Id))
                .Select(e => new NotasFiscaisDeEntradaFactTable.Empresa { Id = e.Id, Nome = e.Nome }).ToList().ToDictionary(e => e.Id);
            var fornecedores = Db.GetTable<ClienteFornecedorEntity>().Where(f => idsFornecedores.Contains(f.Id))
                .Select(f => new NotasFiscaisDeEntradaFactTable.Fornecedor { Id = f.Id, NomeFantasia = f.NomeFantasia }).ToList().ToDictionary(f => f.Id);
            var locais = Db.GetTable<LocalDeArmazenagemEntity>().Where(l => idsLocais.Contains(l.Id))
                .Select(l => new NotasFiscaisDeEntradaFactTable.LocalDeArmazenagem { Id = l.Id, Nome = l.Nome }).ToList().ToDictionary(l => l.Id);

            // A group whose id has no matching row gets a null reference instead of throwing. For
            // example, invoice 5 with two items in place 1 and one item in place 2 yields one key
            // in each place, so it adds 1 to NumeroDeNotas in both groups.
            var itensDaTabela = chaves
                .GroupBy(c => new { c.IdEmpresa, c.IdFornecedor, c.IdLocalDeArmazenagem })
                .Select(g => new NotasFiscaisDeEntradaFactTable.Item
                {
                    IdEmpresa = g.Key.IdEmpresa,
                    IdFornecedor = g.Key.IdFornecedor,
                    IdLocalDeArmazenagem = g.Key.IdLocalDeArmazenagem,
                    Empresa = g.Key.IdEmpresa.HasValue && empresas.ContainsKey(g.Key.IdEmpresa.Value) ? empresas[g.Key.IdEmpresa.Value] : null,
                    Fornecedor = fornecedores.ContainsKey(g.Key.IdFornecedor) ? fornecedores[g.Key.IdFornecedor] : null,
                    LocalDeArmazenagem = g.Key.IdLocalDeArmazenagem.HasValue && locais.ContainsKey(g.Key.IdLocalDeArmazenagem.Value) ? locais[g.Key.IdLocalDeArmazenagem.Value] : null,
                    NumeroDeNotas = g.Select(c => c.Id).Distinct().Count()
                }).ToList();

            var tabela = new NotasFiscaisDeEntradaFactTable { Itens = itensDaTabela };
            tabela.Normaliza();
            return tabela;
        }
    }
}
