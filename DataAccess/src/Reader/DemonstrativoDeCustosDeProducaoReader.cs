/*
 * Builds a cost statement with one column per cost centre. Each centre's position after sorting by
 * name is its column, which both indexes the balances and ties costs to the centre's produced
 * quantity. Realised postings are summed per account and centre and added into a
 * SaldosPorContaContabil sized to the number of centres. The recursive contas method then builds
 * the account tree level by level, starting at accounts without a parent.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DemonstrativoDeCustosDeProducaoReader : BasicReader
    {
        /// <summary>
        /// The realised postings (debit minus credit, by the account's nature) of the chosen cost
        /// centres (all production centres of the item when none is chosen), one column per centre,
        /// with the cost per unit the centre produced; accounts without postings only when asked.
        /// Sorted by classification, by value ("Valor") or by name ("Alfabética"). Values are in the
        /// currency of the books.
        /// </summary>
        public DemonstrativoDeCustosDeProducaoDTO Consulta(FiltroDoDemonstrativoDeCustosDeProducaoDTO filtro)
        {
            // A null selection counts as none, which switches to every centre linked to the item.
            var idsSelecionados = filtro.IdsCentrosDeCustosSelecionados ?? new List<int>();
            // Sequencia is the index after sorting by name and serves as the column of the
            // centre's values.
            var centros = Db.GetTable<CentroDeCustoEntity>()
                .Where(c => idsSelecionados.Any() ? idsSelecionados.Contains(c.Id) : c.IdItemDeEstoque == filtro.IdItemDeEstoque)
                .OrderBy(c => c.Nome).ToList()
                .Select((c, i) => new DemonstrativoDeCustosDeProducaoDTO.CentroDeCusto
                {
                    Sequencia = i,
                    IdCentroDeCusto = c.Id,
                    Nome = c.Nome,
                    Periodo = c.Periodo,
                    QuantidadeProduzida = c.QuantidadeProduzida ?? 0
                }).ToList();
            var idsCentros = centros.Select(c => c.IdCentroDeCusto).ToList();

            // One value slot per centre, in the same order as idsCentros.
            var saldos = new SaldosPorContaContabil(Db.GetTable<ContaContabilEntity>().ToList(), centros.Count);
            // Every account counts here, each posting as debit minus credit, and forecast postings
            // or entries are left out.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              where partida.IdCentroDeCusto != null && idsCentros.Contains(partida.IdCentroDeCusto.Value)
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao
                              group partida by new { partida.IdContaContabil, IdCentroDeCusto = partida.IdCentroDeCusto.Value } into partidas
                              select new { partidas.Key.IdContaContabil, partidas.Key.IdCentroDeCusto, Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor) }).ToList();
            // IndexOf in idsCentros equals the centre's Sequencia, because both lists were built
            // in the same sorted order.
            foreach (var movimento in movimentos)
                saldos.Soma(movimento.IdContaContabil, idsCentros.IndexOf(movimento.IdCentroDeCusto), movimento.Valor);

            return new DemonstrativoDeCustosDeProducaoDTO
            {
                NomeDoItemDeEstoque = Db.GetTable<ItemDeEstoqueEntity>().Where(i => i.Id == filtro.IdItemDeEstoque).Select(i => i.Nome).FirstOrDefault(),
                CentrosDeCustos = centros,
                Contas = contas(saldos, null, centros, filtro.IsIncluirContasSemMovimentacao, filtro.Ordem)
            };
        }

        private List<DemonstrativoDeCustosDeProducaoDTO.Conta> contas(SaldosPorContaContabil saldos, int? idContaMae,
            List<DemonstrativoDeCustosDeProducaoDTO.CentroDeCusto> centros, bool incluirSemMovimentacao, string ordem)
        {
            // When incluirSemMovimentacao is set, every child account is listed, including those
            // without movement.
            var lista = saldos.Filhas(idContaMae).Where(c => incluirSemMovimentacao || saldos.TemMovimento(c.Id)).Select(c =>
            {
                var valores = saldos.Valores(c);
                // Cost per unit divides the centre's column by its produced quantity and rounds to
                // 4 places, so 1500 over 300 gives 5.0000 and a zero quantity gives 0.
                return new DemonstrativoDeCustosDeProducaoDTO.Conta
                {
                    IdConta = c.Id,
                    CodigoReduzido = c.CodigoReduzido,
                    Classificacao = c.Classificacao,
                    Nome = c.Nome,
                    Grau = c.Grau,
                    Valores = valores,
                    CustosUnitarios = centros.Select(centro => centro.QuantidadeProduzida == 0 ? 0 : decimal.Round(valores[centro.Sequencia] / centro.QuantidadeProduzida, 4)).ToArray(),
                    ValorTotal = valores.Sum(),
                    Contas = contas(saldos, c.Id, centros, incluirSemMovimentacao, ordem)
                };
            }).ToList();
            // "Valor" sorts by descending total and "Alfabética" by name; any other order keeps
            // the order Filhas returned, one tree level at a time.
            if (ordem == "Valor") return lista.OrderByDescending(c => c.ValorTotal).ToList();
            if (ordem == "Alfabética") return lista.OrderBy(c => c.Nome).ToList();
            return lista;
        }
    }
}
