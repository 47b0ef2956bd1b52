/*
 * Turns one pedido awaiting loading into a loading order dated today for the pedido's farm and
 * issuing user. Items with no assigned bateladas become one order line for their full quantity.
 * Otherwise the quantity is split across the bateladas in order.
 */
namespace Domain.Racoes
{
    using DataTransfer.DTO;
    using System;
    using System.Linq;

    public class OrdemDeCarregamentoDeRacaoFactory
    {
        public OrdemDeCarregamentoDeRacaoBO CriaOrdem(PedidosDeRacaoACarregarDTO.Pedido pedido, int idUsuario)
        {
            var ordem = new OrdemDeCarregamentoDeRacaoBO
            {
                DataDeEmissao = DateTime.Today,
                IdGranja = pedido.IdGranja,
                IdUsuarioDeEmissao = idUsuario
            }; 

            foreach (var item in pedido.Itens)
            {
                if (item.BateladasDestinadas == null || !item.BateladasDestinadas.Any())
                {
                    var itemDeOrdem =
                        new OrdemDeCarregamentoDeRacaoBO.Item
                        {
                            IdItemDePedido = item.Id,
                            Quantidade = item.Quantidade
                        };

                    ordem.AdicionaItem(itemDeOrdem);
                    continue;
                }

                // Each batelada takes the smaller of the remaining quantity and its own. For
                // example, 10 with bateladas of 4 and 8 yields lines of 4 and 6. If the bateladas
                // sum to less, the rest gets no line.
                foreach (var batelada in item.BateladasDestinadas)
                {
                    var itemDeOrdem =
                        new OrdemDeCarregamentoDeRacaoBO.Item
                        {
                            IdBatelada = batelada.IdBatelada,
                            IdItemDePedido = item.Id,
                            Quantidade = Math.Min(item.Quantidade, batelada.Quantidade)
                        };

                    ordem.AdicionaItem(itemDeOrdem);
                    // This decrements the DTO's own Quantidade, so the pedido passed in ends up
                    // holding each item's unassigned remainder.
                    item.Quantidade -= itemDeOrdem.Quantidade;
                    if (item.Quantidade <= 0) {
                        break;
                    }
                }
            }

            return ordem;

        }
    }
}
