/*
 * Builds, for one production day, the list of feed batches with the kilograms of their weighings
 * of type "Micro", the kilograms of all their other weighings, the farm they go to and any check
 * already saved for them. The batch query runs first, and its ids limit the three later queries
 * for farms, weight sums and saved checks, so it must come before them. Every result is brought
 * into memory and matched to its batch by batch id while the DTO is built.
 */
using System;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the feed batches of a production day with the weights of their micro-ingredient and
    /// medication weighings and the check logged for each one. Every batch carries a check; its Log
    /// stays null while the batch has not been checked.
    /// </summary>
    public class ConferenciasDePesagensDeIngredientesParaRacoesReader : BasicReader
    {
        /// <summary>
        /// Returns one BateladaDTO per batch of the day, in batch-number order. If no batch
        /// matches, the list is empty.
        /// </summary>
        public ConferenciasDePesagensDeIngredientesParaRacaoDTO ListaConferencias(DateTime dataDeProducao)
        {
            // Drops the time of day so the equality filter compares against midnight of the given
            // day. A caller passing 14:30 of a day still gets that day's batches.
            var data = dataDeProducao.Date;
            // These are inner joins, so a batch whose plan item or stock item is missing does not
            // appear at all.
            var bateladas = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                             join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                             join item in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals item.Id
                             where batelada.DataDeProducao == data
                             orderby batelada.NumeroDaBatelada
                             select new
                             {
                                 batelada.Id,
                                 batelada.NumeroDaBatelada,
                                 batelada.QuantidadeAProduzir,
                                 IdRacao = item.Id,
                                 NomeDaRacao = item.Nome
                             }).ToList();
            // The later queries filter with Contains on this in-memory list. When it is empty they
            // return nothing, and every lookup below finds no match.
            var idsBateladas = bateladas.Select(b => b.Id).ToList();

            // Keyed by batch id because one batch can have several destinations, and so several
            // orders and farms. Only the first farm of each group is shown.
            var granjas = (from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                           join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                           join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                           join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                           where idsBateladas.Contains(destino.IdBatelada)
                           select new { destino.IdBatelada, granja.Id, granja.Nome }).ToList()
                          .ToLookup(g => g.IdBatelada);

            // Adds up effective inclusion kg per batch in two groups: weighings whose type is
            // exactly "Micro", and all the rest. For example, Micro lines of 1.2 and 0.8 plus
            // another type's 0.5 give the rows (Micro, 2.0) and (not Micro, 0.5).
            var pesos = (from pesagem in Db.GetTable<PesagemDeIngredientesParaRacaoEntity>()
                         join ingrediente in Db.GetTable<IngredientePesadoParaRacaoEntity>() on pesagem.Id equals ingrediente.IdPesagem
                         where idsBateladas.Contains(pesagem.IdBatelada)
                         group ingrediente by new { pesagem.IdBatelada, IsMicro = pesagem.TipoDePesagem == "Micro" } into grupo
                         select new { grupo.Key.IdBatelada, grupo.Key.IsMicro, Peso = grupo.Sum(i => i.InclusaoEfetivaKgTotal) }).ToList();

            // ToDictionary throws when two checks share a batch id, so at most one saved check per
            // batch is expected. The inner join with the user drops a check whose user is not
            // found, and that batch then shows as unchecked.
            var conferencias = (from conferencia in Db.GetTable<ConferenciaDePesagemDeIngredientesParaRacaoEntity>()
                                join usuario in Db.GetTable<UsuarioEntity>() on conferencia.IdUsuario equals usuario.Id
                                where idsBateladas.Contains(conferencia.IdBatelada)
                                select new { conferencia, NomeDoUsuario = usuario.Nome }).ToList()
                               .ToDictionary(c => c.conferencia.IdBatelada);

            var dto = new ConferenciasDePesagensDeIngredientesParaRacaoDTO
            {
                Bateladas = bateladas.Select(b =>
                {
                    // A batch with no destination gets an empty group here, so FirstOrDefault
                    // yields null and Granja stays null. When there are several farms, the first
                    // one in query order is taken.
                    var granja = granjas[b.Id].FirstOrDefault();
                    // Sum over an empty selection gives 0, so a batch with no weighings of a kind
                    // shows 0 kg for it.
                    var conferencia = new ConferenciasDePesagensDeIngredientesParaRacaoDTO.ConferenciaDTO
                    {
                        IdBatelada = b.Id,
                        PesoMicroKg = pesos.Where(p => p.IdBatelada == b.Id && p.IsMicro).Sum(p => p.Peso),
                        PesoMedicamentosKg = pesos.Where(p => p.IdBatelada == b.Id && !p.IsMicro).Sum(p => p.Peso)
                    };
                    // Without a saved check, Id, TimeStamp, both checked weights and Log keep
                    // their defaults. A null Log is what marks the batch as not yet checked.
                    if (conferencias.TryGetValue(b.Id, out var salva))
                    {
                        conferencia.Id = salva.conferencia.Id;
                        conferencia.TimeStamp = salva.conferencia.TimeStamp;
                        conferencia.ConferenciaMedicamentosKg = salva.conferencia.ConferenciaMedicamentosKg;
                        conferencia.ConferenciaMicroKg = salva.conferencia.ConferenciaMicroKg;
                        conferencia.Log = new ConferenciasDePesagensDeIngredientesParaRacaoDTO.LogDTO
                        {
                            NomeDoUsuario = salva.NomeDoUsuario,
                            DataEHora = salva.conferencia.DataEHora
                        };
                    }
                    return new ConferenciasDePesagensDeIngredientesParaRacaoDTO.BateladaDTO
                    {
                        Id = b.Id,
                        Numero = b.NumeroDaBatelada,
                        QuantidadeDeRacao = b.QuantidadeAProduzir,
                        Racao = new ConferenciasDePesagensDeIngredientesParaRacaoDTO.ItemDeEstoqueDTO { Id = b.IdRacao, Nome = b.NomeDaRacao },
                        Granja = granja == null ? null : new ConferenciasDePesagensDeIngredientesParaRacaoDTO.GranjaDTO { Id = granja.Id, Nome = granja.Nome },
                        Conferencia = conferencia
                    };
                }).ToList()
            };
            return dto;
        }
    }
}
