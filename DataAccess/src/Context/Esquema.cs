/*
 * The constructor reads the mapping model and reflection into two maps: table name to columns, and
 * view name to its SELECT. Atualiza applies both maps to one database. It creates the database,
 * the RowVersion sequence, each missing table or missing column, and the version triggers, then
 * replaces every view. The Tipos region turns SQL Server type names from DbType, or else the
 * member's CLR type, into MariaDB types.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Text.RegularExpressions;
using Stubs.SqlServer;

namespace DataAccess.Context
{
    /// <summary>
    /// The schema of the mapped entities, read from their mapping attributes: one table for each
    /// class marked [Table] in Domain.entity and DataAccess.Entity, with its mapped columns, and
    /// on each byte[] version column the triggers that give it a new value on every insert and
    /// update, and the views of DataAccess.DBView. Atualiza brings a database to it, adding only
    /// what is missing and making the views anew.
    /// </summary>
    internal class Esquema
    {
        /// <summary>
        /// One mapped column: its mapped name, its full MariaDB definition from definicao, whether
        /// it is part of the primary key, and whether it is a binary version column that gets
        /// triggers.
        /// </summary>
        private class Coluna
        {
            public string Nome;
            public string Definicao;
            public bool IsChave;
            public bool IsVersao;
        }

        /// <summary>
        /// Maps a table name, without any dbo. prefix, to its columns in the order first met. Names
        /// compare ignoring case, so classes that map one table in different case share an entry.
        /// </summary>
        private readonly Dictionary<string, List<Coluna>> tabelas = new Dictionary<string, List<Coluna>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a view name to the SELECT that defines it; a later class with the same name
        /// overwrites an earlier one.
        /// </summary>
        private readonly Dictionary<string, string> visoes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Esquema(MetaModel modelo)
        {
            var assemblies = new[] { typeof(AppDataContext).Assembly, typeof(Domain.entity.BasicEntity).Assembly };
            // Ordering by full name makes the scan the same on every run. That fixes the column
            // order of new tables and which class's definition wins for a shared column.
            var tipos = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && t.GetCustomAttributes(typeof(TableAttribute), false).Any())
                .Where(t => t.Namespace != null && (t.Namespace.StartsWith("Domain.entity") || t.Namespace.StartsWith("DataAccess.Entity")))
                .OrderBy(t => t.FullName);

            foreach (var tipo in tipos)
            {
                var tabela = modelo.GetTable(tipo);
                // "dbo.Conta" becomes "Conta", the name used in the SQL and compared with
                // information_schema.
                var nome = tabela.TableName.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase) ? tabela.TableName.Substring(4) : tabela.TableName;
                List<Coluna> colunas;
                if (!tabelas.TryGetValue(nome, out colunas))
                    tabelas[nome] = colunas = new List<Coluna>();

                // A table mapped by more than one class gets the columns of all of them.
                foreach (var membro in tabela.RowType.PersistentDataMembers.Where(m => !m.IsAssociation))
                {
                    // A column already added by an earlier class keeps that class's definition;
                    // names are compared ignoring case.
                    if (colunas.Any(c => string.Equals(c.Nome, membro.MappedName, StringComparison.OrdinalIgnoreCase)))
                        continue;
                    colunas.Add(new Coluna
                    {
                        Nome = membro.MappedName,
                        Definicao = definicao(membro),
                        IsChave = membro.IsPrimaryKey,
                        IsVersao = membro.IsVersion && isBinario(membro.Type)
                    });
                }
            }

            // The views of DataAccess.DBView: each class names its view and holds the SELECT that
            // makes it in a Definicao constant, in MariaDB's SQL.
            foreach (var tipo in typeof(AppDataContext).Assembly.GetTypes().Where(t => t.Namespace == "DataAccess.DBView").OrderBy(t => t.FullName))
            {
                var atributo = (TableAttribute)tipo.GetCustomAttributes(typeof(TableAttribute), false).FirstOrDefault();
                var definicao = tipo.GetField("Definicao");
                // A view class without [Table] or without a public const Definicao is skipped.
                // GetField sees only public fields, and IsLiteral is false for static readonly.
                // The view takes the attribute's Name, or else the class name.
                if (atributo != null && definicao != null && definicao.IsLiteral)
                    visoes[atributo.Name ?? tipo.Name] = (string)definicao.GetRawConstantValue();
            }
        }

        public void Atualiza(ContextParameters parametros, string databaseName)
        {
            // This connection string names no database, so the database can be created before any
            // connection selects it.
            using (var servidor = new SqlServerConnection(parametros.ConnectionString))
            {
                servidor.Open();
                executa(servidor, "CREATE DATABASE IF NOT EXISTS " + nome(databaseName) + " CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci");
            }

            using (var conexao = new SqlServerConnection(parametros.ConnectionStringDoBanco(databaseName)))
            {
                conexao.Open();
                // The sequence supplies the values that the version triggers write.
                executa(conexao, "CREATE SEQUENCE IF NOT EXISTS RowVersion");
                // The existing columns are read once, before the loop. Tables created below are
                // missing from this snapshot, but each table key is visited only once.
                var existentes = colunasExistentes(conexao);

                foreach (var tabela in tabelas)
                {
                    var colunas = tabela.Value;
                    HashSet<string> jaExistem;
                    // A missing table is created with all its columns and one PRIMARY KEY over
                    // every key column, in column order. Without key columns, the clause is left
                    // out.
                    if (!existentes.TryGetValue(tabela.Key, out jaExistem))
                    {
                        var definicoes = colunas.Select(c => nome(c.Nome) + " " + c.Definicao).ToList();
                        var chave = colunas.Where(c => c.IsChave).Select(c => nome(c.Nome)).ToList();
                        if (chave.Any())
                            definicoes.Add("PRIMARY KEY (" + string.Join(", ", chave) + ")");
                        executa(conexao, "CREATE TABLE " + nome(tabela.Key) + " (\n  " + string.Join(",\n  ", definicoes) + "\n) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci");
                    }
                    else
                    {
                        // An existing table only gains the columns it lacks. Existing columns keep
                        // their type, and no column is dropped.
                        foreach (var coluna in colunas.Where(c => !jaExistem.Contains(c.Nome)))
                            executa(conexao, "ALTER TABLE " + nome(tabela.Key) + " ADD COLUMN " + nome(coluna.Nome) + " " + coluna.Definicao);
                    }

                    foreach (var versao in colunas.Where(c => c.IsVersao))
                    {
                        // The next sequence value is hexed, left-padded to 16 digits and unhexed
                        // into 8 bytes for BINARY(8). For example, 255 gives 00000000000000FF,
                        // which is seven zero bytes then FF, so byte order follows numeric order.
                        var valor = "SET NEW." + nome(versao.Nome) + " = UNHEX(LPAD(HEX(NEXT VALUE FOR RowVersion), 16, '0'))";
                        // IF NOT EXISTS leaves any trigger already there under that name as it is,
                        // even if its body differs.
                        executa(conexao, "CREATE TRIGGER IF NOT EXISTS " + nome(nomeDoGatilho(tabela.Key, "vi")) + " BEFORE INSERT ON " + nome(tabela.Key) + " FOR EACH ROW " + valor);
                        executa(conexao, "CREATE TRIGGER IF NOT EXISTS " + nome(nomeDoGatilho(tabela.Key, "vu")) + " BEFORE UPDATE ON " + nome(tabela.Key) + " FOR EACH ROW " + valor);
                    }
                }

                // Views are made after all tables and replaced on every run, so a changed
                // Definicao takes effect.
                foreach (var visao in visoes)
                    executa(conexao, "CREATE OR REPLACE VIEW " + nome(visao.Key) + " AS " + visao.Value);
            }
        }

        /// <summary>
        /// Maps each table name to its column names, both ignoring case, for the database the
        /// connection has selected.
        /// </summary>
        private static Dictionary<string, HashSet<string>> colunasExistentes(DbConnection conexao)
        {
            var existentes = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            using (var comando = conexao.CreateCommand())
            {
                comando.CommandText = "SELECT TABLE_NAME, COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE()";
                using (var leitor = comando.ExecuteReader())
                {
                    while (leitor.Read())
                    {
                        HashSet<string> colunas;
                        if (!existentes.TryGetValue(leitor.GetString(0), out colunas))
                            existentes[leitor.GetString(0)] = colunas = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        colunas.Add(leitor.GetString(1));
                    }
                }
            }
            return existentes;
        }

        private static void executa(DbConnection conexao, string sql)
        {
            using (var comando = conexao.CreateCommand())
            {
                comando.CommandText = sql;
                comando.ExecuteNonQuery();
            }
        }

        private static string nome(string identificador)
        {
            // Wraps the identifier in backticks and doubles any backtick inside it: a`b becomes
            // `a``b`.
            return "`" + identificador.Replace("`", "``") + "`";
        }

        private static string nomeDoGatilho(string tabela, string sufixo)
        {
            // The name is the table name, an underscore and the suffix, as long as that is at most
            // 64 characters. A longer name takes the table's first 61 minus suffix-length
            // characters, then the table's length and the suffix. For example, a 70-character
            // table with vi gives its first 59 characters followed by _70_vi.
            var nome = tabela + "_" + sufixo;
            return nome.Length <= 64 ? nome : tabela.Substring(0, 61 - sufixo.Length) + "_" + tabela.Length + "_" + sufixo;
        }

        private static bool isBinario(Type tipo)
        {
            return tipo == typeof(byte[]) || tipo == typeof(Binary);
        }

        #region Tipos

        /// <summary>
        /// Captures the type name, an optional size (digits or MAX) and an optional scale, and
        /// ignores the rest. "NVarChar(50) NOT NULL" gives NVarChar and 50 with no scale.
        /// </summary>
        private static readonly Regex tipoSql = new Regex(@"^\s*([A-Za-z]+)\s*(?:\(\s*([0-9]+|MAX)\s*(?:,\s*([0-9]+)\s*)?\))?", RegexOptions.IgnoreCase);

        /// <summary>
        /// The MariaDB column definition of a mapped member: its type from the DbType of the
        /// mapping when there is one, else from the member's type.
        /// </summary>
        private static string definicao(MetaDataMember membro)
        {
            var tipoDoMembro = Nullable.GetUnderlyingType(membro.Type) ?? membro.Type;
            string tipo = null;
            if (!string.IsNullOrEmpty(membro.DbType))
                tipo = doTipoSql(membro.DbType);
            // An unknown DbType name gives null here, so the CLR type decides instead.
            if (tipo == null)
                tipo = doTipoClr(tipoDoMembro);
            // A binary version column ignores DbType and nullability. It starts as eight zero
            // bytes, and the triggers set it.
            if (membro.IsVersion && isBinario(tipoDoMembro))
                return "BINARY(8) NOT NULL DEFAULT 0x0000000000000000";
            // MariaDB cannot use a TEXT column in a key without a length, so a text key becomes
            // VARCHAR(255).
            if (membro.IsPrimaryKey && tipo == "LONGTEXT")
                tipo = "VARCHAR(255)";

            // Only a database-generated integer key gets AUTO_INCREMENT. A generated Guid key in
            // CHAR(36) takes the DEFAULT branch instead and gets (UUID()).
            var identidade = membro.IsPrimaryKey && membro.IsDbGenerated && isInteiro(tipoDoMembro);
            // Key columns are NOT NULL even when the member could hold null.
            var nulo = membro.CanBeNull && !membro.IsPrimaryKey;
            var coluna = tipo + (nulo ? " NULL" : " NOT NULL");
            if (identidade)
                coluna += " AUTO_INCREMENT";
            else if (membro.IsDbGenerated && !nulo)
                coluna += " DEFAULT " + padrao(tipo);
            return coluna;
        }

        /// <summary>
        /// The checks run in order because the prefixes overlap: DATETIME(3) also starts with DATE,
        /// and CHAR(36) also contains CHAR. DATE gives (CURDATE()), LONGTEXT gives '', and INT
        /// gives 0.
        /// </summary>
        private static string padrao(string tipo)
        {
            if (tipo.StartsWith("DATETIME")) return "CURRENT_TIMESTAMP(3)";
            if (tipo.StartsWith("DATE")) return "(CURDATE())";
            if (tipo.StartsWith("CHAR(36)")) return "(UUID())";
            if (tipo.Contains("TEXT") || tipo.Contains("CHAR")) return "''";
            if (tipo.Contains("BLOB") || tipo.Contains("BINARY")) return "''";
            if (tipo.StartsWith("TIME")) return "'00:00:00'";
            return "0";
        }

        private static bool isInteiro(Type tipo)
        {
            return tipo == typeof(int) || tipo == typeof(long) || tipo == typeof(short) || tipo == typeof(byte);
        }

        private static string doTipoSql(string dbType)
        {
            var m = tipoSql.Match(dbType);
            if (!m.Success) return null;
            // The size is upper-cased so that max and MAX both read as MAX below.
            var tamanho = m.Groups[2].Success ? m.Groups[2].Value.ToUpperInvariant() : null;
            var escala = m.Groups[3].Success ? m.Groups[3].Value : null;
            switch (m.Groups[1].Value.ToLowerInvariant())
            {
                case "int": return "INT";
                case "bigint": return "BIGINT";
                case "smallint": return "SMALLINT";
                case "tinyint": return "TINYINT UNSIGNED";
                case "bit": return "TINYINT(1)";
                case "decimal":
                // A missing size or scale defaults to 18 and 0. decimal gives DECIMAL(18,0), and
                // decimal(10,2) gives DECIMAL(10,2).
                case "numeric": return "DECIMAL(" + (tamanho ?? "18") + "," + (escala ?? "0") + ")";
                case "money": return "DECIMAL(19,4)";
                case "smallmoney": return "DECIMAL(10,4)";
                case "float": return "DOUBLE";
                case "real": return "FLOAT";
                case "datetime":
                case "smalldatetime": return "DATETIME(3)";
                case "datetime2": return "DATETIME(6)";
                case "datetimeoffset": return "DATETIME(6)";
                case "date": return "DATE";
                case "time": return "TIME(6)";
                case "char":
                // A size up to 255 stays CHAR: nchar(10) gives CHAR(10). nchar(300), nchar(MAX)
                // and a bare nchar give LONGTEXT.
                case "nchar": return tamanho != null && tamanho != "MAX" && int.Parse(tamanho) <= 255 ? "CHAR(" + tamanho + ")" : "LONGTEXT";
                case "varchar":
                case "nvarchar":
                case "text":
                case "ntext":
                case "xml": return "LONGTEXT";
                case "binary":
                case "varbinary":
                case "image": return "LONGBLOB";
                case "rowversion":
                case "timestamp": return "BINARY(8)";
                case "uniqueidentifier": return "CHAR(36)";
                // Unknown names give null, so definicao falls back to the CLR type.
                default: return null;
            }
        }

        private static string doTipoClr(Type tipo)
        {
            // An enum is stored as its underlying integer type.
            if (tipo.IsEnum) tipo = Enum.GetUnderlyingType(tipo);
            if (tipo == typeof(int)) return "INT";
            if (tipo == typeof(long)) return "BIGINT";
            if (tipo == typeof(short)) return "SMALLINT";
            if (tipo == typeof(byte)) return "TINYINT UNSIGNED";
            if (tipo == typeof(sbyte)) return "TINYINT";
            if (tipo == typeof(bool)) return "TINYINT(1)";
            if (tipo == typeof(decimal)) return "DECIMAL(28,8)";
            if (tipo == typeof(double)) return "DOUBLE";
            if (tipo == typeof(float)) return "FLOAT";
            if (tipo == typeof(DateTime) || tipo == typeof(DateTimeOffset)) return "DATETIME(3)";
            if (tipo == typeof(TimeSpan)) return "TIME(6)";
            if (tipo == typeof(Guid)) return "CHAR(36)";
            if (tipo == typeof(char)) return "CHAR(1)";
            if (isBinario(tipo)) return "LONGBLOB";
            // Every other type, string included, becomes LONGTEXT.
            return "LONGTEXT";
        }

        #endregion
    }
}
