/*
 * Builds the income statement with one column per chosen business unit. Units are loaded and
 * sorted by name, and their positions become column indexes. Postings are summed per account and
 * unit, and DemonstrativoDeResultadoPorColunas.Monta lays out the lines.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DemonstrativoDeResultadoPorUnidadeReader : BasicReader
    {
        /// <summary>
        /// The income statement of the agricultural year with one column per chosen business unit
        /// (by name), and a last column for postings without a unit when asked; closing entries only
        /// when asked.
        /// </summary>
        public DemonstrativoDeResultadoPorColunasDTO GeraDemonstrativo(FiltroDoDemonstrativoDeResultadoPorUnidadeDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var idsFiltrados = filtro.IdsUnidadesDeNegocio ?? new List<int>();
            // Only chosen units that exist become columns, ordered by name. A filter id with no
            // matching unit is simply dropped.
            var unidades = Db.GetTable<UnidadeDeNegocioEntity>().Where(u => idsFiltrados.Contains(u.Id)).OrderBy(u => u.Nome)
                .Select(u => new { u.Id, u.Nome }).ToList();
            var idsUnidades = unidades.Select(u => u.Id).ToList();
            var colunas = unidades.Select(u => u.Nome).ToList();
            var semUnidade = filtro.IncluirLancamentosSemUnidadeDefinida;
            // The extra column sits right after the units, at index unidades.Count, which is where
            // movements without a unit are placed below.
            if (semUnidade) colunas.Add("Sem unidade");
            var fechamento = filtro.IncluirLancamentosDeFechamento;

            // An empty company list matches nothing. Postings without a unit pass only when their
            // column was added, and those with a unit only when that unit is a column. Every
            // column index computed below therefore falls inside the column list.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              where lancamento.IdAnoAgricola == filtro.IdAnoAgricola && idsEmpresas.Contains(lancamento.IdEmpresa)
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao && (fechamento || !lancamento.IsTransferenciaDeSaldo)
                                    && (partida.IdUnidadeDeNegocio == null ? semUnidade : idsUnidades.Contains(partida.IdUnidadeDeNegocio.Value))
                              group partida by new { partida.IdContaContabil, partida.IdUnidadeDeNegocio } into partidas
                              select new { partidas.Key.IdContaContabil, partidas.Key.IdUnidadeDeNegocio, Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor) })
                .ToList()
                .Select(m => new DemonstrativoDeResultadoPorColunas.Movimento
                {
                    IdConta = m.IdContaContabil,
                    Coluna = m.IdUnidadeDeNegocio.HasValue ? idsUnidades.IndexOf(m.IdUnidadeDeNegocio.Value) : unidades.Count,
                    DebitoMenosCredito = m.Valor
                }).ToList();

            return DemonstrativoDeResultadoPorColunas.Monta(colunas, Db.GetTable<ContaContabilEntity>().ToList(), movimentos);
        }
    }
}
