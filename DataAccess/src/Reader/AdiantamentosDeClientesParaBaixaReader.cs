/*
 * Lists the customer advances that can settle a customer's receivables. It groups the ledger
 * entries of the customer, and of customers sharing its CNPJ root, by company and customer, and
 * keeps the positive balances. Names then come from two in-memory dictionaries, and the rows are
 * sorted by company name and then customer name.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The customer advances that may settle a customer's receivables at a company: the positive
    /// balances, at any company, of the customer and of the customers sharing its CNPJ root, on the
    /// account named by CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES (credits less debits, forecasts
    /// left out).
    /// </summary>
    public class AdiantamentosDeClientesParaBaixaReader : BasicReader
    {
        public AdiantamentosDeClientesParaBaixaDTO ListaAdiantamentos(int idEmpresa, int idCliente)
        {
            var conta = new ContaContabilRepository().ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");
            // A missing parameterized account falls back to id 0, which matches only entries
            // recorded under account id 0.
            var idConta = conta == null ? 0 : conta.Id;
            var cnpj = Db.GetTable<ClienteFornecedorEntity>().Where(c => c.Id == idCliente).Select(c => c.Cnpj).FirstOrDefault();
            // The root is the first 8 characters of the CNPJ. An empty CNPJ, one shorter than 8
            // characters or one starting with eight zeros yields null, so only the customer itself
            // is matched.
            var raiz = string.IsNullOrEmpty(cnpj) || cnpj.StartsWith("00000000") || cnpj.Length < 8 ? null : cnpj.Substring(0, 8);
            var clientes = Db.GetTable<ClienteFornecedorEntity>().Where(c => c.Id == idCliente || (raiz != null && c.Cnpj.StartsWith(raiz)));

            // The grouping and the credits-minus-debits sum run in the database. The Valor > 0
            // filter runs in memory after the first ToList, so zero and negative groups are
            // fetched and then dropped.
            var saldos = (from partida in Db.GetTable<PartidaContabilEntity>()
                          join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                          join cliente in clientes on partida.IdClienteFornecedor equals cliente.Id
                          where partida.IdContaContabil == idConta && !partida.IsPrevisao && !lancamento.IsPrevisao
                          group partida by new { lancamento.IdEmpresa, IdCliente = cliente.Id } into grupo
                          select new
                          {
                              grupo.Key.IdEmpresa,
                              grupo.Key.IdCliente,
                              Valor = grupo.Sum(p => p.Natureza == "CREDITO" ? p.Valor : -p.Valor)
                          }).ToList().Where(s => s.Valor > 0m).ToList();

            var idsClientes = saldos.Select(s => s.IdCliente).Distinct().ToList();
            // Loads data only for customers that have a balance. Every such id comes from the same
            // table through the join above, so the indexer lookups below find them.
            var dadosDosClientes = Db.GetTable<ClienteFornecedorEntity>().Where(c => idsClientes.Contains(c.Id))
                .Select(c => new { c.Id, c.NomeFantasia, c.Cnpj, c.Cpf }).ToList().ToDictionary(c => c.Id);
            // Loads all companies. A company id missing from it gets a null name through the
            // ContainsKey check instead of throwing.
            var empresas = Db.GetTable<EmpresaEntity>().Select(e => new { e.Id, e.Nome }).ToList().ToDictionary(e => e.Id, e => e.Nome);

            // Sorting is done in memory on the resolved names, and null company names come first.
            return new AdiantamentosDeClientesParaBaixaDTO
            {
                IdEmpresa = idEmpresa,
                IdCliente = idCliente,
                Saldos = saldos.Select(s => new AdiantamentosDeClientesParaBaixaDTO.SaldoDTO
                {
                    IdEmpresa = s.IdEmpresa,
                    NomeDaEmpresa = empresas.ContainsKey(s.IdEmpresa) ? empresas[s.IdEmpresa] : null,
                    IdCliente = s.IdCliente,
                    NomeDoCliente = dadosDosClientes[s.IdCliente].NomeFantasia,
                    Cnpj = dadosDosClientes[s.IdCliente].Cnpj,
                    Cpf = dadosDosClientes[s.IdCliente].Cpf,
                    Valor = s.Valor
                }).OrderBy(s => s.NomeDaEmpresa).ThenBy(s => s.NomeDoCliente).ToList()
            };
        }
    }
}
