/*
 * Sums the item values of fixed-asset maintenances by asset and agricultural year, after optional
 * filters on agricultural year and reference period. The assets found are then read with their
 * category, plus business unit and farm when present. They are filtered by category in memory and
 * joined to the sums, so sums for assets outside the chosen categories drop out. Agricultural year
 * names come from a lookup over the whole table, and the result goes through the DTO's Normaliza
 * before it is returned.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What the maintenances of each fixed asset cost in each agricultural year, with the names of
    /// its category, business unit and farm.
    /// </summary>
    public class SinteseDasManutencoesDoAtivoFixoReader : BasicReader
    {
        public SinteseDasManutencoesDoAtivoFixoDTO Consulta(FiltroSinteseDasManutencoesDoAtivoFixoDTO filtro)
        {
            var manutencoes = Db.GetTable<ManutencaoDeAtivoFixoEntity>().AsQueryable();
            // The id list is used only when its flag is set; an unset flag means all years.
            if (filtro.IsFiltrarAnosAgricolas) manutencoes = manutencoes.Where(m => filtro.IdsAnosAgricolas.Contains(m.IdAnoAgricola));
            // A set flag with a null period applies no date filter. The end bound is the day after
            // the final date, taken with <, so maintenances on the final date count.
            if (filtro.IsFiltrarPeriodo && filtro.Periodo != null)
            {
                var periodo = filtro.Periodo;
                if (periodo.ConsiderarDataInicial) manutencoes = manutencoes.Where(m => m.DataReferencia >= periodo.DataInicial.Date);
                if (periodo.ConsiderarDataFinal) manutencoes = manutencoes.Where(m => m.DataReferencia < periodo.DataFinal.Date.AddDays(1));
            }

            // Inner join: a maintenance without items adds nothing and forms no group.
            var valores = (from manutencao in manutencoes
                           join itemDaManutencao in Db.GetTable<ItemDeManutencaoDeAtivoFixoEntity>() on manutencao.Id equals itemDaManutencao.IdManutencao
                           group itemDaManutencao.Valor by new { manutencao.IdItemDeImobilizado, manutencao.IdAnoAgricola } into grupo
                           select new { grupo.Key.IdItemDeImobilizado, grupo.Key.IdAnoAgricola, Valor = grupo.Sum() }).ToList();

            var idsItens = valores.Select(v => v.IdItemDeImobilizado).Distinct().ToList();
            // Category is an inner join, so an asset whose category row is missing is dropped;
            // unit and farm are outer joins and give null names when absent.
            var itens = (from item in Db.GetTable<ItemDeImobilizadoEntity>()
                         join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id
                         join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join fazenda in Db.GetTable<Fazenda>() on item.IdFazenda equals fazenda.Id into fazendas
                         from fazenda in fazendas.DefaultIfEmpty()
                         where idsItens.Contains(item.Id)
                         select new { item, NomeDaCategoria = categoria.Nome, NomeDaUnidade = unidade.Nome, NomeDaFazenda = fazenda.Nome }).ToList();
            // This runs after the sums, so filtering by category only removes lines and never
            // changes the values of the lines that remain.
            if (filtro.IsFiltrarCategorias) itens = itens.Where(i => filtro.IdsCategorias.Contains(i.item.IdCategoria)).ToList();
            var anos = Db.GetTable<AnoAgricolaEntity>().ToDictionary(a => a.Id, a => a.AnoFormatado);

            var sintese = new SinteseDasManutencoesDoAtivoFixoDTO
            {
                Itens = (from v in valores
                         join i in itens on v.IdItemDeImobilizado equals i.item.Id
                         orderby i.item.CodigoDeFrota, v.IdAnoAgricola
                         select new SinteseDasManutencoesDoAtivoFixoDTO.Item
                         {
                             IdItemDeImobilizado = i.item.Id,
                             IdCategoria = i.item.IdCategoria,
                             Descricao = i.item.Descricao,
                             CodigoDeFrota = i.item.CodigoDeFrota,
                             AnoDeFabricacao = i.item.AnoDeFabricacao,
                             IdAnoAgricola = v.IdAnoAgricola,
                             IdUnidadeDeNegocio = i.item.IdUnidadeDeNegocio,
                             IdFazenda = i.item.IdFazenda,
                             ValorLiquido = v.Valor,
                             NomeDaCategoria = i.NomeDaCategoria,
                             NomeDoAnoAgricola = anos.ContainsKey(v.IdAnoAgricola) ? anos[v.IdAnoAgricola] : null,
                             NomeDaUnidadeDeNegocio = i.NomeDaUnidade,
                             NomeDaFazenda = i.NomeDaFazenda
                         }).ToList()
            };
            sintese.Normaliza();
            return sintese;
        }
    }
}
