/*
 * Reads feed formulas and their items from LINQ tables into business objects, and queues changes
 * to them. Each read runs a formula query, then one item query grouped by formula id, and attaches
 * the matching items with AdicionaItens. Writes copy business-object fields onto new or fetched
 * entities and queue inserts and deletes on Db, but never submit them here. Saving also links
 * entity and business object through PropertyChanged handlers. Once CriaPoolDeFormulasVigentes has
 * run, ConsultaFormulaVigente answers only from that in-memory cache.
 */
using DataAccess.Entity;
using Domain;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FormulaDeRacaoRepository : RepositoryBase, IFormulaDeRacaoRepository
    {
        /// <summary>
        /// Keyed by IdProduto and null until CriaPoolDeFormulasVigentes runs. Once it is built,
        /// later activations or inactivations are not seen until it is rebuilt.
        /// </summary>
        private Dictionary<int, FormulaDeRacaoBO> poolDeFormulasVigentes;

        /// <summary>
        /// Stays an IQueryable, so where and orderby clauses added by callers are translated into
        /// the database query. Items are not filled in here.
        /// </summary>
        public IQueryable<FormulaDeRacaoBO> QueryFormulas { get { return from formula in Db.GetTable<FormulaDeRacaoEntity>() select new FormulaDeRacaoBO { DataDaAtivacao = formula.DataDaAtivacao, DataDaImplantacao = formula.DataDaImplantacao, DataDaInativacao = formula.DataDaInativacao, Id = formula.Id, IdProduto = formula.IdProduto, IdUsuario = formula.IdUsuario, PercentagemMilhoSeco = formula.PercentagemMilhoSeco, PercentagemMilhoUmido = formula.PercentagemMilhoUmido, TimeStamp = formula.TimeStamp, Versao = formula.Versao }; } }

        public IQueryable<FormulaDeRacaoBO.Item> QueryItens { get { return from item in Db.GetTable<ItemDeFormulaDeRacaoEntity>() select new FormulaDeRacaoBO.Item { Id = item.Id, IdFormulaDeRacao = item.IdFormulaDeRacao, IdProduto = item.IdProduto, Quantidade = item.Quantidade, TimeStamp = item.TimeStamp, Tolerancia = item.Tolerancia }; } }

        public void CriaPoolDeFormulasVigentes()
        {
            // ToDictionary throws if two formulas of the same product are active today.
            // ConsultaFormulaVigente instead picks the highest Id in that case.
            poolDeFormulasVigentes = ListaFormulasVigentes(DateTime.Today).ToDictionary(f => f.IdProduto);
        }

        public List<FormulaDeRacaoBO> ListaFormulas()
        {
            var q = from f in QueryFormulas select f;
            var formulas = q.ToList();

            var q1 = from i in QueryItens select i;
            // A formula with no items gets an empty sequence from the lookup, not null.
            var itens = q1.ToLookup(i => i.IdFormulaDeRacao);

            foreach (var formula in formulas) formula.AdicionaItens(itens[formula.Id]);

            return formulas;
        }

        public List<FormulaDeRacaoBO> ListaFormulasDoProduto(int idProduto)
        {
            var q = from f in QueryFormulas where f.IdProduto == idProduto select f;
            var formulas = q.ToList();

            var idsFormulas = formulas.Select(f => f.Id).ToList();
            // Contains on the local id list becomes an IN filter, so only items of the loaded
            // formulas come back, in one query.
            var q1 = from i in QueryItens where idsFormulas.Contains(i.IdFormulaDeRacao) select i;
            var itens = q1.ToLookup(i => i.IdFormulaDeRacao);

            foreach (var formula in formulas) formula.AdicionaItens(itens[formula.Id]);

            return formulas;
        }

        public List<FormulaDeRacaoBO> ListaFormulasVigentes(DateTime dataDeReferencia)
        {
            // A formula is active if its activation date is set and not after the reference date,
            // and its inactivation date is absent or strictly later. For example, one activated on
            // the 1st and inactivated on the 10th is active on the 9th but not on the 10th.
            var q = from f in QueryFormulas where f.DataDaAtivacao != null && f.DataDaAtivacao <= dataDeReferencia && (f.DataDaInativacao == null || f.DataDaInativacao > dataDeReferencia) select f;
            var formulas = q.ToList();

            var idsFormulas = formulas.Select(f => f.Id).ToList();
            var q1 = from i in QueryItens where idsFormulas.Contains(i.IdFormulaDeRacao) select i;
            var itens = q1.ToLookup(i => i.IdFormulaDeRacao);

            foreach (var formula in formulas) formula.AdicionaItens(itens[formula.Id]);

            return formulas;
        }

        public FormulaDeRacaoBO ConsultaFormula(int idFormula)
        {
            var q = from f in QueryFormulas where f.Id == idFormula select f;
            // Returns null when no formula has this id.
            var formula = q.FirstOrDefault(); if (formula == null) return null;

            var q1 = from i in QueryItens where i.IdFormulaDeRacao == formula.Id select i;
            formula.AdicionaItens(q1);

            return formula;
        }

        public FormulaDeRacaoBO ConsultaFormulaVigente(int idProduto)
        {
            // With the pool built, a product absent from it yields null without querying the
            // database.
            if (poolDeFormulasVigentes != null)
                return poolDeFormulasVigentes.ContainsKey(idProduto) ? poolDeFormulasVigentes[idProduto] : null;

            // Uses the same active window as ListaFormulasVigentes, measured from today. If
            // several formulas match, the one with the highest Id wins.
            var q = from f in QueryFormulas where f.IdProduto == idProduto && f.DataDaAtivacao != null && f.DataDaAtivacao <= DateTime.Today && (f.DataDaInativacao == null || f.DataDaInativacao > DateTime.Today) orderby f.Id descending select f;
            var formula = q.FirstOrDefault(); if (formula == null) return null;

            var q1 = from i in QueryItens where i.IdFormulaDeRacao == formula.Id select i;
            formula.AdicionaItens(q1);

            return formula;
        }

        public void SalvaFormula(FormulaDeRacaoBO formula)
        {
            // The formula is saved first. salvaItens reads formula.Id both to find the stored
            // items and to stamp new items.
            salvaFormula(formula);
            salvaItens(formula);
        }

        public void ExcluiFormula(int idFormula)
        {
            var formula = (from f in Db.GetTable<FormulaDeRacaoEntity>().Cast<FormulaDeRacaoEntity>() where f.Id == idFormula select f).FirstOrDefault();
            // Throws when the id is unknown. Only the formula row is queued for deletion; its
            // items are not touched here.
            if (formula == null) throw new Exception("Fórmula não encontrada!");

            Db.GetTable<FormulaDeRacaoEntity>().DeleteOnSubmit(formula);
        }

        private void salvaFormula(FormulaDeRacaoBO formula)
        {
            var table = Db.GetTable<FormulaDeRacaoEntity>();

            if (formula.Id == 0)
            {
                var entity = new FormulaDeRacaoEntity(); adapta(formula, entity);

                // The business object's EntityChanged handler now hears every later property
                // change on the new entity.
                table.InsertOnSubmit(entity); entity.PropertyChanged += formula.EntityChanged;
            }
            else
            {
                var entity = (from f in table.Cast<FormulaDeRacaoEntity>() where f.Id == formula.Id select f).FirstOrDefault();
                if (entity == null) throw new Exception("Fórmula não encontrada!"); adapta(formula, entity);

                entity.PropertyChanged += formula.EntityChanged;
            }
        }

        private void salvaItens(FormulaDeRacaoBO formula)
        {
            var table = Db.GetTable<ItemDeFormulaDeRacaoEntity>();
            // Holds the stored items of this formula by Id. Each item still present in the
            // business object is removed from it, so whatever remains was dropped and gets deleted
            // at the end.
            var itens = table.Where(s => s.IdFormulaDeRacao == formula.Id).ToDictionary(p => p.Id);

            foreach (var item in formula.Itens)
            {
                if (item.Id == 0)
                {
                    item.IdFormulaDeRacao = formula.Id;

                    var entity = new ItemDeFormulaDeRacaoEntity(); adapta(item, entity);

                    entity.PropertyChanged += item.EntityChanged; item.PropertyChanged += entity.BOChanged;
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    // A nonzero item Id must belong to this formula's stored items; otherwise the
                    // save fails.
                    if (!itens.ContainsKey(item.Id)) throw new Exception(string.Format("Item de fórmula {0} não encontrado!", item.Id));

                    var entity = itens[item.Id]; adapta(item, entity);

                    // The same two-way event link is set up as for new items.
                    entity.PropertyChanged += item.EntityChanged; item.PropertyChanged += entity.BOChanged;
                    itens.Remove(item.Id);
                }
            }

            // For example, with stored items 1, 2 and 3 and a business object holding 1, 3 and a
            // new item, item 2 is deleted and one row is inserted.
            if (itens.Any()) table.DeleteAllOnSubmit(itens.Values);
        }

        /// <summary>
        /// Id is not copied, so the entity keeps its own key.
        /// </summary>
        private void adapta(FormulaDeRacaoBO bo, FormulaDeRacaoEntity entity)
        {
            entity.DataDaAtivacao = bo.DataDaAtivacao;
            entity.DataDaImplantacao = bo.DataDaImplantacao;
            entity.DataDaInativacao = bo.DataDaInativacao;
            entity.IdProduto = bo.IdProduto;
            entity.IdUsuario = bo.IdUsuario;
            entity.PercentagemMilhoSeco = bo.PercentagemMilhoSeco;
            entity.PercentagemMilhoUmido = bo.PercentagemMilhoUmido;
            entity.Versao = bo.Versao;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }

        private void adapta(FormulaDeRacaoBO.Item bo, ItemDeFormulaDeRacaoEntity entity)
        {
            // For new items, IdFormulaDeRacao was set from the formula just before this call.
            entity.IdFormulaDeRacao = bo.IdFormulaDeRacao;
            entity.IdProduto = bo.IdProduto;
            entity.Quantidade = bo.Quantidade;
            entity.Tolerancia = bo.Tolerancia;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
