/*
 * Reads, saves and deletes cheques waiting to be issued, projected from their table into
 * ChequeAEmitirBO. Salva and Exclui only queue changes on Db for the caller's SubmitChanges. Both
 * save paths copy the BO through adapta and attach its EntityChanged handler to the row's
 * PropertyChanged, so the BO is told of the row's later changes.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Cheques still to be issued.
    /// </summary>
    public class ChequeAEmitirRepository : RepositoryBase, IChequeAEmitirRepository
    {
        private IQueryable<ChequeAEmitirBO> Query
        {
            get
            {
                return from e in Db.GetTable<ChequeAEmitirEntity>()
                       select new ChequeAEmitirBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdContaCorrente = e.IdContaCorrente,
                           Data = e.Data,
                           IdClienteFornecedor = e.IdClienteFornecedor,
                           NomeDoFavorecido = e.NomeDoFavorecido,
                           Valor = e.Valor
                       };
            }
        }

        /// <summary>
        /// Null when there is no such cheque a emitir.
        /// </summary>
        public ChequeAEmitirBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void Salva(ChequeAEmitirBO bo)
        {
            var table = Db.GetTable<ChequeAEmitirEntity>();

            // Id 0 queues a new row. Any other Id must exist or the save throws.
            if (bo.Id == 0)
            {
                var entity = new ChequeAEmitirEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de cheque a emitir não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void Exclui(IEnumerable<int> ids)
        {
            // The ids are listed first so Contains becomes an SQL IN filter. Ids with no row are
            // skipped without error, and an empty set deletes nothing.
            var lista = ids.ToList();
            var table = Db.GetTable<ChequeAEmitirEntity>();
            table.DeleteAllOnSubmit(table.Where(e => lista.Contains(e.Id)).ToList());
        }

        /// <summary>
        /// Both save paths use this method, so inserts and updates write the same columns.
        /// </summary>
        private void adapta(ChequeAEmitirBO bo, ChequeAEmitirEntity entity)
        {
            entity.IdContaCorrente = bo.IdContaCorrente;
            entity.Data = bo.Data;
            entity.IdClienteFornecedor = bo.IdClienteFornecedor;
            entity.NomeDoFavorecido = bo.NomeDoFavorecido;
            entity.Valor = bo.Valor;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
