/*
 * Lists financial movements with their budget allocations in three stages. First, a filtered and
 * ordered query reads the movements with their company and bank account names. Second, batched
 * reads fetch the allocations whose origin is those movements, and then their items through
 * ApropriacaoDoBudgetReader.ListaItens. Third, an in-memory pass attaches the items to each
 * movement and totals them. Ids pass between the stages in blocks of at most 2000, so the number
 * of queries grows with the number of movements.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ApropriacoesDoBudgetReader : BasicReader
    {
        /// <summary>
        /// The financial movements chosen by the filter (transfers between accounts only when asked)
        /// with their allocations to budget accounts; filtering by accounts keeps the movements
        /// allocated to one of them.
        /// </summary>
        public ApropriacoesDoBudgetDTO Lista(FiltroDeApropriacoesDoBudgetDTO filtro)
        {
            // Company and account are left-joined, so a movement whose company or account is
            // missing still appears, with an empty name.
            var query = from movimentacao in Db.GetTable<MovimentacaoFinanceiraEntity>()
                        join empresa in Db.GetTable<EmpresaEntity>() on movimentacao.IdEmpresa equals empresa.Id into empresas
                        from empresa in empresas.DefaultIfEmpty()
                        join conta in Db.GetTable<ContaCorrenteEntity>() on movimentacao.IdContaCorrente equals conta.Id into contas
                        from conta in contas.DefaultIfEmpty()
                        select new { movimentacao, NomeDaEmpresa = empresa.Nome, NomeDaConta = conta.Nome };

            if (!filtro.IsConsiderarTransferencias)
                query = query.Where(m => m.movimentacao.IdTransferencia == null);
            if (filtro.IsFiltrarEmpresas && filtro.IdsEmpresas != null)
            {
                var ids = filtro.IdsEmpresas;
                query = query.Where(m => ids.Contains(m.movimentacao.IdEmpresa));
            }
            if (filtro.IsFiltrarContasCorrentes && filtro.IdsContasCorrentes != null)
            {
                var ids = filtro.IdsContasCorrentes;
                query = query.Where(m => ids.Contains(m.movimentacao.IdContaCorrente));
            }
            if (filtro.IsFiltrarData && filtro.Periodo != null)
            {
                if (filtro.Periodo.IsDataInicialInformada)
                {
                    var inicio = filtro.Periodo.DataInicial.Date;
                    query = query.Where(m => m.movimentacao.Data >= inicio);
                }
                if (filtro.Periodo.IsDataFinalInformada)
                {
                    // Adding a day and comparing with < keeps the whole final day. For a final
                    // date of 10 March at 15:30, fim is 11 March at 00:00, so a movement at 10
                    // March 23:59 is kept.
                    var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                    query = query.Where(m => m.movimentacao.Data < fim);
                }
            }
            if (filtro.IsFiltrarContas && filtro.IdsContas != null)
            {
                var ids = filtro.IdsContas;
                // Keeps a movement only when at least one item of an allocation made for it, under
                // the origin "MovimentacaoFinanceira", is posted to one of the chosen accounts.
                // The movement's other items are still loaded later.
                query = query.Where(m => (from a in Db.GetTable<ApropriacaoDoBudgetEntity>()
                                          join i in Db.GetTable<ItemDeApropriacaoDoBudgetEntity>() on a.Id equals i.IdApropriacao
                                          where a.Origem == "MovimentacaoFinanceira" && a.IdOrigem == m.movimentacao.Id && ids.Contains(i.IdConta)
                                          select i.Id).Any());
            }

            var movimentacoes = query.OrderBy(m => m.movimentacao.Data).ThenBy(m => m.movimentacao.Id)
                .Select(m => new ApropriacoesDoBudgetDTO.Movimentacao
                {
                    Origem = "MovimentacaoFinanceira",
                    IdOrigem = m.movimentacao.Id,
                    Data = m.movimentacao.Data,
                    IdEmpresa = m.movimentacao.IdEmpresa,
                    NomeDaEmpresa = m.NomeDaEmpresa,
                    IdContaCorrente = m.movimentacao.IdContaCorrente,
                    NomeDaContaCorrente = m.NomeDaConta,
                    Natureza = m.movimentacao.Natureza,
                    Descricao = m.movimentacao.Descricao,
                    Valor = m.movimentacao.Valor
                }).ToList();

            var idsMovimentacoes = movimentacoes.Select(m => m.IdOrigem).ToList();
            var apropriacoes = new List<ApropriacaoDoBudgetEntity>();
            foreach (var bloco in Blocos(idsMovimentacoes))
                apropriacoes.AddRange(Db.GetTable<ApropriacaoDoBudgetEntity>().Where(a => a.Origem == "MovimentacaoFinanceira" && bloco.Contains(a.IdOrigem)).ToList());
            var itens = new List<ApropriacaoDoBudgetDTO.Item>();
            var reader = new ApropriacaoDoBudgetReader();
            foreach (var bloco in Blocos(apropriacoes.Select(a => a.Id).ToList()))
                itens.AddRange(reader.ListaItens(bloco));
            var itensPorApropriacao = itens.ToLookup(i => i.IdApropriacao);
            // Keyed by movement id. When several allocations point to the same movement, only the
            // first one in the fetched list supplies the items.
            var apropriacaoPorMovimentacao = apropriacoes.GroupBy(a => a.IdOrigem).ToDictionary(g => g.Key, g => g.First().Id);

            foreach (var movimentacao in movimentacoes)
            {
                int idApropriacao;
                // A movement with no allocation gets an empty item list, so its ValorApropriado
                // sums to 0.
                movimentacao.Itens = apropriacaoPorMovimentacao.TryGetValue(movimentacao.IdOrigem, out idApropriacao)
                    ? itensPorApropriacao[idApropriacao].ToList() : new List<ApropriacaoDoBudgetDTO.Item>();
                movimentacao.ValorApropriado = movimentacao.Itens.Sum(i => i.Valor);
            }
            return new ApropriacoesDoBudgetDTO { Movimentacoes = movimentacoes };
        }

        /// <summary>
        /// Splits the ids into consecutive lists of at most 2000 each. For example, 4500 ids give
        /// blocks of 2000, 2000 and 500, and an empty list gives no block, so no query is run for
        /// it.
        /// </summary>
        private static IEnumerable<List<int>> Blocos(List<int> ids)
        {
            for (int i = 0; i < ids.Count; i += 2000)
                yield return ids.Skip(i).Take(2000).ToList();
        }
    }
}
