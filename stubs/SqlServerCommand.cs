// SQL Server stand-in: a command on MariaDB that translates its T-SQL (SqlServerTranslator) before running it; parameters pass through.
using System.Data;
using System.Linq;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Stubs.SqlServer
{
    public class SqlServerCommand : DbCommand
    {
        private readonly MySqlCommand comando;
        private SqlServerConnection conexao;
        private SqlServerTransaction transacao;

        public SqlServerCommand(SqlServerConnection conexao, MySqlCommand comando)
        {
            this.conexao = conexao;
            this.comando = comando;
        }

        /// <summary>
        /// The text set here reaches the MySQL command only at execution, rewritten by
        /// SqlServerTranslator when CommandType is Text, whereas SqlCommand sends its text to the
        /// server unchanged.
        /// </summary>
        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return comando.CommandTimeout; }
            set { comando.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return comando.CommandType; }
            set { comando.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return comando.UpdatedRowSource; }
            set { comando.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return conexao; }
            set
            {
                conexao = (SqlServerConnection)value;
                comando.Connection = conexao == null ? null : conexao.Conexao;
            }
        }

        protected override DbParameterCollection DbParameterCollection { get { return comando.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return transacao; }
            set
            {
                transacao = (SqlServerTransaction)value;
                comando.Transaction = transacao == null ? null : transacao.Transacao;
            }
        }

        public override void Cancel()
        {
            comando.Cancel();
        }

        protected override DbParameter CreateDbParameter()
        {
            return comando.CreateParameter();
        }

        /// <summary>
        /// Prepare does nothing in this stub, unlike SqlCommand.Prepare, which prepares the command
        /// on the server.
        /// </summary>
        public override void Prepare()
        {
        }

        private void traduz()
        {
            var parametrosDeTexto = comando.Parameters.Cast<MySqlParameter>().Where(p => p.Value is string).Select(p => p.ParameterName).ToList();
            comando.CommandText = CommandType == CommandType.Text ? SqlServerTranslator.Translate(CommandText, parametrosDeTexto) : CommandText;
            // SQL Server's size -1 (MAX) would make the MySQL client cut the value: 0 sends it whole.
            foreach (MySqlParameter parametro in comando.Parameters)
            {
                if (parametro.Size < 0)
                    parametro.Size = 0;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            traduz();
            return comando.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            traduz();
            return comando.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            traduz();
            return comando.ExecuteScalar();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                comando.Dispose();
            base.Dispose(disposing);
        }
    }
}
