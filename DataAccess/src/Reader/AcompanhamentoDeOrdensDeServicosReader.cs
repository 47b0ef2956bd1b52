/*
 * Builds the follow-up list of service orders for one agricultural year and season and returns
 * each order with its farm, crop and operation names and the area and hours summed from its
 * records. The farm, operation and crop selections are added one by one as further conditions on a
 * single IQueryable. The database is queried only when ToList runs at the end, in the order farm
 * name then order number.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.dto;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The follow-up of the service orders of the filter's agricultural year and season, of the
    /// farms, operations and crops selected in it (none selected in a list leaves it unfiltered):
    /// each order with the area and hours its records report.
    /// </summary>
    public class AcompanhamentoDeOrdensDeServicosReader : BasicReader
    {
        public AcompanhamentoDeOrdensDeServicosDTO Consulta(FiltroDeAcompanhamentoDeOrdensDeServicosDTO filtro)
        {
            // A null selection becomes an empty list, so the Any checks below skip that condition
            // instead of failing on null.
            var idsFazendas = filtro.Fazendas?.SelectedIds() ?? new System.Collections.Generic.List<int>();
            var idsOperacoes = filtro.Operacoes?.SelectedIds() ?? new System.Collections.Generic.List<int>();
            var idsCulturas = filtro.Culturas?.SelectedIds() ?? new System.Collections.Generic.List<int>();

            // Year and season always apply. The Where calls that follow only narrow this query and
            // run nothing by themselves.
            var ordens = Db.GetTable<OrdemDeServicoEntity>().Where(o => o.IdAnoAgricola == filtro.IdAnoAgricola && o.Safra == filtro.Safra);
            if (idsFazendas.Any()) ordens = ordens.Where(o => idsFazendas.Contains(o.IdFazenda));
            if (idsOperacoes.Any()) ordens = ordens.Where(o => idsOperacoes.Contains(o.IdOperacaoAgricola));
            if (idsCulturas.Any()) ordens = ordens.Where(o => idsCulturas.Contains(o.IdCultura));

            // The left joins keep an order whose farm, crop or operation row is missing. Its name
            // field then comes back empty, and it sorts by that empty farm name.
            var itens = from ordem in ordens
                        join fazenda in Db.GetTable<Fazenda>() on ordem.IdFazenda equals fazenda.Id into fazendas
                        from fazenda in fazendas.DefaultIfEmpty()
                        join cultura in Db.GetTable<CulturaEntity>() on ordem.IdCultura equals cultura.Id into culturas
                        from cultura in culturas.DefaultIfEmpty()
                        join operacao in Db.GetTable<OperacaoAgricolaEntity>() on ordem.IdOperacaoAgricola equals operacao.Id into operacoes
                        from operacao in operacoes.DefaultIfEmpty()
                        orderby fazenda.Nome, ordem.Numero
                        select new AcompanhamentoDeOrdensDeServicosDTO.Item
                        {
                            // AreaRealizada and HorasTrabalhadas are subqueries over the order's
                            // records. An order with no records gets 0 from the ?? fallback rather
                            // than null.
                            IdOrdemDeServico = ordem.Id,
                            Numero = ordem.Numero,
                            DataDeEmissao = ordem.DataDeEmissao,
                            DataExecucaoInicial = ordem.DataExecucaoInicial,
                            DataExecucaoFinal = ordem.DataExecucaoFinal,
                            Situacao = ordem.Situacao,
                            IdFazenda = ordem.IdFazenda,
                            NomeDaFazenda = fazenda.Nome,
                            IdCultura = ordem.IdCultura,
                            NomeDaCultura = cultura.Nome,
                            IdOperacaoAgricola = ordem.IdOperacaoAgricola,
                            NomeDaOperacao = operacao.Nome,
                            AreaOrdenada = ordem.AreaTotal,
                            AreaRealizada = Db.GetTable<ApontamentoDeOrdemDeServicoEntity>().Where(a => a.IdOrdemDeServico == ordem.Id).Sum(a => a.AreaRealizada) ?? 0m,
                            HorasTrabalhadas = Db.GetTable<ApontamentoDeOrdemDeServicoEntity>().Where(a => a.IdOrdemDeServico == ordem.Id).Sum(a => a.HorasTrabalhadas) ?? 0m
                        };
            // Executes the composed query here, so filters, joins, ordering and the per-order sums
            // are all evaluated at this point.
            return new AcompanhamentoDeOrdensDeServicosDTO { Itens = itens.ToList() };
        }
    }
}
