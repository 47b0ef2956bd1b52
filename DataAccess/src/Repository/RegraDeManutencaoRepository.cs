/*
 * Keeps RegraDeManutencao rows. Query projects every row into RegraDeManutencaoBO, which Consulta
 * filters by Id and ListaRegrasAtivas filters down to active rules. The public Salva and Exclui
 * only hand over to the private salva and exclui, which queue an insert, update or delete in the
 * data context. After a save, the BO is subscribed to the entity's PropertyChanged, so changes the
 * entity raises later reach it.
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
    /// Maintenance rules of the fixed assets. Saving and deleting queue the writes for the caller's SubmitChanges.
    /// </summary>
    public class RegraDeManutencaoRepository : RepositoryBase, IRegraDeManutencaoRepository
    {
        /// <summary>
        /// A new query is built on each access, so filters added by callers run in the database.
        /// </summary>
        private IQueryable<RegraDeManutencaoBO> Query
        {
            get
            {
                return from e in Db.GetTable<RegraDeManutencaoEntity>()
                       select new RegraDeManutencaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdItemDeImobilizado = e.IdItemDeImobilizado,
                           IdTipoDeManutencao = e.IdTipoDeManutencao,
                           TipoDeCiclo = e.TipoDeCiclo,
                           Ciclo = e.Ciclo,
                           HorasPrimeiraOcorrencia = e.HorasPrimeiraOcorrencia,
                           KmPrimeiraOcorrencia = e.KmPrimeiraOcorrencia,
                           DataPrimeiraOcorrencia = e.DataPrimeiraOcorrencia,
                           IsAtiva = e.IsAtiva,
                           Observacoes = e.Observacoes
                       };
            }
        }

        /// <summary>
        /// Null when there is no such rule.
        /// </summary>
        public RegraDeManutencaoBO Consulta(int idRegraDeManutencao)
        {
            return Query.FirstOrDefault(r => r.Id == idRegraDeManutencao);
        }

        public void Exclui(IEnumerable<int> idsManutencoes)
        {
            exclui(idsManutencoes);
        }

        public List<RegraDeManutencaoBO> ListaRegrasAtivas()
        {
            // Inactive rules are left out. The rest are grouped by asset item and ordered by Id
            // within each item, for example (asset 2, Id 9), (asset 2, Id 11), (asset 5, Id 3).
            return Query.Where(r => r.IsAtiva).OrderBy(r => r.IdItemDeImobilizado).ThenBy(r => r.Id).ToList();
        }

        public void Salva(RegraDeManutencaoBO regraDeManutencao)
        {
            salva(regraDeManutencao);
        }

        private void salva(RegraDeManutencaoBO bo)
        {
            var table = Db.GetTable<RegraDeManutencaoEntity>();
            RegraDeManutencaoEntity entity;
            // Id 0 inserts a new rule. Any other Id must match a stored rule, or the call throws
            // before anything is changed.
            if (bo.Id == 0)
            {
                entity = new RegraDeManutencaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Regra de manutenção não encontrada!");
                // Only an update copies the BO's version bytes, because a new row has no stored
                // version to check.
                Copia(bo.TimeStamp, entity.TimeStamp);
            }

            entity.IdItemDeImobilizado = bo.IdItemDeImobilizado;
            entity.IdTipoDeManutencao = bo.IdTipoDeManutencao;
            entity.TipoDeCiclo = bo.TipoDeCiclo;
            entity.Ciclo = bo.Ciclo;
            entity.HorasPrimeiraOcorrencia = bo.HorasPrimeiraOcorrencia;
            entity.KmPrimeiraOcorrencia = bo.KmPrimeiraOcorrencia;
            entity.DataPrimeiraOcorrencia = bo.DataPrimeiraOcorrencia;
            entity.IsAtiva = bo.IsAtiva;
            entity.Observacoes = bo.Observacoes;
            // The BO subscribes after every field is set, so these assignments do not echo back
            // into it.
            entity.PropertyChanged += bo.EntityChanged;
        }

        private void exclui(IEnumerable<int> ids)
        {
            // The ids are materialized so they become an SQL IN list. Ids without a row are
            // skipped, and an empty list deletes nothing.
            var lista = ids.ToList();
            var table = Db.GetTable<RegraDeManutencaoEntity>();
            table.DeleteAllOnSubmit(table.Where(e => lista.Contains(e.Id)).ToList());
        }
    }
}
