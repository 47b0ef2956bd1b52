/*
 * Builds the advance-billing balance per company and customer from the lines posted to one
 * parametrized ledger account. Lines are summed in the database per company and customer. Names
 * are then looked up and the balance filter applied in memory before the details are handed to the
 * DTO.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The balance of advance billing per company and customer, read from the entries of the
    /// account named by CONTA_CONTABIL_FATURAMENTO_ANTECIPADO_CLIENTES: the advance billings credit
    /// it and the offsets against billable items debit it, each entry line naming the customer.
    /// </summary>
    public class BalancoDeFaturamentoAntecipadoRepository : RepositoryBase
    {
        /// <summary>
        /// Lines with this Natureza are debits; any other value is summed as a credit.
        /// </summary>
        private const string Debito = "DEBITO";

        public BalancoDeFaturamentoAntecipadoDTO Consulta(BalancoDeFaturamentoAntecipadoDTO.Filtro filtro)
        {
            var balanco = new BalancoDeFaturamentoAntecipadoDTO();

            var conta = new ContaContabilRepository().ConsultaContaParametrizada("CONTA_CONTABIL_FATURAMENTO_ANTECIPADO_CLIENTES");
            // Without the parametrized account, an empty balance is returned.
            if (conta == null) return balanco;
            var idConta = conta.Id;
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // A null or empty company list means every company.
            var todasAsEmpresas = !idsEmpresas.Any();

            // Forecast entries and lines with no customer are left out. Summing decimal? with ?? 0
            // gives 0 for a group with no debits or no credits.
            var linhas = (from partida in Db.GetTable<PartidaContabilEntity>()
                          join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                          where partida.IdContaContabil == idConta && partida.IdClienteFornecedor != null && !lancamento.IsPrevisao &&
                                (todasAsEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                          group partida by new { lancamento.IdEmpresa, IdCliente = partida.IdClienteFornecedor.Value } into g
                          select new
                          {
                              g.Key.IdEmpresa,
                              g.Key.IdCliente,
                              Creditos = g.Where(p => p.Natureza != Debito).Sum(p => (decimal?)p.Valor) ?? 0,
                              Debitos = g.Where(p => p.Natureza == Debito).Sum(p => (decimal?)p.Valor) ?? 0
                          }).ToList();

            var idsClientes = linhas.Select(l => l.IdCliente).Distinct().ToList();
            var clientes = Db.GetTable<ClienteFornecedorEntity>().Where(c => idsClientes.Contains(c.Id)).ToDictionary(c => c.Id);
            // All companies are loaded for their names. A company or customer not found leaves its
            // name null.
            var empresas = Db.GetTable<EmpresaEntity>().ToDictionary(e => e.Id, e => e.Nome);

            // ConsiderarComSaldo keeps groups whose credits differ from their debits, and
            // ConsiderarSemSaldo keeps those where they match; with both or neither set, every
            // group stays. For example, credits of 1500 against debits of 300 pass only when
            // ConsiderarComSaldo is set or neither flag is.
            var detalhes = linhas
                .Where(l => (filtro.ConsiderarComSaldo && l.Creditos != l.Debitos) || (filtro.ConsiderarSemSaldo && l.Creditos == l.Debitos) ||
                            (!filtro.ConsiderarComSaldo && !filtro.ConsiderarSemSaldo))
                .Select(l => new BalancoDeFaturamentoAntecipadoDTO.Detalhe
                {
                    IdEmpresa = l.IdEmpresa,
                    IdCliente = l.IdCliente,
                    NomeDaEmpresa = empresas.ContainsKey(l.IdEmpresa) ? empresas[l.IdEmpresa] : null,
                    NomeDoCliente = clientes.ContainsKey(l.IdCliente) ? clientes[l.IdCliente].Nome : null,
                    NomeFantasiaDoCliente = clientes.ContainsKey(l.IdCliente) ? clientes[l.IdCliente].NomeFantasia : null,
                    ValorCreditos = l.Creditos,
                    ValorDebitos = l.Debitos
                })
                .OrderBy(d => d.NomeDaEmpresa).ThenBy(d => d.NomeDoCliente)
                .ToList();

            balanco.CarregaDetalhes(detalhes);
            return balanco;
        }
    }
}
