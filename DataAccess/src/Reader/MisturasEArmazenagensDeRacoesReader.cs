/*
 * Builds the list of feed batches for one production day. The batches are read first with their
 * feed, category, storage place and the user who produced them. Their ids then drive two batched
 * queries: one for the orders and farms the batches go to, and one for the weighed ingredient
 * totals, which the database sums per batch and weighing type. Everything is then combined in
 * memory into one DTO per batch, ordered by batch number.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The mixing and storage step of a production day: each batch of the day with its feed and
    /// category, farm and order, the place it was stored in, who registered its production and
    /// when, and the weights of its medication, micro, meso and macro weighings.
    /// </summary>
    public class MisturasEArmazenagensDeRacoesReader : BasicReader
    {
        /// <summary>
        /// Only the date part of dataDaProducao matters, and any time of day is ignored.
        /// </summary>
        public MisturasEArmazenagensDeRacoesDTO ListaMisturas(DateTime dataDaProducao)
        {
            // The window runs from midnight of that day up to, but not including, the next
            // midnight.
            var inicio = dataDaProducao.Date;
            var fim = inicio.AddDays(1);
            // The plan item and the feed are inner joins, so a batch without them is not listed.
            // Category, storage place and user are left joins.
            var bateladas = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                             join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                             join racao in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals racao.Id
                             join categoria in Db.GetTable<CategoriaDeRacaoEntity>() on racao.IdCategoriaDeRacao equals categoria.Id into categorias
                             from categoria in categorias.DefaultIfEmpty()
                             join local in Db.GetTable<LocalDeArmazenagemEntity>() on batelada.IdLocalDeArmazenagem equals local.Id into locais
                             from local in locais.DefaultIfEmpty()
                             join usuario in Db.GetTable<UsuarioEntity>() on batelada.IdUsuarioDaProducao equals usuario.Id into usuarios
                             from usuario in usuarios.DefaultIfEmpty()
                             where batelada.DataDeProducao >= inicio && batelada.DataDeProducao < fim
                             orderby batelada.NumeroDaBatelada
                             select new
                             {
                                 // Local.Id is cast to int? so that a batch with no storage place
                                 // yields null, which the mapping below tests before building
                                 // LocalDeArmazenagem.
                                 batelada,
                                 IdRacao = racao.Id,
                                 NomeDaRacao = racao.Nome,
                                 NomeDaCategoria = categoria.Nome,
                                 IdLocal = (int?)local.Id,
                                 NomeDoLocal = local.Nome,
                                 NomeDoUsuario = usuario.Nome
                             }).ToList();
            var ids = bateladas.Select(b => b.batelada.Id).ToList();

            // A batch can have several destinations. Ordering by destination Id means the mapping
            // below uses only the earliest one as the batch's order and farm.
            var pedidos = (from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                           join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                           join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                           join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                           where ids.Contains(destino.IdBatelada)
                           orderby destino.Id
                           select new { destino.IdBatelada, IdPedido = pedido.Id, IdGranja = granja.Id, NomeDaGranja = granja.Nome }).ToList()
                          .ToLookup(p => p.IdBatelada);

            // Ingredient weights are summed in the database for each pair of batch and weighing
            // type.
            var pesos = (from pesagem in Db.GetTable<PesagemDeIngredientesParaRacaoEntity>()
                         join ingrediente in Db.GetTable<IngredientePesadoParaRacaoEntity>() on pesagem.Id equals ingrediente.IdPesagem
                         where ids.Contains(pesagem.IdBatelada)
                         group ingrediente by new { pesagem.IdBatelada, pesagem.TipoDePesagem } into g
                         select new { g.Key.IdBatelada, g.Key.TipoDePesagem, Peso = g.Sum(i => i.InclusaoEfetivaKgTotal) }).ToList();
            // A batch with no weighing of a given type gets 0, because the sum over no rows is
            // zero.
            Func<int, string, decimal> peso = (idBatelada, tipo) => pesos.Where(p => p.IdBatelada == idBatelada && p.TipoDePesagem == tipo).Sum(p => p.Peso);

            return new MisturasEArmazenagensDeRacoesDTO
            {
                Bateladas = bateladas.Select(b =>
                {
                    var pedido = pedidos[b.batelada.Id].FirstOrDefault();
                    // The lot number is the production date as yyyyMMdd, a dash, and the batch
                    // number padded to at least two digits, so batch 7 ends in "-07" and batch 123
                    // ends in "-123". IdPedido is 0 and Granja is null when the batch has no
                    // destination. Log is null when no production time was recorded.
                    return new MisturasEArmazenagensDeRacoesDTO.BateladaDTO
                    {
                        Id = b.batelada.Id,
                        NumeroDaBatelada = b.batelada.NumeroDaBatelada,
                        NumeroDoLote = $"{b.batelada.DataDeProducao:yyyyMMdd}-{b.batelada.NumeroDaBatelada:00}",
                        QuantidadeDeRacao = b.batelada.QuantidadeAProduzir,
                        IdPedido = pedido?.IdPedido ?? 0,
                        Racao = new MisturasEArmazenagensDeRacoesDTO.ItemDeEstoqueDTO { Id = b.IdRacao, Nome = b.NomeDaRacao, Categoria = b.NomeDaCategoria },
                        Granja = pedido == null ? null : new MisturasEArmazenagensDeRacoesDTO.GranjaDTO { Id = pedido.IdGranja, Nome = pedido.NomeDaGranja },
                        LocalDeArmazenagem = b.IdLocal.HasValue ? new MisturasEArmazenagensDeRacoesDTO.LocalDeArmazenagemDTO { Id = b.IdLocal.Value, Nome = b.NomeDoLocal } : null,
                        Log = b.batelada.DataEHoraDaProducao.HasValue ? new MisturasEArmazenagensDeRacoesDTO.LogDTO { NomeDoUsuario = b.NomeDoUsuario, DataEHora = b.batelada.DataEHoraDaProducao.Value } : null,
                        PesoMedicamentosKg = peso(b.batelada.Id, "Medicamentos"),
                        PesoMicroKg = peso(b.batelada.Id, "Micro"),
                        PesoMesoKg = peso(b.batelada.Id, "Meso"),
                        PesoMacroKg = peso(b.batelada.Id, "Macro")
                    };
                }).ToList()
            };
        }
    }
}
