/*
 * Reads the view of expenses that clients owe back in two ways: as a company-to-client tree built
 * from the distinct pairs found in the view, and as one client's entries in one company with a
 * running balance. The tree uses inner joins to the company and client tables, so an expense whose
 * company or client row is missing drops out of the tree but still shows in the entry list. The
 * two methods share no state and can be called in any order.
 */
using System.Linq;
using DataAccess.DBView;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the expenses that clients must reimburse: which companies and clients have any, and a
    /// client's entries with their running balance.
    /// </summary>
    public class DespesasAReembolsarReader : BasicReader
    {
        /// <summary>
        /// The companies, by name, each with the clients that have expenses in it.
        /// </summary>
        public HierarquiaDeDespesasAReembolsarDTO ConsultaHierarquia()
        {
            // Each expense yields one pair, so Distinct collapses them; a client with five
            // expenses in one company gives a single pair.
            var pares = (from despesa in Db.GetTable<DespesaAReembolsarDBView>()
                         join empresa in Db.GetTable<EmpresaEntity>() on despesa.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on despesa.IdCliente equals cliente.Id
                         select new { IdEmpresa = empresa.Id, NomeDaEmpresa = empresa.Nome, IdCliente = cliente.Id, NomeDoCliente = cliente.Nome })
                .Distinct().ToList();

            // Grouping and sorting run in memory on the loaded pairs: companies by name, then each
            // company's clients by name. An empty view gives an empty Empresas list, not null.
            return new HierarquiaDeDespesasAReembolsarDTO
            {
                Empresas = pares.GroupBy(p => new { p.IdEmpresa, p.NomeDaEmpresa }).OrderBy(e => e.Key.NomeDaEmpresa)
                    .Select(e => new HierarquiaDeDespesasAReembolsarDTO.Empresa
                    {
                        Id = e.Key.IdEmpresa,
                        Nome = e.Key.NomeDaEmpresa,
                        Clientes = e.OrderBy(c => c.NomeDoCliente)
                            .Select(c => new HierarquiaDeDespesasAReembolsarDTO.Cliente { Id = c.IdCliente, Nome = c.NomeDoCliente }).ToList()
                    }).ToList()
            };
        }

        /// <summary>
        /// The client's entries in the company by date; each carries the balance (credits minus
        /// debits) up to and including it.
        /// </summary>
        public DespesasAReembolsarDTO ListaDespesas(int idEmpresa, int idCliente)
        {
            // Sorting by Id after the date gives entries that share a date a fixed order, so the
            // running balance below comes out the same on every call.
            var lancamentos = (from l in Db.GetTable<DespesaAReembolsarDBView>()
                               where l.IdEmpresa == idEmpresa && l.IdCliente == idCliente
                               orderby l.DataDoDocumento, l.Id
                               select new DespesasAReembolsarPorFaturaDTO.Lancamento
                               {
                                   DataDoDocumento = l.DataDoDocumento,
                                   Descricao = l.Descricao,
                                   Id = l.Id,
                                   IdCliente = l.IdCliente,
                                   IdEmpresa = l.IdEmpresa,
                                   IdFatura = l.IdFatura,
                                   IdFornecedor = l.IdFornecedor,
                                   IdNotaDeDebito = l.IdNotaDeDebito,
                                   IdOrigem = l.IdOrigem,
                                   NomeDoFornecedor = l.NomeDoFornecedor,
                                   NumeroDoDocumento = l.NumeroDoDocumento,
                                   Origem = l.Origem,
                                   Tipo = l.Tipo,
                                   ValorDebito = l.ValorDebito,
                                   ValorCredito = l.ValorCredito
                               }).ToList();

            // Runs over the loaded list, so the balances set here are on the same objects that are
            // returned. Example: credit 100, then debit 30, then debit 50 gives balances 100, 70
            // and 20; a negative balance means debits exceed credits.
            var saldo = 0m;
            foreach (var lancamento in lancamentos)
            {
                saldo += lancamento.ValorCredito - lancamento.ValorDebito;
                lancamento.ValorSaldo = saldo;
            }
            return new DespesasAReembolsarDTO { Lancamentos = lancamentos };
        }
    }
}
