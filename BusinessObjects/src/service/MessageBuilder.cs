/*
 * Turns an exception into a message for the user: SQL errors with a known error number get a fixed
 * Portuguese description, and every other exception keeps its own Message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace BusinessObjects.service {
    public class MessageBuilder {
        /// <summary>
        /// Number-to-text table, filled only the first time a SqlException is handled.
        /// </summary>
        List<SqlExceptionDescription> sqlExceptionDescriptions;

        public static string BuildMessage(Exception e) {
            return new MessageBuilder().buildMessage(e);
        }

        void initSqlExceptionDescriptions() {
            sqlExceptionDescriptions = new List<SqlExceptionDescription>();
            sqlExceptionDescriptions.Add(new SqlExceptionDescription() { Number = 2627, Description = "Já existe um registro com os mesmos dados chave!" });
        }

        private string buildMessage(Exception exception) {
            // Exact type comparison, so only a SqlException itself goes to the overload below.
            if (exception.GetType() == typeof(SqlException))
                return buildMessage(exception as SqlException);

            return exception.Message;
        }

        private string buildMessage(SqlException exception) {
            if (sqlExceptionDescriptions == null)
                initSqlExceptionDescriptions();

            // 2627 is SQL Server's duplicate-key error number and the only one listed, so any
            // other number falls back to the exception's own message. SingleOrDefault requires
            // each number to appear only once in the list.
            var sqlExceptionDescription = sqlExceptionDescriptions.Where(d => d.Number == exception.Number).SingleOrDefault();

            if (sqlExceptionDescription == null)
                return exception.Message;

            return sqlExceptionDescription.Description;
        }

        class SqlExceptionDescription {
            public int Number { get; set; }
            public string Description { get; set; }
        }
    }
}
