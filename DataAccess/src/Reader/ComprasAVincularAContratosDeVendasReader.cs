/*
 * Finds a stock item's purchase-order items whose quantity is still free to link to grain sale
 * contracts. One query loads every such item with its order, its supplier and the total already
 * linked. The free items are then picked and valued in memory.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Purchase order items of a stock item whose quantity is not yet all linked to grain sale
    /// contracts, with the quantity still free and its value at the order's unit price.
    /// </summary>
    public class ComprasAVincularAContratosDeVendasReader : BasicReader
    {
        public ComprasAVincularAContratosDeVendasDTO ListaComprasAVincular(int idItemDeEstoque)
        {
            // Sorts by order date, then by order id, so older orders come first. The inner join
            // with suppliers drops items whose order's supplier has no registration.
            var compras = (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                           join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                           join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id
                           where item.IdItemDeEstoque == idItemDeEstoque
                           orderby ordem.DataDeElaboracao, ordem.Id
                           select new
                           {
                               // Vinculada sums the linked quantities per item. The cast to
                               // decimal? lets an item with no links give null, which then becomes
                               // 0.
                               IdItemDeOrdem = item.Id,
                               IdOrdem = ordem.Id,
                               ordem.DataDeElaboracao,
                               ordem.IdFornecedor,
                               NomeDoFornecedor = fornecedor.Nome,
                               item.Quantidade,
                               item.PrecoUnitario,
                               Vinculada = Db.GetTable<CompraVinculadaAContratoDeVendaEntity>().Where(v => v.IdItemDeOrdem == item.Id).Sum(v => (decimal?)v.Quantidade) ?? 0
                           }).ToList();

            // Only items whose quantity exceeds the linked total stay, so an item linked in full
            // or beyond is dropped and never shown as negative. Example: 100 ordered, 30 linked
            // and a price of 1.2346 give a quantity of 70 and a value of 86.422, rounded to 86.42.
            // decimal.Round sends midpoints to the even digit.
            return new ComprasAVincularAContratosDeVendasDTO
            {
                Itens = compras.Where(c => c.Quantidade > c.Vinculada).Select(c => new ComprasAVincularAContratosDeVendasDTO.Item
                {
                    IdItemDeOrdem = c.IdItemDeOrdem,
                    IdOrdem = c.IdOrdem,
                    DataDeElaboracao = c.DataDeElaboracao,
                    IdFornecedor = c.IdFornecedor,
                    NomeDoFornecedor = c.NomeDoFornecedor,
                    Quantidade = c.Quantidade - c.Vinculada,
                    Valor = decimal.Round((c.Quantidade - c.Vinculada) * c.PrecoUnitario, 2)
                }).ToList()
            };
        }
    }
}
