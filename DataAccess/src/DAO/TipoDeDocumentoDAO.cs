/*
 * Reads document types, one by Id or all ordered by Tipo, and saves or deletes one. Salva and
 * Exclui submit at once, so any refusal from the database is thrown to the caller.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class TipoDeDocumentoDAO : GenericDAO<TipoDeDocumento>
    {
        /// <summary>
        /// Null when there is none with this id.
        /// </summary>
        public TipoDeDocumento Consulta(int id)
        {
            return WorkingUnit.GetDb().GetTable<TipoDeDocumento>().FirstOrDefault(e => e.Id == id);
        }

        public List<TipoDeDocumento> Lista()
        {
            return WorkingUnit.GetDb().GetTable<TipoDeDocumento>().OrderBy(e => e.Tipo).ToList();
        }

        /// <summary>
        /// Inserts it when new (Id 0) or writes its changes, and submits.
        /// </summary>
        public TipoDeDocumento Salva(TipoDeDocumento tipoDeDocumento)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, tipoDeDocumento);
            db.SubmitChanges();
            return tipoDeDocumento;
        }

        public void Exclui(int id)
        {
            var db = WorkingUnit.GetDb();
            // A missing Id throws, where the inherited Delete returns false. The row is read
            // through Consulta's own WorkingUnit.GetDb() call. Remove then attaches it to db only
            // when db does not track it, and marks it for deletion.
            var tipoDeDocumento = Consulta(id);
            if (tipoDeDocumento == null) throw new System.Exception("Registro não encontrado!");
            Remove(db, tipoDeDocumento);
            db.SubmitChanges();
        }
    }
}
