/*
 * Builds the monthly income statement by turning each account's postings, summed per calendar
 * month, into movements indexed by month column. These movements, with all accounts, go to
 * DemonstrativoDeResultadoPorColunas.Monta, which lays out the lines.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DemonstrativoDeResultadoMensalReader : BasicReader
    {
        /// <summary>
        /// The income statement of the agricultural year by month (the months from the year's first
        /// to its last date), for the chosen companies and business units (postings without a unit
        /// when asked; closing entries only when asked).
        /// </summary>
        public DemonstrativoDeResultadoPorColunasDTO GeraDemonstrativo(FiltroDoDemonstrativoDeResultadoMensalDTO filtro)
        {
            // When the agricultural year is not found the month list stays empty, so every
            // movement is dropped later and only lines of zeros remain.
            var ano = Db.GetTable<AnoAgricolaEntity>().FirstOrDefault(a => a.Id == filtro.IdAnoAgricola);
            var meses = new List<System.DateTime>();
            // Months start on the first day of the start month and step by one until past
            // DataFinal. A year from 15/07 to 30/06 yields the months 07 through 06, twelve
            // columns.
            if (ano != null)
                for (var mes = new System.DateTime(ano.DataInicial.Year, ano.DataInicial.Month, 1); mes <= ano.DataFinal; mes = mes.AddMonths(1))
                    meses.Add(mes);

            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var idsUnidades = filtro.IdsUnidadesDeNegocio ?? new List<int>();
            var semUnidade = filtro.IncluirLancamentosSemUnidadeDefinida;
            var fechamento = filtro.IncluirLancamentosDeFechamento;
            // An empty company list matches no company here. A posting without a unit passes only
            // when semUnidade is set, and one with a unit only when its unit is chosen. Values are
            // debits less credits per account and month. Months outside the year's columns get
            // index -1 and are removed by the final Where.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              where lancamento.IdAnoAgricola == filtro.IdAnoAgricola && idsEmpresas.Contains(lancamento.IdEmpresa)
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao && (fechamento || !lancamento.IsTransferenciaDeSaldo)
                                    && (partida.IdUnidadeDeNegocio == null ? semUnidade : idsUnidades.Contains(partida.IdUnidadeDeNegocio.Value))
                              group partida by new { partida.IdContaContabil, lancamento.DataReferencia.Year, lancamento.DataReferencia.Month } into partidas
                              select new { partidas.Key.IdContaContabil, partidas.Key.Year, partidas.Key.Month, Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor) })
                .ToList()
                .Select(m => new DemonstrativoDeResultadoPorColunas.Movimento
                {
                    IdConta = m.IdContaContabil,
                    Coluna = meses.FindIndex(d => d.Year == m.Year && d.Month == m.Month),
                    DebitoMenosCredito = m.Valor
                })
                .Where(m => m.Coluna >= 0).ToList();

            return DemonstrativoDeResultadoPorColunas.Monta(meses.Select(m => m.ToString("MM/yyyy")).ToList(), Db.GetTable<ContaContabilEntity>().ToList(), movimentos);
        }
    }
}
