/*
 * Lists the advance balances that can settle a supplier's payables. It first records the
 * supplier's own account at the given company. It then takes the supplier's CNPJ root from the
 * DTO's RaizDoCnpj and widens the supplier set to every supplier whose CNPJ starts with it.
 * Finally it sums each active account of those suppliers, at any company, and keeps only positive
 * balances.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The advances that may settle a supplier's payables at a company: the positive balances of
    /// the active advance accounts, at any company, of the supplier and of the suppliers sharing
    /// its CNPJ root. The supplier's own account at the company, when there is one, is named apart.
    /// </summary>
    public class AdiantamentosAFornecedoresParaBaixaReader : BasicReader
    {
        public AdiantamentosAFornecedoresParaBaixaDTO ListaAdiantamentos(int idEmpresa, int idFornecedor)
        {
            var contas = Db.GetTable<ContaDeAdiantamentoEntity>();
            var dto = new AdiantamentosAFornecedoresParaBaixaDTO { IdEmpresa = idEmpresa, IdFornecedor = idFornecedor };
            // With no account for this company and supplier, IdContaDeAdiantamento and
            // IdContaContabil stay at their defaults.
            var propria = contas.FirstOrDefault(c => c.IdEmpresa == idEmpresa && c.IdTitular == idFornecedor);
            if (propria != null)
            {
                dto.IdContaDeAdiantamento = propria.Id;
                dto.IdContaContabil = propria.IdContaContabil;
            }

            var cnpj = Db.GetTable<ClienteFornecedorEntity>().Where(f => f.Id == idFornecedor).Select(f => f.Cnpj).FirstOrDefault();
            // A throwaway FornecedorDTO is used only to reuse its RaizDoCnpj rule. When that
            // yields null, the raiz != null guard below limits the set to the supplier's own id.
            var raiz = new AdiantamentosAFornecedoresParaBaixaDTO.FornecedorDTO { Cnpj = cnpj }.RaizDoCnpj;
            var fornecedores = Db.GetTable<ClienteFornecedorEntity>().Where(f => f.Id == idFornecedor || (raiz != null && f.Cnpj.StartsWith(raiz)));

            // An account's balance is debits minus credits. For example, debits of 1000 and a
            // credit of 400 give 600, which is kept, while balances of zero or below are dropped.
            // The company join is inner, so an account without a matching company is left out. The
            // municipality join is a left join, so a supplier without one still appears with no
            // municipality name.
            var saldos = (from conta in contas
                          join fornecedor in fornecedores on conta.IdTitular equals fornecedor.Id
                          join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                          join municipio in Db.GetTable<MunicipioEntity>() on fornecedor.IdMunicipio equals municipio.Id into municipios
                          from municipio in municipios.DefaultIfEmpty()
                          where conta.Ativa
                          let valor = Db.GetTable<Adiantamento>().Where(a => a.IdContaDeAdiantamento == conta.Id)
                              .Sum(a => (decimal?)(a.Natureza == "DEBITO" ? a.Valor : -a.Valor)) ?? 0m
                          where valor > 0m
                          orderby empresa.Nome, fornecedor.NomeFantasia
                          select new AdiantamentosAFornecedoresParaBaixaDTO.SaldoDTO
                          {
                              IdContaDeAdiantamento = conta.Id,
                              Empresa = new AdiantamentosAFornecedoresParaBaixaDTO.EmpresaDTO { Id = empresa.Id, NomeFantasia = empresa.Nome },
                              Fornecedor = new AdiantamentosAFornecedoresParaBaixaDTO.FornecedorDTO
                              {
                                  Id = fornecedor.Id,
                                  Cnpj = fornecedor.Cnpj,
                                  Cpf = fornecedor.Cpf,
                                  NomeFantasia = fornecedor.NomeFantasia,
                                  NomeDoMunicipio = municipio.Nome
                              },
                              Valor = valor
                          }).ToList();
            // Saldos can be empty even when the supplier's own account was found above, for
            // instance when that account has no positive balance.
            dto.Saldos = saldos;
            return dto;
        }
    }
}
