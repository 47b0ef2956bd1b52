/*
 * Loads one weighing/vaccination in four queries: the header, its inputs, its items with animal
 * codes, and all its sub-item quantities. It then pivots those quantities into one row per item
 * with one cell per input. The inputs must be loaded before the final loop, because each item's
 * SubItens is built by walking that list. When the header is missing it returns null before any
 * other query runs.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one weighing/vaccination with its inputs and animals; each animal's sub-items hold
    /// the quantity of each input, in the order of the inputs (0 where none was given).
    /// </summary>
    public class PesagemVacinacaoReader : BasicReader
    {
        public PesagemVacinacaoDTO Consulta(int idPesagemVacinacao)
        {
            var pesagem = Db.GetTable<PesagemVacinacaoEntity>().Where(p => p.Id == idPesagemVacinacao)
                .Select(p => new PesagemVacinacaoDTO
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    DataRealizacao = p.DataRealizacao,
                    IdLocalDePecuaria = p.IdLocalDePecuaria,
                    IdLocalDeArmazenagem = p.IdLocalDeArmazenagem
                }).FirstOrDefault();
            if (pesagem == null) return null;

            // Ordering by Id fixes the column order that every item's SubItens follows.
            pesagem.Insumos = Db.GetTable<InsumoDePesagemVacinacaoEntity>().Where(i => i.IdPesagemVacinacao == idPesagemVacinacao).OrderBy(i => i.Id)
                .Select(i => new PesagemVacinacaoDTO.Insumo { Id = i.Id, IdItemDeEstoque = i.IdItemDeEstoque }).ToList();

            // The left join keeps items whose IdAnimal matches no animal row instead of dropping
            // them from the list.
            pesagem.Itens = (from item in Db.GetTable<ItemDePesagemVacinacaoEntity>()
                             where item.IdPesagemVacinacao == idPesagemVacinacao
                             join animal in Db.GetTable<AnimalEntity>() on item.IdAnimal equals animal.Id into animais
                             from animal in animais.DefaultIfEmpty()
                             orderby item.Id
                             select new PesagemVacinacaoDTO.Item
                             {
                                 Id = item.Id,
                                 IdAnimal = item.IdAnimal,
                                 CodigoAnimal = animal.Codigo,
                                 CodigoAntigo = animal.CodigoAntigo,
                                 IdLocalDeDestino = item.IdLocalDeDestino,
                                 NomeDoTouro = item.NomeDoTouro,
                                 Peso = item.Peso
                             }).ToList();

            // All sub-items of the weighing are read once and matched in memory for every cell,
            // instead of running one query per item and input.
            var subItens = Db.GetTable<SubItemDePesagemVacinacaoEntity>().Where(s => s.IdPesagemVacinacao == idPesagemVacinacao)
                .Select(s => new { s.IdItemDePesagemVacinacao, s.IdInsumoDePesagemVacinacao, s.Quantidade }).ToList();
            // Each cell sums the sub-items of that item and input, so a missing pair gives 0 and
            // duplicates add up. For example, inputs [A, B] and a single sub-item of 2 for B give
            // SubItens [0, 2].
            foreach (var item in pesagem.Itens)
                item.SubItens = pesagem.Insumos.Select(insumo => new PesagemVacinacaoDTO.SubItem
                {
                    Quantidade = subItens.Where(s => s.IdItemDePesagemVacinacao == item.Id && s.IdInsumoDePesagemVacinacao == insumo.Id).Sum(s => s.Quantidade)
                }).ToList();
            return pesagem;
        }
    }
}
