/*
 * Reads herd movements and their items. Movement types come from the in-memory list
 * TipoDeMovimentoDeRebanhoVO.Tipos, so natures and entry or exit flags are resolved in memory from
 * type ids. Animal counts and stock in a place use the types that share the nature of Compra as
 * entries and the types that share the nature of Venda as exits. The list methods run
 * QueryMovimentos, which joins the place and the GTA company. Completa then adds each movement's
 * nature and item totals, and these two helpers are protected so that derived readers can reuse
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the herd movements: the number of animals in a place on a date and the movements
    /// linked to a supplier's or an outgoing invoice, or of one nature in a period.
    /// </summary>
    public class MovimentoDeRebanhoReader : BasicReader
    {
        protected static List<int> IdsTipos(string natureza)
        {
            // An unknown nature gives an empty list, so filters built from it match no movement.
            return TipoDeMovimentoDeRebanhoVO.Tipos.Where(t => t.Natureza == natureza).Select(t => t.Id).ToList();
        }

        /// <summary>
        /// Animals entered into the place up to the date, less those that left it.
        /// </summary>
        public int ConsultaNumeroDeAnimais(int idLocal, DateTime data)
        {
            // Entries are every type sharing Compra's nature, not Compra alone; exits likewise
            // follow Venda's nature.
            var idsEntradas = IdsTipos(TipoDeMovimentoDeRebanhoVO.Compra.Natureza);
            var idsSaidas = IdsTipos(TipoDeMovimentoDeRebanhoVO.Venda.Natureza);

            // Each item stands for one animal. Items of types that are neither entries nor exits
            // are counted on neither side below.
            var itens = from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                        join movimento in Db.GetTable<MovimentoDeRebanhoEntity>() on item.IdMovimento equals movimento.Id
                        where movimento.IdLocal == idLocal && movimento.Data <= data
                        select movimento.IdTipoDeMovimento;

            // The query is run twice, once per count. For example, 10 items of entry types and 3
            // of exit types up to the date give 7.
            var entradas = itens.Count(t => idsEntradas.Contains(t));
            var saidas = itens.Count(t => idsSaidas.Contains(t));
            return entradas - saidas;
        }

        private IQueryable<AnimalDTO> QueryAnimais
        {
            get
            {
                // The breed join is a left join, so animals without a breed are kept.
                return from animal in Db.GetTable<AnimalEntity>()
                       join raca in Db.GetTable<RacaAnimalEntity>() on animal.IdRaca equals raca.Id into racas
                       from raca in racas.DefaultIfEmpty()
                       select new AnimalDTO
                       {
                           Id = animal.Id,
                           Codigo = animal.Codigo,
                           Categoria = animal.Categoria,
                           IdRaca = animal.IdRaca,
                           NomeDaRaca = raca.Nome,
                           Procedencia = animal.Procedencia,
                           CodigoAntigo = animal.CodigoAntigo
                       };
            }
        }

        public MovimentoDeRebanhoDTO ConsultaMovimento(int idMovimento)
        {
            // Returns null when the movement does not exist, before loading any items.
            var movimento = Db.GetTable<MovimentoDeRebanhoEntity>().FirstOrDefault(m => m.Id == idMovimento);
            if (movimento == null)
                return null;

            // Items are left-joined to animals, so an item with no matching animal stays in the
            // list with Animal null.
            var itens = (from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                         join animal in QueryAnimais on item.IdAnimal equals animal.Id into animais
                         from animal in animais.DefaultIfEmpty()
                         where item.IdMovimento == idMovimento
                         orderby item.Id
                         select new MovimentoDeRebanhoDTO.Item
                         {
                             Animal = animal,
                             FaixaEtaria = item.FaixaEtaria,
                             Id = item.Id,
                             IdMovimento = item.IdMovimento,
                             Idade = item.Idade,
                             Observacoes = item.Observacoes,
                             Peso = item.Peso,
                             PesoCarcaca = item.PesoCarcaca,
                             RendimentoCarcaca = item.RendimentoCarcaca,
                             Valor = item.Valor,
                             ValorComissao = item.ValorComissao,
                             ValorFrete = item.ValorFrete
                         }).ToList();

            // A type id missing from the list leaves tipo null, and IsEntrada then becomes false.
            var tipo = TipoDeMovimentoDeRebanhoVO.Tipos.FirstOrDefault(t => t.Id == movimento.IdTipoDeMovimento);

            return new MovimentoDeRebanhoDTO
            {
                Data = movimento.Data,
                Id = movimento.Id,
                IdEmpresaGTA = movimento.IdEmpresaGTA,
                IdLocal = movimento.IdLocal,
                IdTipoDeMovimento = movimento.IdTipoDeMovimento,
                IdsDosAnimaisMovimentados = itens.Where(i => i.Animal != null).Select(i => i.Animal.Id).ToList(),
                IsEntrada = tipo != null && tipo.IsEntrada,
                Itens = itens,
                NumeroDaGTA = movimento.NumeroDaGTA,
                NumeroDocumento = movimento.NumeroDocumento,
                PrecoUnitario = movimento.PrecoUnitario,
                UnidadeDoPreco = movimento.UnidadeDoPreco
            };
        }

        /// <summary>
        /// Animals whose last entry or exit up to the date is an entry into the place.
        /// </summary>
        public List<AnimalDTO> ListaAnimaisEmEstoque(int idLocal, DateTime data)
        {
            var idsEntradas = IdsTipos(TipoDeMovimentoDeRebanhoVO.Compra.Natureza);
            var idsSaidas = IdsTipos(TipoDeMovimentoDeRebanhoVO.Venda.Natureza);
            var idsEntradasESaidas = idsEntradas.Concat(idsSaidas).ToList();

            // These are the animals with any movement in this place up to the date, of any type.
            var idsAnimaisDoLocal = from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                                    join movimento in Db.GetTable<MovimentoDeRebanhoEntity>() on item.IdMovimento equals movimento.Id
                                    where movimento.IdLocal == idLocal && movimento.Data <= data
                                    select item.IdAnimal;

            // All entry and exit movements of those animals up to the date are loaded, in any
            // place. This way a later exit, or an entry into another place, is seen.
            var movimentos = (from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                              join movimento in Db.GetTable<MovimentoDeRebanhoEntity>() on item.IdMovimento equals movimento.Id
                              where idsAnimaisDoLocal.Contains(item.IdAnimal)
                                    && movimento.Data <= data
                                    && idsEntradasESaidas.Contains(movimento.IdTipoDeMovimento)
                              select new { item.IdAnimal, movimento.Id, movimento.Data, movimento.IdLocal, movimento.IdTipoDeMovimento })
                             .ToList();

            // Each animal's last movement by date then id decides whether it is in stock. An
            // animal that entered place A and was then sold from A is out. One that entered A and
            // then entered B is out of A's stock.
            var idsEmEstoque = movimentos
                .GroupBy(m => m.IdAnimal)
                .Select(g => g.OrderBy(m => m.Data).ThenBy(m => m.Id).Last())
                .Where(m => m.IdLocal == idLocal && idsEntradas.Contains(m.IdTipoDeMovimento))
                .Select(m => m.IdAnimal)
                .ToList();

            return QueryAnimais.Where(a => idsEmEstoque.Contains(a.Id)).OrderBy(a => a.Codigo).ToList();
        }

        protected IQueryable<MovimentosDeRebanhoDTO.Movimento> QueryMovimentos(IQueryable<MovimentoDeRebanhoEntity> movimentos)
        {
            // The caller's query is already filtered. The place and company joins are left joins,
            // so a missing place or company leaves its name null instead of dropping the movement.
            return from movimento in movimentos
                   join local in Db.GetTable<LocalDePecuariaEntity>() on movimento.IdLocal equals local.Id into locais
                   from local in locais.DefaultIfEmpty()
                   join empresa in Db.GetTable<EmpresaEntity>() on movimento.IdEmpresaGTA equals empresa.Id into empresas
                   from empresa in empresas.DefaultIfEmpty()
                   orderby movimento.Data, movimento.Id
                   select new MovimentosDeRebanhoDTO.Movimento
                   {
                       Data = movimento.Data,
                       IdMovimento = movimento.Id,
                       IdLocal = movimento.IdLocal,
                       IdEmpresaGTA = movimento.IdEmpresaGTA,
                       IdTipoDeMovimento = movimento.IdTipoDeMovimento,
                       NumeroDaGTA = movimento.NumeroDaGTA,
                       NomeDaEmpresaGTA = empresa.Nome,
                       NumeroDocumento = movimento.NumeroDocumento,
                       NomeDoLocal = local.Nome,
                       IdPesagemVacinacao = movimento.IdPesagemVacinacao
                   };
        }

        /// <summary>
        /// Fills the nature from the movement type and the animals, weight and value from the
        /// movement's items, on the entry or the exit side by that nature.
        /// </summary>
        protected List<MovimentosDeRebanhoDTO.Movimento> Completa(List<MovimentosDeRebanhoDTO.Movimento> movimentos)
        {
            var ids = movimentos.Select(m => m.IdMovimento).ToList();
            // ToDictionary runs the query at once and gives one row per movement that has items.
            // Movements without items have no entry in the dictionary.
            var totais = (from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                          where ids.Contains(item.IdMovimento)
                          group item by item.IdMovimento into g
                          select new { IdMovimento = g.Key, Animais = g.Count(), Peso = g.Sum(i => i.Peso), Valor = g.Sum(i => i.Valor) })
                         .ToDictionary(t => t.IdMovimento);

            foreach (var movimento in movimentos)
            {
                var tipo = TipoDeMovimentoDeRebanhoVO.Tipos.FirstOrDefault(t => t.Id == movimento.IdTipoDeMovimento);
                // The nature is set even when the movement has no items; it is null when the type
                // id is unknown.
                movimento.Natureza = tipo?.Natureza;

                // A movement with an unknown type or no items keeps its counts, weights and values
                // unset.
                if (tipo == null || !totais.TryGetValue(movimento.IdMovimento, out var total))
                    continue;

                // A type that is neither an entry nor an exit gets its nature but no totals.
                if (tipo.IsEntrada)
                {
                    movimento.NumeroDeAnimaisEntrada = total.Animais;
                    movimento.PesoEntrada = total.Peso;
                    movimento.ValorEntrada = total.Valor;
                }
                else if (tipo.IsSaida)
                {
                    movimento.NumeroDeAnimaisSaida = total.Animais;
                    movimento.PesoSaida = total.Peso;
                    movimento.ValorSaida = total.Valor;
                }
            }

            // The same list is filled in place and returned.
            return movimentos;
        }

        public List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosVinculadosANotaDeFornecedor(int idNotaDeFornecedor)
        {
            var movimentos = Db.GetTable<MovimentoDeRebanhoEntity>().Where(m => m.IdNotaDeFornecedor == idNotaDeFornecedor);
            // The query is materialized first because Completa works on a list in memory.
            return Completa(QueryMovimentos(movimentos).ToList());
        }

        public List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosVinculadosANotaDeSaida(int idNotaDeSaida)
        {
            var movimentos = Db.GetTable<MovimentoDeRebanhoEntity>().Where(m => m.IdNotaDeSaida == idNotaDeSaida);
            return Completa(QueryMovimentos(movimentos).ToList());
        }

        public List<MovimentosDeRebanhoDTO.Movimento> Lista(string natureza, DateTime dataInicial, DateTime dataFinal)
        {
            // An unknown nature gives no type ids and therefore no movements.
            var idsTipos = IdsTipos(natureza);
            var inicio = dataInicial.Date;
            // The final day is included whole, because the end bound is the next day at 00:00.
            var fim = dataFinal.Date.AddDays(1);
            var movimentos = Db.GetTable<MovimentoDeRebanhoEntity>()
                .Where(m => idsTipos.Contains(m.IdTipoDeMovimento) && m.Data >= inicio && m.Data < fim);
            return Completa(QueryMovimentos(movimentos).ToList());
        }
    }
}
