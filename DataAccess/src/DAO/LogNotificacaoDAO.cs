using DataAccess.Context;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class LogNotificacaoDAO : GenericDAO<LogNotificacao>
    {
        /// <summary>
        /// Records the text with the current time and writes it at once.
        /// </summary>
        public void IncluiLog(string descricao)
        {
            var db = WorkingUnit.GetDb();
            db.GetTable<LogNotificacao>().InsertOnSubmit(new LogNotificacao { DataExecucao = DateTime.Now, Descricao = descricao });
            db.SubmitChanges();
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public List<LogNotificacao> Lista()
        {
            return WorkingUnit.GetDb().GetTable<LogNotificacao>().OrderByDescending(l => l.DataExecucao).ThenByDescending(l => l.Id).ToList();
        }
    }
}
