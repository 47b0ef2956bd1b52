/*
 * Lists payrolls that match an optional reference year, month and category. The main query
 * inner-joins the company, so a payroll with no matching company is left out, and outer-joins the
 * cost centre and employee. It computes the earliest commitment due date per payroll in the
 * database. Once that list is in memory, a second query reads the bank accounts of the distinct
 * employees found. The lowest-id account per employee then fills the bank fields and payee name of
 * each of that employee's payrolls. Payrolls with no employee, or whose employee has no account,
 * keep those fields unset.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The payrolls of a reference year, month and category, each with its company, employee and
    /// cost centre names, the earliest due date of its commitments and the employee's (first)
    /// bank account.
    /// </summary>
    public class FolhasDePagamentoReader : BasicReader
    {
        /// <summary>
        /// A filter field left empty does not restrict the list.
        /// </summary>
        public List<FolhaDePagamentoProxy> Lista(FiltroDaFolhaDePagamentoDTO filtro)
        {
            // A null filter leaves all three values null, so nothing is restricted. An empty
            // category counts as no category filter. With only Ano set, every month of that year
            // is listed.
            var ano = filtro?.Ano;
            var mes = filtro?.Mes;
            var categoria = string.IsNullOrEmpty(filtro?.Categoria) ? null : filtro.Categoria;

            // Each condition passes when its filter value is null, so only the filled fields
            // narrow the list. Rows are sorted by reference date, company name and id.
            var folhas = from folha in Db.GetTable<FolhaDePagamentoEntity>()
                         where (ano == null || folha.DataDeReferencia.Year == ano)
                               && (mes == null || folha.DataDeReferencia.Month == mes)
                               && (categoria == null || folha.Categoria == categoria)
                         join empresa in Db.GetTable<EmpresaEntity>() on folha.IdEmpresa equals empresa.Id
                         join centro in Db.GetTable<CentroDeCustoEntity>() on folha.IdCentroDeCusto equals centro.Id into centros
                         from centro in centros.DefaultIfEmpty()
                         join funcionario in Db.GetTable<ClienteFornecedorEntity>() on folha.IdFuncionario equals funcionario.Id into funcionarios
                         from funcionario in funcionarios.DefaultIfEmpty()
                         orderby folha.DataDeReferencia, empresa.Nome, folha.Id
                         select new FolhaDePagamentoProxy
                         {
                             // DataDeVencimento is a correlated subquery: for each payroll row,
                             // the database takes the minimum Vencimento of that payroll's
                             // commitments.
                             Id = folha.Id,
                             IdEmpresa = folha.IdEmpresa,
                             Categoria = folha.Categoria,
                             DataDeLancamento = folha.DataDeLancamento,
                             DataDeReferencia = folha.DataDeReferencia,
                             DataDeVencimento = Db.GetTable<CompromissoDeFolhaDePagamentoEntity>().Where(c => c.IdFolha == folha.Id).Min(c => c.Vencimento),
                             NomeDaEmpresa = empresa.Nome,
                             IdFuncionario = folha.IdFuncionario,
                             NomeDoFuncionario = funcionario.Nome,
                             CpfDoFuncionario = funcionario.Cpf,
                             NomeDoCentroDeCusto = centro.Nome,
                             Historico = folha.Historico,
                             ValorTotalLiquido = folha.ValorTotalLiquido,
                             IsConferida = folha.IsConferida
                         };
            var lista = folhas.ToList();

            // Payrolls without an employee are skipped, and each employee id appears once in the
            // list the account query matches against.
            var idsFuncionarios = lista.Where(f => f.IdFuncionario != null).Select(f => f.IdFuncionario.Value).Distinct().ToList();
            // Accounts are sorted by id before grouping, and the in-memory GroupBy keeps that
            // order, so First is each employee's lowest-id account. For example, employee 7 with
            // accounts 12 and 30 gets account 12. The inner join drops accounts whose bank is
            // missing.
            var contas = (from conta in Db.GetTable<ContaCorrenteDeClienteFornecedorEntity>()
                          where idsFuncionarios.Contains(conta.IdClienteFornecedor)
                          join banco in Db.GetTable<Banco>() on conta.IdBanco equals banco.Id
                          orderby conta.Id
                          select new { conta.IdClienteFornecedor, banco.Codigo, banco.Nome, conta.Agencia, conta.NumeroDaConta }).ToList()
                         .GroupBy(c => c.IdClienteFornecedor).ToDictionary(g => g.Key, g => g.First());
            // The ContainsKey condition guarantees that the dictionary lookup below finds an
            // entry.
            foreach (var folha in lista.Where(f => f.IdFuncionario != null && contas.ContainsKey(f.IdFuncionario.Value)))
            {
                var conta = contas[folha.IdFuncionario.Value];
                folha.CodigoDoBanco = conta.Codigo;
                folha.NomeDoBanco = conta.Nome;
                folha.CodigoDaAgencia = conta.Agencia;
                folha.NumeroDaConta = conta.NumeroDaConta;
                // The payee is the employee, so the payee name is copied from the employee name.
                folha.NomeDoFavorecido = folha.NomeDoFuncionario;
            }
            return lista;
        }
    }
}
