/*
 * Builds one query over maintenance items. It uses inner joins to the maintenance, the asset, its
 * category and the crop year, so items missing any of them are dropped. It uses left joins to the
 * business unit, farm and supplier, whose names may therefore be null. Each filter whose flag is
 * set adds a Where to the same query, and everything runs in the database only at the final
 * ToList.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Every item of the fixed assets' maintenances, with the asset, its category, business unit
    /// and farm, filtered as the caller asks.
    /// </summary>
    public class CustosDeManutencaoAnaliticoReader : BasicReader
    {
        /// <summary>
        /// Returns a DTO whose list may be empty but is never null.
        /// </summary>
        public CustosDeManutencaoAnaliticoDTO Lista(FiltroDeCustosDeManutencaoAnaliticoDTO filtro)
        {
            var custos = from itemDaManutencao in Db.GetTable<ItemDeManutencaoDeAtivoFixoEntity>()
                         join manutencao in Db.GetTable<ManutencaoDeAtivoFixoEntity>() on itemDaManutencao.IdManutencao equals manutencao.Id
                         join item in Db.GetTable<ItemDeImobilizadoEntity>() on manutencao.IdItemDeImobilizado equals item.Id
                         join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id
                         join ano in Db.GetTable<AnoAgricolaEntity>() on manutencao.IdAnoAgricola equals ano.Id
                         join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join fazenda in Db.GetTable<Fazenda>() on item.IdFazenda equals fazenda.Id into fazendas
                         from fazenda in fazendas.DefaultIfEmpty()
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on manutencao.IdFornecedor equals fornecedor.Id into fornecedores
                         from fornecedor in fornecedores.DefaultIfEmpty()
                         select new { itemDaManutencao, manutencao, item, NomeDaCategoria = categoria.Nome, ano.AnoFormatado, NomeDaUnidade = unidade.Nome, NomeDaFazenda = fazenda.Nome, NomeDoFornecedor = fornecedor.Nome };

            // Each filter is applied only when its flag is set, and its id list is then used as it
            // is.
            if (filtro.IsFiltrarAnosAgricolas) custos = custos.Where(c => filtro.IdsAnosAgricolas.Contains(c.manutencao.IdAnoAgricola));
            // With the unit or farm filter on, assets without a unit or farm are always excluded.
            if (filtro.IsFiltrarUnidadesDeNegocio) custos = custos.Where(c => c.item.IdUnidadeDeNegocio.HasValue && filtro.IdsUnidadesDeNegocio.Contains(c.item.IdUnidadeDeNegocio.Value));
            if (filtro.IsFiltrarFazendas) custos = custos.Where(c => c.item.IdFazenda.HasValue && filtro.IdsFazendas.Contains(c.item.IdFazenda.Value));
            if (filtro.IsFiltrarCategorias) custos = custos.Where(c => filtro.IdsCategorias.Contains(c.item.IdCategoria));
            // The period counts only when its flag is set and a period is given. Either end may be
            // left out on its own.
            if (filtro.IsFiltrarPeriodo && filtro.Periodo != null)
            {
                var periodo = filtro.Periodo;
                // The start is compared with the start date's midnight, so an earlier time on that
                // day is ignored.
                if (periodo.ConsiderarDataInicial) custos = custos.Where(c => c.manutencao.DataReferencia >= periodo.DataInicial.Date);
                // The final day is fully included: a final date of 30 June at 14:00 keeps
                // references before 1 July at midnight.
                if (periodo.ConsiderarDataFinal) custos = custos.Where(c => c.manutencao.DataReferencia < periodo.DataFinal.Date.AddDays(1));
            }

            // Items are ordered by fleet code, then date, then item id, so items of one
            // maintenance stay together in insertion order.
            return new CustosDeManutencaoAnaliticoDTO
            {
                Itens = (from c in custos
                         orderby c.item.CodigoDeFrota, c.manutencao.DataReferencia, c.itemDaManutencao.Id
                         select new CustosDeManutencaoAnaliticoDTO.Item
                         {
                             IdManutencao = c.manutencao.Id,
                             DataReferencia = c.manutencao.DataReferencia,
                             Tipo = c.manutencao.Tipo,
                             IdItemDeImobilizado = c.item.Id,
                             CodigoDeFrota = c.item.CodigoDeFrota,
                             DescricaoDoItemDeImobilizado = c.item.Descricao,
                             NomeDaCategoria = c.NomeDaCategoria,
                             NomeDoAnoAgricola = c.AnoFormatado,
                             NomeDaUnidadeDeNegocio = c.NomeDaUnidade,
                             NomeDaFazenda = c.NomeDaFazenda,
                             NomeDoFornecedor = c.NomeDoFornecedor,
                             Descricao = c.itemDaManutencao.Descricao,
                             Quantidade = c.itemDaManutencao.Quantidade,
                             Unidade = c.itemDaManutencao.Unidade,
                             Valor = c.itemDaManutencao.Valor
                         }).ToList()
            };
        }
    }
}
