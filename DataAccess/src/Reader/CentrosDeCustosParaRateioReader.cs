/*
 * Builds the allocation list of active cost centres in one query, ordered by name. Each centre
 * gets the name of its stock item and the abbreviations of both its own unit of measure and that
 * item's unit.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the active cost centres that can share an allocation, with the product and unit of
    /// each one; the percentage to allocate is left for the user to fill.
    /// </summary>
    public class CentrosDeCustosParaRateioReader : BasicReader
    {
        public CentrosDeCustosParaRateioDTO Lista()
        {
            // The unit table is joined twice, once for the centre's own unit and once for its
            // stock item's unit, so it is held in one variable.
            var unidadesDeMedida = Db.GetTable<UnidadeDeMedidaEntity>();
            // All joins here are left joins, so a centre with no unit or no stock item still
            // appears, with those names null. Without a stock item the product unit is also null,
            // because that join keys on the item.
            var itens = from centro in Db.GetTable<CentroDeCustoEntity>()
                        where centro.Ativo
                        join unidade in unidadesDeMedida on centro.IdUnidadeDeMedida equals unidade.Id into unidades
                        from unidade in unidades.DefaultIfEmpty()
                        join item in Db.GetTable<ItemDeEstoqueEntity>() on centro.IdItemDeEstoque equals item.Id into itensDeEstoque
                        from item in itensDeEstoque.DefaultIfEmpty()
                        join unidadeDoProduto in unidadesDeMedida on item.IdUnidade equals unidadeDoProduto.Id into unidadesDoProduto
                        from unidadeDoProduto in unidadesDoProduto.DefaultIfEmpty()
                        orderby centro.Nome
                        select new CentrosDeCustosParaRateioDTO.Item
                        {
                            IdCentroDeCusto = centro.Id,
                            Nome = centro.Nome,
                            IdUnidadeDeNegocio = centro.IdUnidadeDeNegocio,
                            NomeDoItemDeEstoque = item.Nome,
                            Periodo = centro.Periodo,
                            Capacidade = centro.Capacidade,
                            QuantidadeProduzida = centro.QuantidadeProduzida,
                            AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                            AbreviaturaDaUnidadeDeMedidaDoProduto = unidadeDoProduto.Abreviatura
                        };
            return new CentrosDeCustosParaRateioDTO { Itens = itens.ToList() };
        }
    }
}
