/*
 * Reports animal performance in two steps. ListaDesempenhoPorAnimal finds the animals with any
 * movement in the period. ListaItens loads the whole history of those animals in a few bulk
 * queries, indexes it by animal in memory and builds one item per animal. Movements and weighings
 * are sorted by date before lookup, which is what makes first and last mean earliest and latest.
 */
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The performance of the animals moved in a period: each animal's first entry (not by
    /// transfer) with its weight, value, freight and commission, its last exit (not by transfer),
    /// its last weighing, the place of its last movement with its cost centre, and the vaccines
    /// and medicines given to it valued at the average cost of their stock exits.
    /// </summary>
    public class DesempenhoPorAnimalReader : BasicReader
    {
        public DesempenhoPorAnimalDTO ListaDesempenhoPorAnimal(BasicPeriodoDTO filtro)
        {
            var inicio = filtro.DataInicial.Date;
            var fim = filtro.DataFinal.Date.AddDays(1);
            // Any movement type counts here, transfers included, and each animal appears once
            // however many movements it has.
            var idsAnimais = (from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                              join movimento in Db.GetTable<MovimentoDeRebanhoEntity>() on item.IdMovimento equals movimento.Id
                              where movimento.Data >= inicio && movimento.Data < fim
                              select item.IdAnimal).Distinct().ToList();
            // The period only chooses the animals; the entries, exits and weighings reported come
            // from each animal's full history.
            return new DesempenhoPorAnimalDTO { Itens = ListaItens(idsAnimais) };
        }

        protected List<DesempenhoPorAnimalDTO.Item> ListaItens(List<int> idsAnimais)
        {
            // Transfers between places count as neither entry nor exit, so an animal bought and
            // later transferred keeps its purchase as its entry.
            var idsEntradas = TipoDeMovimentoDeRebanhoVO.Tipos.Where(t => t.IsEntrada && t.Id != TipoDeMovimentoDeRebanhoVO.EntradaPorTransferencia.Id).Select(t => t.Id).ToList();
            var idsSaidas = TipoDeMovimentoDeRebanhoVO.Tipos.Where(t => t.IsSaida && t.Id != TipoDeMovimentoDeRebanhoVO.SaidaPorTransferencia.Id).Select(t => t.Id).ToList();

            // Sorted by date, then by movement id, so same-day movements keep a stable order. The
            // lookup returns an empty sequence for an animal with no movements instead of
            // throwing. The cost centre is the one whose origin is this place, or 0 when none
            // matches.
            var movimentos = (from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                              join movimento in Db.GetTable<MovimentoDeRebanhoEntity>() on item.IdMovimento equals movimento.Id
                              where idsAnimais.Contains(item.IdAnimal)
                              join local in Db.GetTable<LocalDePecuariaEntity>() on movimento.IdLocal equals local.Id into locais
                              from local in locais.DefaultIfEmpty()
                              join empresa in Db.GetTable<EmpresaEntity>() on local.IdEmpresa equals empresa.Id into empresas
                              from empresa in empresas.DefaultIfEmpty()
                              join centro in Db.GetTable<CentroDeCustoEntity>().Where(c => c.Origem == "Local de pecuária") on movimento.IdLocal equals centro.IdOrigem into centros
                              from centro in centros.DefaultIfEmpty()
                              orderby movimento.Data, movimento.Id
                              select new { item, movimento.Data, movimento.IdTipoDeMovimento, NomeDoLocal = local.Nome, NomeDaEmpresa = empresa.Nome, IdCentroDeCusto = centro == null ? 0 : centro.Id })
                             .ToList().ToLookup(m => m.item.IdAnimal);
            // Ordered by date and item id, so the last row per animal is its latest weighing.
            var pesagens = (from item in Db.GetTable<ItemDePesagemVacinacaoEntity>()
                            join pesagem in Db.GetTable<PesagemVacinacaoEntity>() on item.IdPesagemVacinacao equals pesagem.Id
                            where idsAnimais.Contains(item.IdAnimal)
                            orderby pesagem.DataRealizacao, item.Id
                            select new { item.IdAnimal, pesagem.DataRealizacao, item.Peso }).ToList().ToLookup(p => p.IdAnimal);
            // Each vaccine or medicine given, with the weighing session it belongs to and the
            // stock item of its input.
            var vacinas = (from subItem in Db.GetTable<SubItemDePesagemVacinacaoEntity>()
                           join item in Db.GetTable<ItemDePesagemVacinacaoEntity>() on subItem.IdItemDePesagemVacinacao equals item.Id
                           join insumo in Db.GetTable<InsumoDePesagemVacinacaoEntity>() on subItem.IdInsumoDePesagemVacinacao equals insumo.Id
                           where idsAnimais.Contains(item.IdAnimal)
                           select new { item.IdAnimal, subItem.IdPesagemVacinacao, insumo.IdItemDeEstoque, subItem.Quantidade }).ToList();
            var idsPesagens = vacinas.Select(v => v.IdPesagemVacinacao).Distinct().ToList();
            // Stock movements whose origin is a weighing/vaccination session, keyed by session and
            // stock item. When several share a key, the first one's average cost is used.
            var custos = Db.GetTable<Domain.entity.MovimentoDeEstoque>()
                .Where(m => m.Origem == "Pesagem/vacinação" && idsPesagens.Contains(m.IdOrigem))
                .Select(m => new { m.IdOrigem, m.IdItem, m.CustoMedio }).ToList()
                .GroupBy(m => new { m.IdOrigem, m.IdItem }).ToDictionary(g => g.Key, g => g.First().CustoMedio);
            // Each dose is valued at quantity times average cost, rounded to two decimals, then
            // summed per animal: 2.5 units at 4.123 give 10.3075, kept as 10.31. A dose without a
            // matching cost adds zero. The anonymous key must keep the property names and order of
            // the key built above, or the lookup will not match.
            var valoresDeVacinas = vacinas.GroupBy(v => v.IdAnimal).ToDictionary(g => g.Key, g => g.Sum(v =>
            {
                decimal custo;
                return custos.TryGetValue(new { IdOrigem = v.IdPesagemVacinacao, IdItem = v.IdItemDeEstoque }, out custo) ? decimal.Round(v.Quantidade * custo, 2) : 0m;
            }));

            // Animals are ordered by code. Breed is a left join, so an animal without one still
            // appears.
            var animais = (from animal in Db.GetTable<AnimalEntity>()
                           where idsAnimais.Contains(animal.Id)
                           join raca in Db.GetTable<RacaAnimalEntity>() on animal.IdRaca equals raca.Id into racas
                           from raca in racas.DefaultIfEmpty()
                           orderby animal.Codigo
                           select new { animal, NomeDaRaca = raca.Nome }).ToList();

            var itens = new List<DesempenhoPorAnimalDTO.Item>();
            foreach (var a in animais)
            {
                // Entry is the earliest non-transfer entry and exit the latest non-transfer exit.
                // Place and company come from the latest movement of any type.
                var doAnimal = movimentos[a.animal.Id].ToList();
                var entrada = doAnimal.FirstOrDefault(m => idsEntradas.Contains(m.IdTipoDeMovimento));
                var saida = doAnimal.LastOrDefault(m => idsSaidas.Contains(m.IdTipoDeMovimento));
                var ultimo = doAnimal.LastOrDefault();
                var pesagem = pesagens[a.animal.Id].LastOrDefault();
                // Without an entry, the date is DateTime's default and the amounts are zero.
                // Without an exit, the exit fields stay null. Without movements, the cost centre
                // is 0.
                itens.Add(new DesempenhoPorAnimalDTO.Item
                {
                    IdAnimal = a.animal.Id,
                    NomeDaEmpresa = ultimo?.NomeDaEmpresa,
                    NomeDoLocal = ultimo?.NomeDoLocal,
                    IdCentroDeCusto = ultimo?.IdCentroDeCusto ?? 0,
                    Codigo = a.animal.Codigo,
                    Codigo2 = a.animal.Codigo2,
                    Codigo3 = a.animal.Codigo3,
                    Categoria = a.animal.Categoria,
                    NomeDaRaca = a.NomeDaRaca,
                    Procedencia = a.animal.Procedencia,
                    DataDaEntrada = entrada?.Data ?? default(System.DateTime),
                    PesoDeEntrada = entrada?.item.Peso ?? 0m,
                    ValorDeEntrada = entrada?.item.Valor ?? 0m,
                    ValorFrete = entrada?.item.ValorFrete ?? 0m,
                    ValorComissao = entrada?.item.ValorComissao ?? 0m,
                    DataDaSaida = saida?.Data,
                    TipoDeSaida = saida == null ? null : TipoDeMovimentoDeRebanhoVO.Tipo(saida.IdTipoDeMovimento)?.Nome,
                    PesoDeSaida = saida?.item.Peso,
                    ValorDeSaida = saida?.item.Valor,
                    PesoCarcaca = saida?.item.PesoCarcaca,
                    RendimentoCarcaca = saida?.item.RendimentoCarcaca,
                    DataDaUltimaPesagem = pesagem?.DataRealizacao,
                    UltimoPeso = pesagem?.Peso,
                    ValorVacinasEMedicamentos = valoresDeVacinas.ContainsKey(a.animal.Id) ? valoresDeVacinas[a.animal.Id] : 0m
                });
            }
            return itens;
        }
    }
}
