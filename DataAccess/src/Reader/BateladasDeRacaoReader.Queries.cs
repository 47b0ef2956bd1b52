/*
 * Holds two unmaterialised queries for BateladasDeRacaoReader: feed batches with their stock item,
 * and batch destinations with the order and farm they serve. Both return IQueryable, so any filter
 * or projection added on top runs in the database in the same query. Every join is an inner join,
 * so rows whose related row is missing drop out.
 */
namespace DataAccess.Reader
{
    using DataAccess.Entity;
    using DataTransfer.DTO;
    using Domain.entity;
    using System.Linq;

    public partial class BateladasDeRacaoReader
    {
        /// <summary>
        /// Feed batches with the stock item of the production plan line they were made for.
        /// </summary>
        IQueryable<BateladasDeRacaoDTO.BateladaDTO> QueryItens
        {
            get
            {
                // The stock item Id is taken from the plan line, because the batch row only points
                // at the plan line. A batch whose plan line row is missing is left out.
                return from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                       join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                       select new BateladasDeRacaoDTO.BateladaDTO
                       {
                           IdBatelada = batelada.Id,
                           NumeroDaBatelada = batelada.NumeroDaBatelada,
                           DataDeProducao = batelada.DataDeProducao,
                           IdItemDeEstoque = itemDoPlano.IdItemDeEstoque,
                           QuantidadeAProduzir = batelada.QuantidadeAProduzir,
                           QuantidadeProduzida = batelada.QuantidadeProduzida,
                           Observacoes = batelada.Observacoes
                       };
            }
        }

        /// <summary>
        /// Where each batch goes: the feed order, and the farm of the order, of each order line it
        /// serves.
        /// </summary>
        IQueryable<BateladasDeRacaoDTO.DestinoDTO> QueryDestinos
        {
            get
            {
                // Gives one row per destination record, so a batch split over three order lines
                // yields three DestinoDTO rows with the same IdBatelada. Quantidade is the
                // destination's share, not the batch total.
                return from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                       join batelada in Db.GetTable<BateladaDeRacaoEntity>() on destino.IdBatelada equals batelada.Id
                       join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                       join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                       select new BateladasDeRacaoDTO.DestinoDTO
                       {
                           // IdGranja comes from the order header reached through the order line.
                           // DataDeProducao is copied from the batch, which lets callers filter
                           // destinations by date without another join.
                           IdBatelada = destino.IdBatelada,
                           IdPedido = pedido.Id,
                           IdGranja = pedido.IdGranja,
                           Quantidade = destino.Quantidade,
                           DataDeProducao = batelada.DataDeProducao
                       };
            }
        }
    }
}
