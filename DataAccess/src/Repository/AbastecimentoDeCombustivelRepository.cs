/*
 * Maps fuel refuelling rows to AbastecimentoDeCombustivelBO objects and back through the LINQ to
 * SQL context Db inherited from RepositoryBase. Reads go through the Query projection. Single and
 * batch saves both run salva, which either queues a new row or loads the stored one and overwrites
 * its fields. Deletes run exclui. Nothing here calls SubmitChanges, so queued inserts, updates and
 * deletes reach the database only when the caller submits the shared context.
 */
using DataAccess.Entity;
using Domain.Frota;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Fuel put into machines and vehicles, typed in or brought by the Nuntec integration. Saving and deleting queue the writes for the caller's SubmitChanges.
    /// </summary>
    public class AbastecimentoDeCombustivelRepository : RepositoryBase, IAbastecimentoDeCombustivelRepository
    {
        /// <summary>
        /// Projects every row into a new BO. Because it stays an IQueryable, filters that callers
        /// add, as ConsultaAbastecimento does, are translated into the SQL query instead of running
        /// in memory.
        /// </summary>
        private IQueryable<AbastecimentoDeCombustivelBO> Query
        {
            get
            {
                return from e in Db.GetTable<AbastecimentoDeCombustivelEntity>()
                       select new AbastecimentoDeCombustivelBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdAnoAgricola = e.IdAnoAgricola,
                           IdLocalDeArmazenagem = e.IdLocalDeArmazenagem,
                           IdItemDeEstoque = e.IdItemDeEstoque,
                           IdItemDeImobilizado = e.IdItemDeImobilizado,
                           DataReferencia = e.DataReferencia,
                           Quantidade = e.Quantidade,
                           HorimetroOdometro = e.HorimetroOdometro,
                           IdOperacao = e.IdOperacao,
                           IdOperador = e.IdOperador,
                           IdFazenda = e.IdFazenda,
                           IdUsuario = e.IdUsuario,
                           DataEHora = e.DataEHora,
                           Origem = e.Origem,
                           IdOrigem = e.IdOrigem
                       };
            }
        }

        /// <summary>
        /// The refuelling with this id; null when there is none.
        /// </summary>
        public AbastecimentoDeCombustivelBO ConsultaAbastecimento(int idOrigem)
        {
            // The argument is compared with Id; IdOrigem plays no part in this lookup.
            return Query.FirstOrDefault(a => a.Id == idOrigem);
        }

        public void ExcluiAbastecimento(int idAbastecimento)
        {
            // Wraps the single id so it goes through the batch delete. An id with no row queues
            // nothing and raises no error.
            exclui(new[] { idAbastecimento });
        }

        public void IncluiAbastecimentos(IEnumerable<AbastecimentoDeCombustivelBO> abastecimentos)
        {
            // Items are saved in order. If one with a nonzero Id has no stored row, salva throws,
            // and the items before it stay queued in the context.
            foreach (var abastecimento in abastecimentos) salva(abastecimento);
        }

        public void SalvaAbastecimento(AbastecimentoDeCombustivelBO abastecimento)
        {
            salva(abastecimento);
        }

        /// <summary>
        /// Id 0 means a new row: an empty entity is queued for insert before its fields are filled,
        /// which works because the insert is sent only at SubmitChanges. Any other Id loads the
        /// stored row, and a missing row throws.
        /// </summary>
        private void salva(AbastecimentoDeCombustivelBO bo)
        {
            var table = Db.GetTable<AbastecimentoDeCombustivelEntity>();
            AbastecimentoDeCombustivelEntity entity;
            if (bo.Id == 0)
            {
                entity = new AbastecimentoDeCombustivelEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Abastecimento não encontrado!");
                // Only updates pass the timestamps to Copia; inserts skip this call.
                Copia(bo.TimeStamp, entity.TimeStamp);
            }

            entity.IdAnoAgricola = bo.IdAnoAgricola;
            entity.IdLocalDeArmazenagem = bo.IdLocalDeArmazenagem;
            entity.IdItemDeEstoque = bo.IdItemDeEstoque;
            entity.IdItemDeImobilizado = bo.IdItemDeImobilizado;
            entity.DataReferencia = bo.DataReferencia;
            entity.Quantidade = bo.Quantidade;
            entity.HorimetroOdometro = bo.HorimetroOdometro;
            entity.IdOperacao = bo.IdOperacao;
            entity.IdOperador = bo.IdOperador;
            entity.IdFazenda = bo.IdFazenda;
            entity.IdUsuario = bo.IdUsuario;
            entity.DataEHora = bo.DataEHora;
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            // Hooks the BO's EntityChanged to the entity, so changes the entity reports from here
            // on reach the BO, such as values the database assigns at submit.
            entity.PropertyChanged += bo.EntityChanged;
        }

        private void exclui(IEnumerable<int> ids)
        {
            // The ids are materialised so LINQ to SQL can send them as a list in the query. The
            // matching rows are loaded and each is queued for deletion, so ids without a row are
            // skipped. For example, ids 5 and 9 with only 5 stored queue one delete.
            var lista = ids.ToList();
            var table = Db.GetTable<AbastecimentoDeCombustivelEntity>();
            table.DeleteAllOnSubmit(table.Where(e => lista.Contains(e.Id)).ToList());
        }
    }
}
