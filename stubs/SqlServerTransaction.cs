// SQL Server stand-in: a transaction on MariaDB that, like SqlTransaction, reports its connection until it is committed or rolled back.
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Stubs.SqlServer
{
    public class SqlServerTransaction : DbTransaction
    {
        private SqlServerConnection conexao;

        public SqlServerTransaction(SqlServerConnection conexao, MySqlTransaction transacao)
        {
            this.conexao = conexao;
            Transacao = transacao;
        }

        internal MySqlTransaction Transacao { get; private set; }

        protected override DbConnection DbConnection { get { return conexao; } }

        public override IsolationLevel IsolationLevel { get { return Transacao.IsolationLevel; } }

        public override void Commit()
        {
            Transacao.Commit();
            conexao = null;
        }

        public override void Rollback()
        {
            Transacao.Rollback();
            conexao = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Transacao.Dispose();
                conexao = null;
            }
            base.Dispose(disposing);
        }
    }
}
