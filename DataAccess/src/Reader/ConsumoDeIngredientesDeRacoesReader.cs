/*
 * Reports how much of each ingredient went into the feed produced over a date range. There is one
 * row per batch destination and ingredient. Destinations are read first, and their batch ids limit
 * the query that sums the weighed kg of each ingredient per batch. The two are then combined in
 * memory, and each ingredient total is split by the share of the batch sent to that destination.
 * The DTO is normalized before it is returned.
 */
using System;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The ingredients used by the feed produced in a period, per batch, order and ingredient.
    /// The ingredient weighed for a batch is shared among the orders it went to in proportion to
    /// the quantity sent to each one.
    /// </summary>
    public class ConsumoDeIngredientesDeRacoesReader : BasicReader
    {
        /// <summary>
        /// Both dates are inclusive.
        /// </summary>
        public ConsumoDeIngredientesDeRacoesDTO ListaConsumo(DateTime dataInicial, DateTime dataFinal)
        {
            // Both bounds are cut to midnight and compared with >= and <=.
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date;
            // One unit table is used for two joins: the product's unit and the ingredient's unit.
            var unidades = Db.GetTable<UnidadeDeMedidaEntity>();

            // One row per destination of each batch. A batch with no destination, or one whose
            // plan item, product, unit, order item, order or farm is missing, gives no row.
            // DataDeProducao.Value reads the date of rows that passed the range filter.
            var destinos = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                            join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                            join produto in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals produto.Id
                            join unidadeDoProduto in unidades on produto.IdUnidade equals unidadeDoProduto.Id
                            join destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>() on batelada.Id equals destino.IdBatelada
                            join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                            join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                            join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                            where batelada.DataDeProducao >= inicio && batelada.DataDeProducao <= fim
                            select new
                            {
                                IdBatelada = batelada.Id,
                                DataDeProducao = batelada.DataDeProducao.Value,
                                DataAtualizacao = batelada.DataEHoraDaProducao,
                                batelada.NumeroDaBatelada,
                                batelada.QuantidadeProduzida,
                                IdProduto = produto.Id,
                                NomeDoProduto = produto.Nome,
                                IdUnidadeDoProduto = unidadeDoProduto.Id,
                                AbreviaturaDaUnidadeDoProduto = unidadeDoProduto.Abreviatura,
                                NumeroDoPedido = pedido.Id,
                                DataDeEmissaoDoPedido = pedido.DataDeEmissao,
                                IdGranja = granja.Id,
                                NomeDaGranja = granja.Nome,
                                QuantidadeDestinada = destino.Quantidade,
                                QuantidadePedida = itemDoPedido.Quantidade
                            }).ToList();
            // Distinct because a batch appears once per destination.
            var idsBateladas = destinos.Select(d => d.IdBatelada).Distinct().ToList();

            // Adds up the weighed kg per batch and ingredient over all weighings of the batch.
            // Name and unit are part of the group key so they can be read from it.
            var ingredientes = (from pesagem in Db.GetTable<PesagemDeIngredientesParaRacaoEntity>()
                                join pesado in Db.GetTable<IngredientePesadoParaRacaoEntity>() on pesagem.Id equals pesado.IdPesagem
                                join ingrediente in Db.GetTable<ItemDeEstoqueEntity>() on pesado.IdIngrediente equals ingrediente.Id
                                join unidade in unidades on ingrediente.IdUnidade equals unidade.Id
                                where idsBateladas.Contains(pesagem.IdBatelada)
                                group pesado by new { pesagem.IdBatelada, IdIngrediente = ingrediente.Id, ingrediente.Nome, IdUnidade = unidade.Id, unidade.Abreviatura } into grupo
                                select new
                                {
                                    grupo.Key.IdBatelada,
                                    grupo.Key.IdIngrediente,
                                    NomeDoIngrediente = grupo.Key.Nome,
                                    IdUnidadeDoIngrediente = grupo.Key.IdUnidade,
                                    AbreviaturaDaUnidadeDoIngrediente = grupo.Key.Abreviatura,
                                    Quantidade = grupo.Sum(i => i.InclusaoEfetivaKgTotal)
                                }).ToList().ToLookup(i => i.IdBatelada);

            // Pairs each destination with every ingredient of its batch, so a batch with no
            // weighings yields no rows. Rows are ordered by date, batch number, order number and
            // ingredient name.
            var itens = from destino in destinos
                        from ingrediente in ingredientes[destino.IdBatelada]
                        orderby destino.DataDeProducao, destino.NumeroDaBatelada, destino.NumeroDoPedido, ingrediente.NomeDoIngrediente
                        select new ConsumoDeIngredientesDeRacoesDTO.Item
                        {
                            // The share is ingredient kg × quantity sent ÷ quantity produced,
                            // computed with the values before the int casts. For example, 40 kg in
                            // a batch of 2000 of which 500 went to this order gives 40 × 500 ÷
                            // 2000 = 10 kg. When the produced quantity is 0, the share is 0
                            // instead of a division by zero.
                            DataDeProducao = destino.DataDeProducao,
                            DataAtualizacao = destino.DataAtualizacao,
                            NumeroDaBatelada = destino.NumeroDaBatelada,
                            IdProduto = destino.IdProduto,
                            NomeDoProduto = destino.NomeDoProduto,
                            IdUnidadeDoProduto = destino.IdUnidadeDoProduto,
                            AbreviaturaDaUnidadeDoProduto = destino.AbreviaturaDaUnidadeDoProduto,
                            NumeroDoPedido = destino.NumeroDoPedido,
                            DataDeEmissaoDoPedido = destino.DataDeEmissaoDoPedido,
                            IdGranja = destino.IdGranja,
                            NomeDaGranja = destino.NomeDaGranja,
                            IdIngrediente = ingrediente.IdIngrediente,
                            NomeDoIngrediente = ingrediente.NomeDoIngrediente,
                            IdUnidadeDoIngrediente = ingrediente.IdUnidadeDoIngrediente,
                            AbreviaturaDaUnidadeDoIngrediente = ingrediente.AbreviaturaDaUnidadeDoIngrediente,
                            QuantidadeProduzida = (int)destino.QuantidadeProduzida,
                            QuantidadeDestinada = (int)destino.QuantidadeDestinada,
                            QuantidadePedida = destino.QuantidadePedida,
                            QuantidadeDeIngredienteUtilizada = destino.QuantidadeProduzida == 0m
                                ? 0m
                                : ingrediente.Quantidade * destino.QuantidadeDestinada / destino.QuantidadeProduzida
                        };
            // The query above runs only here, when ToList enumerates it; Normaliza then works on
            // the finished list.
            var dto = new ConsumoDeIngredientesDeRacoesDTO { Itens = itens.ToList() };
            dto.Normaliza();
            return dto;
        }
    }
}
