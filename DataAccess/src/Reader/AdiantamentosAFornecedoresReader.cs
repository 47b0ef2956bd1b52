/*
 * Produces one row per supplier advance account whose balance is not zero, from a single query.
 * The query joins the account holder, the company and the ledger account, and computes the balance
 * and the two last dates through subqueries per account.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The balances of the advance accounts of suppliers that are not zero, with the dates of the
    /// last advance (debit) and the last settlement (credit).
    /// </summary>
    public class AdiantamentosAFornecedoresReader : BasicReader
    {
        public AdiantamentosAFornecedoresDTO ListaAdiantamentos(FiltroDeAdiantamentosAFornecedoresDTO filtro)
        {
            // The inner joins leave out an account missing its holder, company or ledger account,
            // and only holders flagged IsFornecedor count. The balance is debits minus credits,
            // and only exactly zero is excluded. For example, debits of 500 and credits of 700
            // give a listed balance of -200.
            var itens = (from conta in Db.GetTable<ContaDeAdiantamentoEntity>()
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdTitular equals fornecedor.Id
                         join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                         join contaContabil in Db.GetTable<ContaContabilEntity>() on conta.IdContaContabil equals contaContabil.Id
                         where fornecedor.IsFornecedor
                         let saldo = Db.GetTable<Adiantamento>().Where(a => a.IdContaDeAdiantamento == conta.Id).Sum(a => (decimal?)(a.Natureza == "DEBITO" ? a.Valor : -a.Valor)) ?? 0m
                         where saldo != 0m
                         orderby fornecedor.Nome, empresa.Nome
                         select new AdiantamentosAFornecedoresDTO.Item
                         {
                             // DataDoUltimoAdiantamento is the latest DEBITO date, and
                             // DataDaUltimaBaixa is the latest date of any movement that is not
                             // DEBITO. Either is null when the account has no such movement.
                             IdContaAdiantamento = conta.Id,
                             IdFornecedor = fornecedor.Id,
                             NomeDoFornecedor = fornecedor.Nome,
                             NomeFantasiaDoFornecedor = fornecedor.NomeFantasia,
                             CnpjDoFornecedor = fornecedor.Cnpj,
                             CpfDoFornecedor = fornecedor.Cpf,
                             RazaoSocialDaEmpresa = empresa.RazaoSocial,
                             NomeDaEmpresa = empresa.Nome,
                             IdContaContabil = conta.IdContaContabil,
                             Saldo = saldo,
                             DataDoUltimoAdiantamento = Db.GetTable<Adiantamento>().Where(a => a.IdContaDeAdiantamento == conta.Id && a.Natureza == "DEBITO").Max(a => (System.DateTime?)a.Data),
                             DataDaUltimaBaixa = Db.GetTable<Adiantamento>().Where(a => a.IdContaDeAdiantamento == conta.Id && a.Natureza != "DEBITO").Max(a => (System.DateTime?)a.Data),
                             ContaContabil = new AdiantamentosAFornecedoresDTO.ContaContabil { Id = contaContabil.Id, Classificacao = contaContabil.Classificacao, Nome = contaContabil.Nome }
                         }).ToList();

            // The list is already sorted by supplier name and then company name by the query.
            return new AdiantamentosAFornecedoresDTO { Itens = itens };
        }
    }
}
