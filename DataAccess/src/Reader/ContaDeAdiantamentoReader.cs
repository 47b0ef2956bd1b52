/*
 * All three reads share one composed query. It left-joins each advance account to its holder,
 * company and ledger account, orders by company name and then holder trade name, and computes each
 * balance in a correlated subquery. ListaContas loads the whole query, and the two ConsultaConta
 * overloads take its first match.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Advance accounts with their holder, company and ledger account; the current balance is the
    /// debits (advances paid) less the credits (advances settled) of the account's movements.
    /// </summary>
    public class ContaDeAdiantamentoReader : BasicReader
    {
        /// <summary>
        /// A missing holder, company or ledger account leaves those fields null and keeps the
        /// advance account.
        /// </summary>
        private IQueryable<ContaDeAdiantamentoDTO> QueryContas
        {
            get
            {
                return from conta in Db.GetTable<ContaDeAdiantamentoEntity>()
                       join titular in Db.GetTable<ClienteFornecedorEntity>() on conta.IdTitular equals titular.Id into titulares
                       from titular in titulares.DefaultIfEmpty()
                       join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       join contaContabil in Db.GetTable<ContaContabilEntity>() on conta.IdContaContabil equals contaContabil.Id into contasContabeis
                       from contaContabil in contasContabeis.DefaultIfEmpty()
                       orderby empresa.Nome, titular.NomeFantasia
                       select new ContaDeAdiantamentoDTO
                       {
                           // SaldoAtual adds movements of nature DEBITO and subtracts every other
                           // nature. Debits of 1000 and credits of 300 give 700, and an account
                           // with no movements gets 0 through the nullable sum.
                           Id = conta.Id,
                           TimeStamp = conta.TimeStamp,
                           IdTitular = conta.IdTitular,
                           NomeFantasiaDoFornecedor = titular.NomeFantasia,
                           CnpjDoFornecedor = titular.Cnpj,
                           CpfDoFornecedor = titular.Cpf,
                           IdEmpresa = conta.IdEmpresa,
                           IdContaContabil = conta.IdContaContabil,
                           Ativa = conta.Ativa,
                           RazaoSocialDaEmpresa = empresa.RazaoSocial,
                           NomeDaEmpresa = empresa.Nome,
                           Classificacao = contaContabil.Classificacao,
                           NomeDaContaContabil = contaContabil.Nome,
                           SaldoAtual = Db.GetTable<Adiantamento>().Where(a => a.IdContaDeAdiantamento == conta.Id)
                               .Sum(a => (decimal?)(a.Natureza == "DEBITO" ? a.Valor : -a.Valor)) ?? 0m
                       };
            }
        }

        public List<ContaDeAdiantamentoDTO> ListaContas()
        {
            return QueryContas.ToList();
        }

        /// <summary>
        /// Null when there is no such account.
        /// </summary>
        public ContaDeAdiantamentoDTO ConsultaConta(int id)
        {
            return QueryContas.FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// The holder's account at the company; null when it has none.
        /// </summary>
        public ContaDeAdiantamentoDTO ConsultaConta(int idEmpresa, int idTitular)
        {
            // If the holder has more than one account at the company, the first in the shared
            // order is returned.
            return QueryContas.FirstOrDefault(c => c.IdEmpresa == idEmpresa && c.IdTitular == idTitular);
        }
    }
}
