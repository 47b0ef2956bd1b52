/*
 * Builds the micro-ingredient weighing view of one production day in five queries run in sequence:
 * the day's batches with their feed, the farm each batch goes to, the planned micro ingredients,
 * the saved Micro weighings with their user, and the ingredients weighed in them. Each later query
 * is limited by the Id lists of the earlier ones, so their order matters. The batches are then
 * assembled in memory. A batch with a saved weighing shows what was weighed, enriched with the
 * planned quantity. A batch without one gets a placeholder listing its planned micro ingredients.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The micro-ingredient weighings of a production day: each batch of the day with its feed,
    /// farm and its weighing of type "Micro". A batch not yet weighed carries a weighing with Id 0
    /// listing its micro-ingredients (items of ingredient class 1, Micro) with nothing weighed.
    /// </summary>
    public class PesagensDeMicroIngredientesParaRacoesReader : BasicReader
    {
        /// <summary>
        /// Compared with IdClasseDeIngrediente; only items of this class count as planned
        /// ingredients.
        /// </summary>
        private const int ClasseMicro = 1;
        /// <summary>
        /// Used both to select the saved weighings and as the type of the placeholder weighing.
        /// </summary>
        private const string TipoMicro = "Micro";

        public PesagensDeMicroIngredientesParaRacaoDTO ListaPesagens(DateTime dataDeProducao)
        {
            // Half-open day: DataDeProducao from midnight up to, but excluding, the next midnight.
            var inicio = dataDeProducao.Date;
            var fim = inicio.AddDays(1);
            // The inner joins drop a batch whose plan item or feed item has no row. The
            // batch-number order set here is the order of the result.
            var bateladas = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                             join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                             join racao in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals racao.Id
                             where batelada.DataDeProducao >= inicio && batelada.DataDeProducao < fim
                             orderby batelada.NumeroDaBatelada
                             select new { batelada.Id, batelada.NumeroDaBatelada, batelada.QuantidadeAProduzir, IdRacao = racao.Id, NomeDaRacao = racao.Nome }).ToList();
            // This list feeds the Contains filters below, which keep the later queries to this
            // day's batches; with no batches they return nothing.
            var idsBateladas = bateladas.Select(b => b.Id).ToList();

            // The farm is reached through destination, order item and order. A batch with several
            // destinations gets several entries in its group, and only the first is used.
            var granjas = (from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                           join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                           join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                           join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                           where idsBateladas.Contains(destino.IdBatelada)
                           select new { destino.IdBatelada, granja.Id, granja.Nome }).ToList()
                          .ToLookup(g => g.IdBatelada);

            // Ordered by name before grouping, so each batch's planned list keeps alphabetical
            // order.
            var ingredientes = (from ingrediente in Db.GetTable<IngredienteDeBateladaDeRacaoEntity>()
                                join item in Db.GetTable<ItemDeEstoqueEntity>() on ingrediente.IdProduto equals item.Id
                                where idsBateladas.Contains(ingrediente.IdBatelada) && item.IdClasseDeIngrediente == ClasseMicro
                                orderby item.Nome
                                select new { ingrediente.IdBatelada, ingrediente.Quantidade, IdItem = item.Id, item.Nome }).ToList()
                               .ToLookup(i => i.IdBatelada);

            // The left join on the user keeps weighings that have no matching user; such weighings
            // simply come back without a user name.
            var pesagens = (from pesagem in Db.GetTable<PesagemDeIngredientesParaRacaoEntity>()
                            join usuario in Db.GetTable<UsuarioEntity>() on pesagem.IdUsuario equals usuario.Id into usuarios
                            from usuario in usuarios.DefaultIfEmpty()
                            where idsBateladas.Contains(pesagem.IdBatelada) && pesagem.TipoDePesagem == TipoMicro
                            select new { pesagem, NomeDoUsuario = usuario.Nome }).ToList();
            var idsPesagens = pesagens.Select(p => p.pesagem.Id).ToList();
            var pesados = (from pesado in Db.GetTable<IngredientePesadoParaRacaoEntity>()
                           join item in Db.GetTable<ItemDeEstoqueEntity>() on pesado.IdIngrediente equals item.Id
                           where idsPesagens.Contains(pesado.IdPesagem)
                           orderby item.Nome
                           select new { pesado, item.Nome }).ToList()
                          .ToLookup(p => p.pesado.IdPesagem);

            return new PesagensDeMicroIngredientesParaRacaoDTO
            {
                Bateladas = bateladas.Select(b =>
                {
                    // A batch with no farm gets a null Granja.
                    var granja = granjas[b.Id].FirstOrDefault();
                    // If a batch has more than one Micro weighing, only the first one found is
                    // shown.
                    var salva = pesagens.FirstOrDefault(p => p.pesagem.IdBatelada == b.Id);
                    var previstos = ingredientes[b.Id].ToList();
                    PesagensDeMicroIngredientesParaRacaoDTO.PesagemDTO pesagem;
                    if (salva != null)
                    {
                        pesagem = new PesagensDeMicroIngredientesParaRacaoDTO.PesagemDTO
                        {
                            Id = salva.pesagem.Id,
                            TimeStamp = salva.pesagem.TimeStamp,
                            IdBatelada = b.Id,
                            TipoDePesagem = salva.pesagem.TipoDePesagem,
                            Log = new PesagensDeMicroIngredientesParaRacaoDTO.LogDTO { NomeDoUsuario = salva.NomeDoUsuario, DataEHora = salva.pesagem.DataEHora },
                            Ingredientes = pesados[salva.pesagem.Id].Select(p =>
                            {
                                // A weighed ingredient absent from the planned list gets a planned
                                // total of 0, and therefore 0 kg per ton.
                                var previsto = previstos.FirstOrDefault(i => i.IdItem == p.pesado.IdIngrediente);
                                var total = previsto?.Quantidade ?? 0;
                                // Per-ton inclusion scales the planned kilograms to one ton of
                                // feed. For example, 2.5 kg in a 5000 kg batch gives 2.5 / 5000 ×
                                // 1000 = 0.5, rounded to 4 decimals. A batch quantity of 0 gives 0
                                // instead of a decimal division by zero.
                                return new PesagensDeMicroIngredientesParaRacaoDTO.IngredientePesadoDTO
                                {
                                    Id = p.pesado.Id,
                                    IdPesagem = p.pesado.IdPesagem,
                                    IdBatelada = b.Id,
                                    Ingrediente = new PesagensDeMicroIngredientesParaRacaoDTO.ItemDeEstoqueDTO { Id = p.pesado.IdIngrediente, Nome = p.Nome },
                                    InclusaoKgTotal = total,
                                    InclusaoKgPorTon = b.QuantidadeAProduzir == 0 ? 0 : decimal.Round(total / b.QuantidadeAProduzir * 1000, 4),
                                    InclusaoEfetivaKgTotal = p.pesado.InclusaoEfetivaKgTotal
                                };
                            }).ToList()
                        };
                    }
                    else
                    {
                        // Placeholder for an unweighed batch. Id and TimeStamp keep their
                        // defaults, Log is null and InclusaoEfetivaKgTotal is unset, with one line
                        // per planned micro ingredient.
                        pesagem = new PesagensDeMicroIngredientesParaRacaoDTO.PesagemDTO
                        {
                            IdBatelada = b.Id,
                            TipoDePesagem = TipoMicro,
                            Ingredientes = previstos.Select(i => new PesagensDeMicroIngredientesParaRacaoDTO.IngredientePesadoDTO
                            {
                                IdBatelada = b.Id,
                                Ingrediente = new PesagensDeMicroIngredientesParaRacaoDTO.ItemDeEstoqueDTO { Id = i.IdItem, Nome = i.Nome },
                                InclusaoKgTotal = i.Quantidade,
                                InclusaoKgPorTon = b.QuantidadeAProduzir == 0 ? 0 : decimal.Round(i.Quantidade / b.QuantidadeAProduzir * 1000, 4)
                            }).ToList()
                        };
                    }

                    // The pesagem chosen above is attached here whichever branch built it, and the
                    // batch's planned quantity becomes QuantidadeDeRacao.
                    return new PesagensDeMicroIngredientesParaRacaoDTO.BateladaDTO
                    {
                        Id = b.Id,
                        Numero = b.NumeroDaBatelada,
                        QuantidadeDeRacao = b.QuantidadeAProduzir,
                        Racao = new PesagensDeMicroIngredientesParaRacaoDTO.ItemDeEstoqueDTO { Id = b.IdRacao, Nome = b.NomeDaRacao },
                        Granja = granja == null ? null : new PesagensDeMicroIngredientesParaRacaoDTO.GranjaDTO { Id = granja.Id, Nome = granja.Nome },
                        Pesagem = pesagem
                    };
                }).ToList()
            };
        }
    }
}
