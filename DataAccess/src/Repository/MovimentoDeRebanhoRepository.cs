/*
 * Reads herd movements with their items into MovimentoDeRebanhoBO and writes them back through the
 * data context. Updates and invoice links load the tracked row through consultaEntity. Salva
 * copies the movement, then salvaItens matches the BO's items with the stored ones by Id. Both
 * deletion methods go through exclui, which removes the movements' items with them. Everything is
 * written by the caller's SubmitChanges.
 */
using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Herd movements and their items (one per animal). Saving queues the writes for the caller's
    /// SubmitChanges: a new movement's Id reaches its items through the change events when the
    /// movement is inserted.
    /// </summary>
    public class MovimentoDeRebanhoRepository : RepositoryBase, IMovimentoDeRebanhoRepository
    {
        /// <summary>
        /// The movement with its items; null when there is none.
        /// </summary>
        public MovimentoDeRebanhoBO Consulta(int id)
        {
            // Two queries: the movement, then its items, so a missing movement returns null before
            // any item is read.
            var movimento = (from m in Db.GetTable<MovimentoDeRebanhoEntity>()
                             where m.Id == id
                             select new MovimentoDeRebanhoBO
                             {
                                 Id = m.Id,
                                 TimeStamp = m.TimeStamp,
                                 Data = m.Data,
                                 IdLocal = m.IdLocal,
                                 IdTipoDeMovimento = m.IdTipoDeMovimento,
                                 NumeroDocumento = m.NumeroDocumento,
                                 PrecoUnitario = m.PrecoUnitario,
                                 UnidadeDoPreco = m.UnidadeDoPreco,
                                 NumeroDaGTA = m.NumeroDaGTA,
                                 IdEmpresaGTA = m.IdEmpresaGTA,
                                 IdNotaDeFornecedor = m.IdNotaDeFornecedor,
                                 IdNotaDeSaida = m.IdNotaDeSaida,
                                 IdPesagemVacinacao = m.IdPesagemVacinacao
                             }).FirstOrDefault();
            if (movimento == null) return null;

            // Items are added to the BO's Itens in Id order.
            var itens = Db.GetTable<ItemDeMovimentoDeRebanhoEntity>().Where(i => i.IdMovimento == id).OrderBy(i => i.Id).ToList();
            foreach (var i in itens)
                movimento.Itens.Add(new MovimentoDeRebanhoBO.Item
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdMovimento = i.IdMovimento,
                    IdAnimal = i.IdAnimal,
                    Idade = i.Idade,
                    FaixaEtaria = i.FaixaEtaria,
                    Peso = i.Peso,
                    PesoCarcaca = i.PesoCarcaca,
                    RendimentoCarcaca = i.RendimentoCarcaca,
                    Valor = i.Valor,
                    ValorFrete = i.ValorFrete,
                    ValorComissao = i.ValorComissao,
                    Observacoes = i.Observacoes
                });
            return movimento;
        }

        public void DesvinculaNotasDeFornecedores(int idMovimento)
        {
            // consultaEntity throws when the movement is missing. The null goes onto the tracked
            // row and is written at the caller's SubmitChanges.
            consultaEntity(idMovimento).IdNotaDeFornecedor = null;
        }

        public void DesvinculaNotasDeSaida(int idMovimento)
        {
            consultaEntity(idMovimento).IdNotaDeSaida = null;
        }

        public void ExcluiMovimentos(IEnumerable<int> idsDosMovimentos)
        {
            // Duplicates are removed before the IN list. The rows are loaded because exclui needs
            // the entities.
            var ids = idsDosMovimentos.Distinct().ToList();
            exclui(Db.GetTable<MovimentoDeRebanhoEntity>().Where(m => ids.Contains(m.Id)).ToList());
        }

        public void ExcluiMovimentosRelacionadosAPesagemVacinacao(int idPesagemVacinacao)
        {
            // Every movement tied to the weighing goes, with its items.
            exclui(Db.GetTable<MovimentoDeRebanhoEntity>().Where(m => m.IdPesagemVacinacao == idPesagemVacinacao).ToList());
        }

        public void Salva(IEnumerable<MovimentoDeRebanhoBO> movimentos)
        {
            foreach (var movimento in movimentos) Salva(movimento);
        }

        /// <summary>
        /// Writes the movement and makes its stored items exactly the BO's items: new items are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void Salva(MovimentoDeRebanhoBO bo)
        {
            var table = Db.GetTable<MovimentoDeRebanhoEntity>();
            MovimentoDeRebanhoEntity entity;

            // Id 0 means a new movement queued for insertion; otherwise consultaEntity loads it or
            // throws.
            if (bo.Id == 0)
            {
                entity = new MovimentoDeRebanhoEntity();
                table.InsertOnSubmit(entity);
            }
            else
                entity = consultaEntity(bo.Id);

            entity.Data = bo.Data;
            entity.IdLocal = bo.IdLocal;
            entity.IdTipoDeMovimento = bo.IdTipoDeMovimento;
            entity.NumeroDocumento = bo.NumeroDocumento;
            entity.PrecoUnitario = bo.PrecoUnitario;
            entity.UnidadeDoPreco = bo.UnidadeDoPreco;
            entity.NumeroDaGTA = bo.NumeroDaGTA;
            entity.IdEmpresaGTA = bo.IdEmpresaGTA;
            entity.IdNotaDeFornecedor = bo.IdNotaDeFornecedor;
            entity.IdNotaDeSaida = bo.IdNotaDeSaida;
            entity.IdPesagemVacinacao = bo.IdPesagemVacinacao;
            Copia(bo.TimeStamp, entity.TimeStamp);
            // Attached after the copies, so those assignments reach no handler.
            entity.PropertyChanged += bo.EntityChanged;

            // Items are saved after the movement, so for a new movement the handlers that
            // salvaItens adds can wait for its Id.
            salvaItens(bo);
        }

        public void VinculaNotaDeFornecedor(int idMovimento, int idNotaDeFornecedor)
        {
            consultaEntity(idMovimento).IdNotaDeFornecedor = idNotaDeFornecedor;
        }

        public void VinculaNotaDeSaida(int idMovimento, int idNotaDeSaida)
        {
            consultaEntity(idMovimento).IdNotaDeSaida = idNotaDeSaida;
        }

        /// <summary>
        /// Each update path and invoice link goes through here, so a missing movement always throws
        /// the same error.
        /// </summary>
        private MovimentoDeRebanhoEntity consultaEntity(int idMovimento)
        {
            var entity = Db.GetTable<MovimentoDeRebanhoEntity>().FirstOrDefault(m => m.Id == idMovimento);
            if (entity == null) throw new Exception("Movimento de rebanho não encontrado!");
            return entity;
        }

        private void exclui(List<MovimentoDeRebanhoEntity> movimentos)
        {
            // An empty list needs nothing, and returning here also skips the item query.
            if (!movimentos.Any()) return;

            var ids = movimentos.Select(m => m.Id).ToList();
            var itens = Db.GetTable<ItemDeMovimentoDeRebanhoEntity>();
            // The items of all the movements are queued for deletion together, then the movements
            // themselves.
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdMovimento)).ToList());
            Db.GetTable<MovimentoDeRebanhoEntity>().DeleteAllOnSubmit(movimentos);
        }

        private void salvaItens(MovimentoDeRebanhoBO movimento)
        {
            var table = Db.GetTable<ItemDeMovimentoDeRebanhoEntity>();
            // Stored items of this movement, keyed by Id; a new movement has none, so no query
            // runs. After the loop, whatever is left here are stored items the BO no longer holds.
            var gravados = movimento.Id == 0 ? new Dictionary<int, ItemDeMovimentoDeRebanhoEntity>() : table.Where(i => i.IdMovimento == movimento.Id).ToDictionary(i => i.Id);

            foreach (var item in movimento.Itens)
            {
                ItemDeMovimentoDeRebanhoEntity entity;
                // Id 0 is a new item queued for insertion. Any other Id must be a stored item of
                // this movement and is taken out of gravados so it is not deleted below; a
                // repeated Id or an item of another movement throws. Example: stored 5, 6, 7 and
                // BO items 5, 7 and a new one: 5 and 7 are updated, one row is inserted, 6 is
                // deleted.
                if (item.Id == 0)
                {
                    entity = new ItemDeMovimentoDeRebanhoEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    if (!gravados.TryGetValue(item.Id, out entity)) throw new Exception(string.Format("Item {0} do movimento não encontrado!", item.Id));
                    gravados.Remove(item.Id);
                }

                // For a new movement this sets 0 for now; the handler below puts in the real Id
                // once the movement's Id changes.
                item.IdMovimento = movimento.Id;
                entity.IdMovimento = movimento.Id;
                entity.IdAnimal = item.IdAnimal;
                entity.Idade = item.Idade;
                entity.FaixaEtaria = item.FaixaEtaria;
                entity.Peso = item.Peso;
                entity.PesoCarcaca = item.PesoCarcaca;
                entity.RendimentoCarcaca = item.RendimentoCarcaca;
                entity.Valor = item.Valor;
                entity.ValorFrete = item.ValorFrete;
                entity.ValorComissao = item.ValorComissao;
                entity.Observacoes = item.Observacoes;
                Copia(item.TimeStamp, entity.TimeStamp);

                // A new movement's Id goes to its items and to the rows still waiting to be inserted.
                var linha = entity;
                var itemDoMovimento = item;
                // Fires on every Id change of the movement; for a stored movement it only repeats
                // the same Id.
                movimento.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") { itemDoMovimento.IdMovimento = movimento.Id; linha.IdMovimento = movimento.Id; } };
                // Later changes to the row go to the item's EntityChanged.
                entity.PropertyChanged += item.EntityChanged;
            }

            // Stored items the BO no longer holds are queued for deletion.
            if (gravados.Any()) table.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
