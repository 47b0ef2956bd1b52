/*
 * Deletes a budget by queuing the removal of its amounts, companies and business units before the
 * budget row. Saving writes the header, replaces the company and unit links wholesale, and
 * reconciles the amounts by id after flattening the BO's tree of amounts, all in the shared Db
 * context. Only a new budget triggers SubmitChanges, which also sends whatever was queued earlier.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Budgets (model II) with their companies, business units and amounts by budget account.
    /// Saving queues the writes; the caller submits.
    /// </summary>
    public class BudgetRepository : RepositoryBase, IBudgetRepository
    {
        public void ExcluiBudget(int idBudget)
        {
            var verbas = Db.GetTable<VerbaDoBudgetEntity>();
            verbas.DeleteAllOnSubmit(verbas.Where(v => v.IdBudget == idBudget).ToList());
            var empresas = Db.GetTable<EmpresaDoBudgetEntity>();
            empresas.DeleteAllOnSubmit(empresas.Where(e => e.IdBudget == idBudget).ToList());
            var unidades = Db.GetTable<UnidadeDeNegocioDoBudgetEntity>();
            unidades.DeleteAllOnSubmit(unidades.Where(u => u.IdBudget == idBudget).ToList());
            var budgets = Db.GetTable<BudgetEntity>();
            budgets.DeleteAllOnSubmit(budgets.Where(b => b.Id == idBudget).ToList());
        }

        /// <summary>
        /// A new budget is written at once (so its amounts receive its id), numbered after the last
        /// one when it has no number, as version 1 when it has no version. Companies, units and
        /// amounts become exactly those of the BO, the amounts of every level of its tree.
        /// </summary>
        public void SalvaBudget(BudgetBO budget)
        {
            var budgets = Db.GetTable<BudgetEntity>();
            BudgetEntity entity;
            if (budget.Id == 0)
            {
                // The next number is the highest stored one plus one: with numbers 3 and 7 stored
                // it is 8, and with no budgets Max yields null, giving 1. The number is set on the
                // BO as well as on the row.
                if (budget.Numero == 0) budget.Numero = (budgets.Max(b => (int?)b.Numero) ?? 0) + 1;
                if (budget.Versao == 0) budget.Versao = 1;
                entity = new BudgetEntity();
                adapta(budget, entity);
                budgets.InsertOnSubmit(entity);
                entity.PropertyChanged += budget.EntityChanged;
                // Submitted at once so the generated id can be put on the child rows. This also
                // sends anything already queued on the context.
                Db.SubmitChanges();
            }
            else
            {
                entity = budgets.FirstOrDefault(b => b.Id == budget.Id);
                // A missing stored budget stops the save before any child row is touched.
                if (entity == null) throw new Exception("Budget não encontrado!");
                adapta(budget, entity);
                entity.PropertyChanged += budget.EntityChanged;
            }
            var idBudget = entity.Id;

            var empresas = Db.GetTable<EmpresaDoBudgetEntity>();
            // Company links are not reconciled: all stored ones are queued for deletion, and the
            // BO's list is inserted anew, with null read as empty and repeats removed. Units below
            // follow the same rule.
            empresas.DeleteAllOnSubmit(empresas.Where(e => e.IdBudget == idBudget).ToList());
            foreach (var idEmpresa in (budget.IdsEmpresas ?? new List<int>()).Distinct())
                empresas.InsertOnSubmit(new EmpresaDoBudgetEntity { IdBudget = idBudget, IdEmpresa = idEmpresa });

            var unidades = Db.GetTable<UnidadeDeNegocioDoBudgetEntity>();
            unidades.DeleteAllOnSubmit(unidades.Where(u => u.IdBudget == idBudget).ToList());
            foreach (var idUnidade in (budget.IdsUnidadesDeNegocio ?? new List<int>()).Distinct())
                unidades.InsertOnSubmit(new UnidadeDeNegocioDoBudgetEntity { IdBudget = idBudget, IdUnidadeDeNegocio = idUnidade });

            var todas = new List<BudgetBO.Verba>();
            // Walks the tree of amounts with an explicit stack, so every level, subordinates
            // included, lands in one flat list. The visiting order does not affect the rows
            // written.
            var pendentes = new Stack<BudgetBO.Verba>(budget.Verbas);
            while (pendentes.Any())
            {
                var verba = pendentes.Pop();
                todas.Add(verba);
                foreach (var subordinada in verba.VerbasSubordinadas) pendentes.Push(subordinada);
            }

            var verbas = Db.GetTable<VerbaDoBudgetEntity>();
            var gravadas = verbas.Where(v => v.IdBudget == idBudget).ToList();
            var ids = todas.Select(v => v.Id).ToList();
            // Stored amounts whose id no longer appears anywhere in the tree are deleted. Amounts
            // with id 0 never match and are inserted.
            verbas.DeleteAllOnSubmit(gravadas.Where(v => !ids.Contains(v.Id)));
            foreach (var verba in todas)
            {
                // The BO's IdBudget is set too, so a new budget's amounts carry its id after the
                // save.
                verba.IdBudget = idBudget;
                var entityVerba = verba.Id == 0 ? null : gravadas.FirstOrDefault(v => v.Id == verba.Id);
                if (entityVerba == null) { entityVerba = new VerbaDoBudgetEntity(); verbas.InsertOnSubmit(entityVerba); }
                entityVerba.IdBudget = idBudget;
                entityVerba.IdConta = verba.IdConta;
                entityVerba.ValorInicial = verba.ValorInicial;
                entityVerba.Valor01 = verba.Valor01;
                entityVerba.Valor02 = verba.Valor02;
                entityVerba.Valor03 = verba.Valor03;
                entityVerba.Valor04 = verba.Valor04;
                entityVerba.Valor05 = verba.Valor05;
                entityVerba.Valor06 = verba.Valor06;
                entityVerba.Valor07 = verba.Valor07;
                entityVerba.Valor08 = verba.Valor08;
                entityVerba.Valor09 = verba.Valor09;
                entityVerba.Valor10 = verba.Valor10;
                entityVerba.Valor11 = verba.Valor11;
                entityVerba.Valor12 = verba.Valor12;
                entityVerba.ValorTotal = verba.ValorTotal;
                Copia(verba.TimeStamp, entityVerba.TimeStamp);
                entityVerba.PropertyChanged += verba.EntityChanged;
            }
        }

        private void adapta(BudgetBO budget, BudgetEntity entity)
        {
            entity.Numero = budget.Numero;
            entity.Versao = budget.Versao;
            entity.Titulo = budget.Titulo;
            entity.IdAnoAgricola = budget.IdAnoAgricola;
            Copia(budget.TimeStamp, entity.TimeStamp);
        }
    }
}
