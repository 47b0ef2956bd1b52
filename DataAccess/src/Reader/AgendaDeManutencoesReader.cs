/*
 * Builds the maintenance agenda by joining each scheduled maintenance with its asset, category,
 * maintenance type and optional business unit. Each optional condition of the filter is added to
 * the query in turn. The result is projected with the asset's highest fuel meter reading, and
 * Normaliza is called on the DTO before returning.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Scheduled maintenances of the fixed assets, done ("Realizada") or still to do ("A
    /// Realizar"), with the asset's latest meter reading from its fuelings.
    /// </summary>
    public class AgendaDeManutencoesReader : BasicReader
    {
        public AgendaDeManutencoesDTO ConsultaAgenda(FiltroDaAgendaDeManutencoesDTO filtro)
        {
            // The inner joins drop a maintenance whose asset, category or type is missing. The
            // business unit is a left join, so an asset without one stays, with a null unit name.
            var manutencoes = from manutencao in Db.GetTable<ManutencaoAgendadaEntity>()
                              join item in Db.GetTable<ItemDeImobilizadoEntity>() on manutencao.IdItemDeImobilizado equals item.Id
                              join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id
                              join tipo in Db.GetTable<TipoDeManutencaoEntity>() on manutencao.IdTipoDeManutencao equals tipo.Id
                              join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id into unidades
                              from unidade in unidades.DefaultIfEmpty()
                              select new { manutencao, item, categoria, tipo, NomeDaUnidade = unidade.Nome };

            // Each IsFiltrar flag turns on its condition. The id lists are read only when their
            // flag is set.
            if (filtro.IsFiltrarCategorias) manutencoes = manutencoes.Where(m => filtro.IdsCategorias.Contains(m.item.IdCategoria));
            if (filtro.IsFiltrarTiposDeManutencao) manutencoes = manutencoes.Where(m => filtro.IdsTiposDeManutencao.Contains(m.manutencao.IdTipoDeManutencao));
            // With this filter on, assets with no business unit are excluded.
            if (filtro.IsFiltrarUnidadesDeNegocio) manutencoes = manutencoes.Where(m => m.item.IdUnidadeDeNegocio.HasValue && filtro.IdsUnidadesDeNegocio.Contains(m.item.IdUnidadeDeNegocio.Value));
            if (filtro.IsFiltrarSituacoes)
            {
                // If both flags are false no maintenance matches, and if both are true every one
                // does. Realizada means DataRealizada is set.
                var realizadas = filtro.IsIncluirRealizadas;
                var aRealizar = filtro.IsIncluirARealizar;
                manutencoes = manutencoes.Where(m => (realizadas && m.manutencao.DataRealizada != null) || (aRealizar && m.manutencao.DataRealizada == null));
            }
            // A null PeriodoRealizacao is ignored even when the flag is set. Each bound applies
            // only when its Considerar flag is on.
            if (filtro.IsFiltrarPeriodoRealizacao && filtro.PeriodoRealizacao != null)
            {
                var periodo = filtro.PeriodoRealizacao;
                // A maintenance not yet done has a null DataRealizada, so this comparison fails
                // and either bound drops it.
                if (periodo.ConsiderarDataInicial) manutencoes = manutencoes.Where(m => m.manutencao.DataRealizada >= periodo.DataInicial.Date);
                // The end bound is exclusive at midnight of the next day, so any time on the last
                // day is included.
                if (periodo.ConsiderarDataFinal) manutencoes = manutencoes.Where(m => m.manutencao.DataRealizada < periodo.DataFinal.Date.AddDays(1));
            }

            // Ordered by fleet code and then by scheduled date.
            var itens = (from m in manutencoes
                         orderby m.item.CodigoDeFrota, m.manutencao.DataPrevista
                         select new AgendaDeManutencoesDTO.Item
                         {
                             // HorimetroOdometroAtual is the highest meter value among the asset's
                             // fuelings, and it is null when the asset has none.
                             Id = m.manutencao.Id,
                             IdRegra = m.manutencao.IdRegra,
                             IdItemDeImobilizado = m.manutencao.IdItemDeImobilizado,
                             IdCategoriaDeImobilizado = m.item.IdCategoria,
                             IdTipoDeManutencao = m.manutencao.IdTipoDeManutencao,
                             HorimetroPrevisto = m.manutencao.HorimetroPrevisto,
                             KmPrevisto = m.manutencao.KmPrevisto,
                             DataPrevista = m.manutencao.DataPrevista,
                             HorimetroRealizado = m.manutencao.HorimetroRealizado,
                             KmRealizado = m.manutencao.KmRealizado,
                             DataRealizada = m.manutencao.DataRealizada,
                             IdUnidadeDeNegocio = m.item.IdUnidadeDeNegocio,
                             TipoDeCiclo = m.manutencao.TipoDeCiclo,
                             HorimetroOdometroAtual = Db.GetTable<AbastecimentoDeCombustivelEntity>().Where(a => a.IdItemDeImobilizado == m.item.Id).Max(a => (decimal?)a.HorimetroOdometro),
                             DescricaoDoItemDeImobilizado = m.item.Descricao,
                             CodigoDeFrota = m.item.CodigoDeFrota,
                             NomeDaCategoriaDeImobilizado = m.categoria.Nome,
                             DescricaoDoTipoDeManutencao = m.tipo.Descricao,
                             NomeDaUnidadeDeNegocio = m.NomeDaUnidade
                         }).ToList();

            var agenda = new AgendaDeManutencoesDTO { Itens = itens };
            // Normaliza runs on the full list after the query, before the agenda is returned.
            agenda.Normaliza();
            return agenda;
        }
    }
}
