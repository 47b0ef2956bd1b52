using System;
using System.Collections.Generic;
using System.Data;
using Stubs.SqlServer;

namespace DataAccess.Context
{
    /// <summary>
    /// The unit of work of the current thread: Init opens a data context on the session's database
    /// (InitWithoutSession on a named one), the repositories and readers work through GetDb, and
    /// FinalizeWork closes it. Units nest: FinalizeWork returns to the one begun before.
    /// </summary>
    public static class WorkingUnit
    {
        private class Unidade
        {
            public AppDataContext Db;
            public string SessionId;
        }

        [ThreadStatic]
        private static Stack<Unidade> unidades;

        private static Stack<Unidade> Unidades
        {
            get { return unidades ?? (unidades = new Stack<Unidade>()); }
        }

        public static void Init(string sessionId)
        {
            var session = SessionController.GetSession(sessionId);
            if (session == null)
                throw new Exception("Sessão inválida!");
            inicia(session.NomeDoBancoDeDados, sessionId);
        }

        public static void InitWithoutSession(string databaseName)
        {
            inicia(databaseName, null);
        }

        private static void inicia(string databaseName, string sessionId)
        {
            var parametros = new ContextParametersService().Read();
            var db = new AppDataContext(new SqlServerConnection(parametros.ConnectionStringDoBanco(databaseName)));
            Unidades.Push(new Unidade { Db = db, SessionId = sessionId });
        }

        /// <summary>
        /// The data context of the current unit of work; null when none was begun.
        /// </summary>
        public static AppDataContext GetDb()
        {
            return Unidades.Count == 0 ? null : Unidades.Peek().Db;
        }

        /// <summary>
        /// The session the current unit of work was begun for; null for one begun without a session.
        /// </summary>
        public static string SessionId
        {
            get { return Unidades.Count == 0 ? null : Unidades.Peek().SessionId; }
        }

        public static string DatabaseName
        {
            get
            {
                var db = GetDb();
                return db == null ? null : db.Connection.Database;
            }
        }

        public static void StartTransaction()
        {
            var db = GetDb();
            if (db.Connection.State != ConnectionState.Open)
                db.Connection.Open();
            db.Transaction = db.Connection.BeginTransaction();
        }

        public static void CommitTransaction()
        {
            var db = GetDb();
            if (db == null || db.Transaction == null)
                return;
            db.Transaction.Commit();
            db.Transaction = null;
        }

        /// <summary>
        /// Undoes the open transaction, if there is one: callers roll back from their catch blocks
        /// whatever stage the work reached.
        /// </summary>
        public static void RollbackTransaction()
        {
            var db = GetDb();
            if (db == null || db.Transaction == null)
                return;
            if (db.Transaction.Connection != null)
                db.Transaction.Rollback();
            db.Transaction = null;
        }

        /// <summary>
        /// Ends the current unit of work: a transaction still open is rolled back and the
        /// connection closed.
        /// </summary>
        public static void FinalizeWork()
        {
            if (Unidades.Count == 0)
                return;
            var db = Unidades.Pop().Db;
            try
            {
                if (db.Transaction != null && db.Transaction.Connection != null)
                    db.Transaction.Rollback();
            }
            finally
            {
                // The context leaves alone a connection it was given, so it is closed here. The
                // context itself is not disposed: a deferred query the unit's work returned reopens
                // the connection when it is enumerated and closes it after the read.
                db.Connection.Close();
            }
        }
    }
}
