/*
 * Writes a readable form of the SQL that LINQ to SQL would run for a query to the debug output,
 * with parameter placeholders replaced by literal values and square brackets removed.
 */
using DataAccess.Context;
using System;
using System.Data.Common;
using System.Data.Linq;
using System.Diagnostics;
using System.Linq;

namespace BusinessObjects.service {
    public class LinqTracer {
        public void Trace(IQueryable query) {
            var db = WorkingUnit.GetDb();
            // GetCommand builds the command from the current unit of work's DataContext without
            // executing it.
            string infoSql = db.GetCommand(query).CommandText;

            foreach (DbParameter parameter in db.GetCommand(query).Parameters)                 
                infoSql = infoSql.Replace(parameter.ParameterName, convertToString(parameter.Value));

            infoSql = infoSql.Replace("[", "");
            infoSql = infoSql.Replace("]", "");
            Debug.WriteLine(infoSql);
        }

        string convertToString(object value) {
            if (value == null)
                return "''";

            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") + "'";

            if (value is Int32)
                return value.ToString();
            
            if (value is String)
                return "'" + value + "'";

            return null;
        }
    }
}
