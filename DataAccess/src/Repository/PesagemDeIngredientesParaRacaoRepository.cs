/*
 * Reads, deletes and saves feed-batch weighings together with the ingredient rows weighed in them,
 * and queues every write for a later SubmitChanges. Reading loads the weighing first and then its
 * ingredients in a second query. Saving inserts or updates the weighing and reconciles the stored
 * ingredient rows with the BO's list. It also hooks each row to the BO's Id change.
 */
using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Weighings of the ingredients of feed batches and the ingredients weighed. Saving queues
    /// the writes for the caller's SubmitChanges: a new weighing's Id reaches its ingredients,
    /// and the rows still waiting to be inserted, through the change events when it is inserted.
    /// </summary>
    public class PesagemDeIngredientesParaRacaoRepository : RepositoryBase, IPesagemDeIngredientesParaRacaoRepository
    {
        /// <summary>
        /// The weighing with its ingredients; null when there is none.
        /// </summary>
        public PesagemDeIngredientesParaRacaoBO ConsultaPesagem(int idPesagem)
        {
            // The weighing is read first, so a missing one returns null before the ingredients are
            // queried.
            var pesagem = (from p in Db.GetTable<PesagemDeIngredientesParaRacaoEntity>()
                           where p.Id == idPesagem
                           select new PesagemDeIngredientesParaRacaoBO
                           {
                               Id = p.Id,
                               TimeStamp = p.TimeStamp,
                               TipoDePesagem = p.TipoDePesagem,
                               IdBatelada = p.IdBatelada,
                               IdUsuario = p.IdUsuario,
                               DataEHora = p.DataEHora
                           }).FirstOrDefault();
            if (pesagem == null) return null;

            // Ingredients come sorted by Id, and a weighing with none gets an empty list added.
            pesagem.AdicionaIngredientesPesados((from i in Db.GetTable<IngredientePesadoParaRacaoEntity>()
                                                 where i.IdPesagem == idPesagem
                                                 orderby i.Id
                                                 select new PesagemDeIngredientesParaRacaoBO.IngredientePesadoBO
                                                 {
                                                     Id = i.Id,
                                                     TimeStamp = i.TimeStamp,
                                                     IdPesagem = i.IdPesagem,
                                                     IdIngrediente = i.IdIngrediente,
                                                     InclusaoEfetivaKgTotal = i.InclusaoEfetivaKgTotal
                                                 }).ToList());
            return pesagem;
        }

        /// <summary>
        /// Deletes the weighing with its ingredients.
        /// </summary>
        public void ExcluiPesagem(int idDosagem)
        {
            var table = Db.GetTable<PesagemDeIngredientesParaRacaoEntity>();
            var entity = table.FirstOrDefault(p => p.Id == idDosagem);
            // A missing weighing raises. Its ingredient rows and the weighing itself are then
            // queued for deletion, and nothing is removed until submit.
            if (entity == null) throw new Exception("Pesagem não encontrada!");
            var ingredientes = Db.GetTable<IngredientePesadoParaRacaoEntity>();
            ingredientes.DeleteAllOnSubmit(ingredientes.Where(i => i.IdPesagem == idDosagem).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Writes the weighing and makes its stored ingredients exactly the BO's: new ones are
        /// added, known ones updated and the others deleted.
        /// </summary>
        public void SalvaPesagem(PesagemDeIngredientesParaRacaoBO pesagemBO)
        {
            var table = Db.GetTable<PesagemDeIngredientesParaRacaoEntity>();
            PesagemDeIngredientesParaRacaoEntity entity;

            // Id 0 means a new weighing, queued for insertion. Any other Id must match a stored
            // row, or the save raises.
            if (pesagemBO.Id == 0)
            {
                entity = new PesagemDeIngredientesParaRacaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == pesagemBO.Id);
                if (entity == null) throw new Exception("Pesagem não encontrada!");
            }
            entity.TipoDePesagem = pesagemBO.TipoDePesagem;
            entity.IdBatelada = pesagemBO.IdBatelada;
            entity.IdUsuario = pesagemBO.IdUsuario;
            entity.DataEHora = pesagemBO.DataEHora;
            Copia(pesagemBO.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += pesagemBO.EntityChanged;

            var ingredientes = Db.GetTable<IngredientePesadoParaRacaoEntity>();
            // The stored ingredients are keyed by Id, and the dictionary is empty for a new
            // weighing. Matches are removed below, so what remains is the rows dropped from the
            // BO. For example, stored 10 and 11 against BO items 11 and a new one leave 10 to
            // delete.
            var gravados = pesagemBO.Id == 0 ? new Dictionary<int, IngredientePesadoParaRacaoEntity>() : ingredientes.Where(i => i.IdPesagem == pesagemBO.Id).ToDictionary(i => i.Id);

            foreach (var ingrediente in pesagemBO.IngredientesPesados)
            {
                // For a new weighing this is still 0, and the handler below brings the real Id to
                // the row.
                ingrediente.IdPesagem = pesagemBO.Id;
                IngredientePesadoParaRacaoEntity linha;
                if (ingrediente.Id == 0)
                {
                    linha = new IngredientePesadoParaRacaoEntity();
                    ingredientes.InsertOnSubmit(linha);
                }
                else
                {
                    // An Id that is not stored for this weighing, or that is repeated in the list
                    // after its first match, raises.
                    if (!gravados.TryGetValue(ingrediente.Id, out linha)) throw new Exception(string.Format("Ingrediente pesado {0} não encontrado!", ingrediente.Id));
                    gravados.Remove(ingrediente.Id);
                }
                linha.IdPesagem = ingrediente.IdPesagem;
                linha.IdIngrediente = ingrediente.IdIngrediente;
                linha.InclusaoEfetivaKgTotal = ingrediente.InclusaoEfetivaKgTotal;
                Copia(ingrediente.TimeStamp, linha.TimeStamp);

                // A per-iteration copy, so each handler writes to its own row.
                var registro = linha;
                // The row listens to the weighing BO itself: whenever the BO raises a change of
                // "Id", its current Id is copied into the row's IdPesagem. Each call adds one such
                // handler per ingredient to the same BO.
                pesagemBO.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") registro.IdPesagem = pesagemBO.Id; };
                linha.PropertyChanged += ingrediente.EntityChanged;
            }

            // The stored rows left unmatched are queued for deletion.
            if (gravados.Any()) ingredientes.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
