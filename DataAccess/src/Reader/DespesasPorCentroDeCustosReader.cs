/*
 * Builds a matrix of accounts by cost centre. The database sums realised postings per account and
 * cost centre; in memory, each account then becomes an item with one value per requested centre,
 * and the items are grouped under their mother account. Only entries of the agricultural year
 * whose date range holds the final date and dated up to that day are counted. The order of each
 * item's values follows the filter's centre list once duplicates are removed.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DespesasPorCentroDeCustosReader : BasicReader
    {
        /// <summary>
        /// The realised postings (debit minus credit) in the chosen companies and cost centres of the
        /// agricultural year that holds the final date, up to that date, one column per cost centre
        /// in the filter's order; apportionment entries only when asked. Each account that received
        /// postings is an item under its mother account.
        /// </summary>
        public DespesasPorCentroDeCustosDTO Consulta(FiltroDeDespesasPorCentroDeCustosDTO filtro)
        {
            // Distinct stops a centre listed twice from giving two columns; the columns follow
            // first appearance. A null list becomes empty, and then nothing matches and Grupos is
            // empty.
            var idsCentros = (filtro.IdsCentrosDeCustos ?? new List<int>()).Distinct().ToList();
            // Unlike the year-and-centre reader, an empty company list here matches no entry at
            // all.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var dataFinal = filtro.DataFinal.Date;
            // Exclusive next-day bound so entries at any time on the final day count: a final date
            // of 31/03 15:00 gives dataFinal 31/03 00:00 and fim 01/04 00:00.
            var fim = dataFinal.AddDays(1);
            // The cast to int? makes FirstOrDefault yield null when no year covers the date, and
            // ?? turns that into 0. If several years cover it, the first row returned is used.
            var idAno = Db.GetTable<AnoAgricolaEntity>().Where(a => a.DataInicial <= dataFinal && a.DataFinal >= dataFinal)
                .Select(a => (int?)a.Id).FirstOrDefault() ?? 0;
            var incluirRateios = filtro.IncluirRateios;

            // An entry whose origin is null counts as not being an apportionment.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              where partida.IdCentroDeCusto != null && idsCentros.Contains(partida.IdCentroDeCusto.Value)
                                    && idsEmpresas.Contains(lancamento.IdEmpresa) && lancamento.IdAnoAgricola == idAno
                                    && lancamento.DataReferencia < fim && !lancamento.IsPrevisao && !partida.IsPrevisao
                                    && (incluirRateios || lancamento.Origem == null || (lancamento.Origem != "Rateio" && lancamento.Origem != "RateioPorCapacidade"))
                              group partida by new { partida.IdContaContabil, IdCentroDeCusto = partida.IdCentroDeCusto.Value } into partidas
                              select new { partidas.Key.IdContaContabil, partidas.Key.IdCentroDeCusto, Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor) }).ToList();

            var idsContas = movimentos.Select(m => m.IdContaContabil).Distinct().ToList();
            // Loads the whole account table into a dictionary once, so both the item lookups and
            // the mother-account lookups need no further queries.
            var contas = Db.GetTable<ContaContabilEntity>().ToList().ToDictionary(c => c.Id);
            // Ids with no row in the account table are skipped. Each value is the sum for that
            // account and centre, 0 when absent: centres [7, 3] with only 200 on centre 3 give [0,
            // 200].
            var itens = idsContas.Where(id => contas.ContainsKey(id)).Select(id => contas[id]).Select(conta => new
            {
                conta.IdContaMae,
                Item = new DespesasPorCentroDeCustosDTO.Item
                {
                    IdConta = conta.Id,
                    CodigoReduzido = conta.CodigoReduzido,
                    Classificacao = conta.Classificacao,
                    Nome = conta.Nome,
                    Valores = idsCentros.Select(idCentro => movimentos.Where(m => m.IdContaContabil == conta.Id && m.IdCentroDeCusto == idCentro).Sum(m => m.Valor)).ToArray()
                }
            }).ToList();

            // Accounts without a mother are grouped under key 0. When TryGetValue finds no row,
            // mae stays null, so the group gets code 0 and null names. Groups are sorted by the
            // mother's classification, and under LINQ to Objects a null classification sorts
            // first.
            return new DespesasPorCentroDeCustosDTO
            {
                Grupos = itens.GroupBy(i => i.IdContaMae ?? 0)
                    .Select(g =>
                    {
                        ContaContabilEntity mae;
                        contas.TryGetValue(g.Key, out mae);
                        return new DespesasPorCentroDeCustosDTO.Grupo
                        {
                            IdConta = g.Key,
                            CodigoReduzido = mae == null ? 0 : mae.CodigoReduzido,
                            Classificacao = mae == null ? null : mae.Classificacao,
                            Nome = mae == null ? null : mae.Nome,
                            Itens = g.Select(i => i.Item).OrderBy(i => i.Classificacao).ToList()
                        };
                    }).OrderBy(g => g.Classificacao).ToList()
            };
        }
    }
}
