/*
 * Creates a new SQL Server database by creating an empty one and restoring a backup file found
 * beside the executable over it. The restore moves the data and log files into the folder SQL
 * Server chose for the new database. Executa refuses a name that already exists, runs the restore,
 * registers the name with ContextParametersService, and then initialises and finalises a
 * WorkingUnit for it. NomePadraoDoBancoDeDados picks which backup file is used, and the restore
 * step calls it too.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using DataAccess.Context;
using ContextParametersService = DataAccess.Context.ContextParametersService;
using WorkingUnit = DataAccess.Context.WorkingUnit;

namespace BusinessObjects.service
{
    public class SchemaCreator
    {
        /// <summary>
        /// Steps run in order, and any exception reaches the caller unchanged.
        /// </summary>
        public void Executa(string databaseName)
        {
            var finalizaBancoWork = false;

            try
            {
                if (esquemaExiste(databaseName))
                    throw new Exception(string.Format("Já existe um banco de dados com o nome {0}!", databaseName));

                criaEsquema(databaseName);

                new ContextParametersService().AddDatabase(databaseName);

                WorkingUnit.InitWithoutSession(databaseName);

                // Set only after every step has succeeded, so the finally block calls FinalizeWork
                // only when InitWithoutSession has run.
                finalizaBancoWork = true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (finalizaBancoWork)
                    WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// GerenteGlobal.bak wins when both files are next to the executable, and the returned name
        /// has no extension.
        /// </summary>
        public string NomePadraoDoBancoDeDados()
        {
            string executablePath = getExecutablePath();
            if (File.Exists(executablePath + "GerenteGlobal.bak"))
                return "GerenteGlobal";
            else if (File.Exists(executablePath + "SelleZa.bak"))
                return "SelleZa";
            else
                throw new Exception("Arquivo inicial para geração da base de dados não encontrado!");
        }


        /// <summary>
        /// The database counts as existing when the connection can switch to it; any error, such as
        /// an unknown name or a failed connection, gives false.
        /// </summary>
        private bool esquemaExiste(string databaseName)
        {
            try
            {
                var db = SystemDataContext.CriaDataContext();
                db.Connection.Open();
                db.Connection.ChangeDatabase(databaseName);
                return db.Connection.Database.Equals(databaseName);
            }
            catch (Exception)
            {
                return false;
            }
        }


        private void criaEsquema(string databaseName)
        {
            var db = SystemDataContext.CriaDataContext();
            // Bracket-quotes the name for use as an identifier, doubling any closing bracket:
            // Loja]1 becomes [Loja]]1].
            var identificadorDoBanco = "[" + databaseName.Replace("]", "]]") + "]";
            var sb = new StringBuilder();
            sb.AppendLine("use master;");
            sb.AppendLine("create database [databaseName];");
            var script = sb.ToString();
            script = script.Replace("[databaseName]", identificadorDoBanco);
            db.ExecuteCommand(script);

            // Must run after create database, because it reads the folder of the file just created
            // for the new database.
            string dataPath = getSqlDataPath(db, databaseName);
            string executablePath = getExecutablePath();
            string fileName = NomePadraoDoBancoDeDados() + ".bak";

            sb = new StringBuilder();
            sb.AppendLine("restore filelistonly from disk='[backupPath][backupName]';");
            sb.AppendLine("use master;");
            sb.AppendLine("restore database [databaseIdentifier] from disk='[backupPath][backupName]'");
            // Logical file names inside the backup are fixed as SelleZa and SelleZa_Log
            // whichever backup file is chosen.
            sb.AppendLine("with move 'SelleZa' to '[dataPath][databaseName].mdf',");
            sb.AppendLine("move 'SelleZa_Log' to '[dataPath][databaseName]_log.ldf',");
            // replace lets the restore overwrite the empty database created above.
            sb.AppendLine("replace;");

            var sql = sb.ToString();
            // Values placed inside quoted literals have their single quotes doubled, while the
            // restore target uses the bracketed identifier.
            sql = sql.Replace("[databaseName]", databaseName.Replace("'", "''"));
            sql = sql.Replace("[databaseIdentifier]", identificadorDoBanco);
            sql = sql.Replace("[dataPath]", dataPath.Replace("'", "''"));
            sql = sql.Replace("[backupPath]", executablePath.Replace("'", "''"));
            sql = sql.Replace("[backupName]", fileName);
            db.ExecuteCommand(sql);
        }


        private string getExecutablePath()
        {
            var executablePath = AppDomain.CurrentDomain.BaseDirectory;
            // Guarantees a trailing backslash so file names can be appended directly.
            if (!executablePath.EndsWith("\\")) executablePath += "\\";
            return executablePath;
        }


        private string getSqlDataPath(SystemDataContext db, string databaseName)
        {
            // Keeps physical_name up to and including its last backslash. For C:\Data\Foo.mdf the
            // backslash is at position 8 of the reversed string, so the length is 15 - 8 + 1 = 8,
            // giving C:\Data\. The match on name relies on the new data file's logical name
            // equalling the database name, which create database uses by default; First throws if
            // no row comes back.
            var query = "select substring(physical_name, 1,(len(physical_name) - charindex('\\', reverse(physical_name))+1)) from sys.master_files where name = {0}";
            var res = db.ExecuteQuery<string>(query, databaseName);
            return res.First();
        }
    }
}
