/*
 * Stores checks of the ingredient weighings of feed batches: the batch, the checking user, the
 * moment, and the checked kilograms of medications and micro ingredients. Reads use one projection
 * into the BO. Saves and deletes only queue work on the Db context from RepositoryBase, and it
 * reaches the database when the caller submits the changes. On save, the BO's EntityChanged
 * handler is attached to the row after its fields are copied.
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
    /// Checks of the ingredient weighings of feed batches.
    /// </summary>
    public class ConferenciaDePesagemDeIngredientesParaRacaoRepository : RepositoryBase, IConferenciaDePesagemDeIngredientesParaRacaoRepository
    {
        /// <summary>
        /// The kilogram fields are copied one to one in both directions, here and in adapta, with
        /// no conversion or rounding.
        /// </summary>
        private IQueryable<ConferenciaDePesagemDeIngredientesParaRacaoBO> Query
        {
            get
            {
                return from e in Db.GetTable<ConferenciaDePesagemDeIngredientesParaRacaoEntity>()
                       select new ConferenciaDePesagemDeIngredientesParaRacaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdBatelada = e.IdBatelada,
                           IdUsuario = e.IdUsuario,
                           DataEHora = e.DataEHora,
                           ConferenciaMedicamentosKg = e.ConferenciaMedicamentosKg,
                           ConferenciaMicroKg = e.ConferenciaMicroKg
                       };
            }
        }

        /// <summary>
        /// Null when there is no such conferência de pesagem.
        /// </summary>
        public ConferenciaDePesagemDeIngredientesParaRacaoBO ConsultaConferencia(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void SalvaConferencia(ConferenciaDePesagemDeIngredientesParaRacaoBO bo)
        {
            var table = Db.GetTable<ConferenciaDePesagemDeIngredientesParaRacaoEntity>();

            // Id 0 means a new check, filled by adapta and then queued for insert. A non-zero Id
            // has to match a stored row; otherwise an Exception is thrown and nothing is changed.
            if (bo.Id == 0)
            {
                var entity = new ConferenciaDePesagemDeIngredientesParaRacaoEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de conferência de pesagem não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void ExcluiConferencia(int id)
        {
            var table = Db.GetTable<ConferenciaDePesagemDeIngredientesParaRacaoEntity>();
            // A missing id throws instead of being ignored, so callers must not delete the same
            // check twice in one unit of work without handling that case.
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de conferência de pesagem não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// Shared by both branches of SalvaConferencia. Id is never copied, so saving cannot move a
        /// BO onto another row.
        /// </summary>
        private void adapta(ConferenciaDePesagemDeIngredientesParaRacaoBO bo, ConferenciaDePesagemDeIngredientesParaRacaoEntity entity)
        {
            entity.IdBatelada = bo.IdBatelada;
            entity.IdUsuario = bo.IdUsuario;
            entity.DataEHora = bo.DataEHora;
            entity.ConferenciaMedicamentosKg = bo.ConferenciaMedicamentosKg;
            entity.ConferenciaMicroKg = bo.ConferenciaMicroKg;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
