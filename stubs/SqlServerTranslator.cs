// SQL Server stand-in: rewrites the T-SQL that LINQ to SQL and the code send into what MariaDB in sql_mode MSSQL takes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Stubs.SqlServer
{
    /// <summary>
    /// Brackets and @p parameters pass as they are (sql_mode MSSQL); identity, row count, TOP,
    /// CONVERT, date functions, string concatenation, table hints and statements separated by
    /// blank lines are rewritten.
    /// String literals, quoted names and comments are left untouched.
    /// </summary>
    public static class SqlServerTranslator
    {
        private const char Marca = '\u0001';

        /// <summary>
        /// parametrosDeTexto: the names of the command's string parameters, which tell a string
        /// concatenation (T-SQL '+') from an addition.
        /// </summary>
        public static string Translate(string sql, ICollection<string> parametrosDeTexto)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;

            var guardados = new List<string>();
            var texto = protege(sql, guardados);

            texto = separaInstrucoes(texto);
            // LAST_INSERT_ID() differs from SQL Server's identity functions: it gives 0 rather
            // than NULL when the session has inserted nothing, and after a multi-row INSERT it
            // gives the first generated value, not the last.
            texto = Regex.Replace(texto, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "LAST_INSERT_ID()", RegexOptions.IgnoreCase);
            // After a SELECT, MariaDB's ROW_COUNT() gives -1, where @@ROWCOUNT gives the number of
            // rows returned.
            texto = Regex.Replace(texto, @"@@ROWCOUNT\b", "ROW_COUNT()", RegexOptions.IgnoreCase);
            // A fixed 7, whereas SQL Server's @@DATEFIRST follows SET DATEFIRST and the session
            // language.
            texto = Regex.Replace(texto, @"@@DATEFIRST\b", "7", RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, @"\b(GETDATE|SYSDATETIME)\s*\(\s*\)", "NOW(3)", RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, @"\bGETUTCDATE\s*\(\s*\)", "UTC_TIMESTAMP(3)", RegexOptions.IgnoreCase);
            // UUID() returns a 36-character string holding a time-based UUID, whereas NEWID()
            // gives a random uniqueidentifier.
            texto = Regex.Replace(texto, @"\bNEWID\s*\(\s*\)", "UUID()", RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, @"\bCOUNT_BIG\s*\(", "COUNT(", RegexOptions.IgnoreCase);
            // IFNULL takes the wider type of its two arguments, while ISNULL gives the type of the
            // first, so a replacement longer than the first argument's declared length is cut in
            // SQL Server and not here.
            texto = Regex.Replace(texto, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, @"\bCHARINDEX\s*\(", "LOCATE(", RegexOptions.IgnoreCase);
            // LENGTH counts bytes in the string's character set, so a three-letter nvarchar value
            // that DATALENGTH reports as 6 in SQL Server gives 3 here for ASCII letters in UTF-8.
            texto = Regex.Replace(texto, @"\bDATALENGTH\s*\(", "LENGTH(", RegexOptions.IgnoreCase);
            // CHAR_LENGTH counts trailing spaces, which LEN leaves out: 'ab  ' gives 4 here and 2
            // in SQL Server.
            texto = Regex.Replace(texto, @"\bLEN\s*\(", "CHAR_LENGTH(", RegexOptions.IgnoreCase);
            // With NOLOCK removed, these reads run at the session's isolation level instead of
            // reading uncommitted data as SQL Server does under the hint.
            texto = Regex.Replace(texto, @"\bWITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
            texto = reescreveFuncoes(texto);
            texto = reescreveTop(texto);
            texto = reescreveConcatenacoes(texto, guardados, parametrosDeTexto);

            return restaura(texto, guardados);
        }

        #region Literais

        /// <summary>Replaces string literals, [names], `names` and comments by markers, so rewrites never touch them.</summary>
        private static string protege(string sql, List<string> guardados)
        {
            var sb = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int fim = -1;
                if (c == '\'')
                {
                    fim = i + 1;
                    while (fim < sql.Length && !(sql[fim] == '\'' && (fim + 1 >= sql.Length || sql[fim + 1] != '\'')))
                        fim += sql[fim] == '\'' ? 2 : 1;
                    fim = Math.Min(fim + 1, sql.Length);
                }
                else if (c == '`')
                {
                    fim = sql.IndexOf('`', i + 1);
                    fim = fim < 0 ? sql.Length : fim + 1;
                }
                else if (c == '[')
                {
                    fim = i + 1;
                    while (fim < sql.Length && !(sql[fim] == ']' && (fim + 1 >= sql.Length || sql[fim + 1] != ']')))
                        fim += sql[fim] == ']' ? 2 : 1;
                    fim = Math.Min(fim + 1, sql.Length);
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    fim = sql.IndexOf('\n', i);
                    if (fim < 0) fim = sql.Length;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    fim = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    fim = fim < 0 ? sql.Length : fim + 2;
                }

                if (fim < 0)
                {
                    sb.Append(c);
                    i++;
                    continue;
                }
                sb.Append(Marca).Append(guardados.Count.ToString(CultureInfo.InvariantCulture)).Append(Marca);
                guardados.Add(sql.Substring(i, fim - i));
                i = fim;
            }
            return sb.ToString();
        }

        private static string restaura(string texto, List<string> guardados)
        {
            return Regex.Replace(texto, Marca + "([0-9]+)" + Marca, m => guardados[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
        }

        #endregion

        #region Instruções

        private static readonly Regex inicioDeInstrucao = new Regex(@"^\s*(SELECT|INSERT|UPDATE|DELETE|DECLARE|SET|EXEC|EXECUTE|IF|MERGE|TRUNCATE|CREATE|DROP|ALTER)\b", RegexOptions.IgnoreCase);
        private static readonly Regex fimQueContinua = new Regex(@"(\bUNION|\bALL|\bEXCEPT|\bINTERSECT|\bAND|\bOR|\bAS|[,(=;])\s*$", RegexOptions.IgnoreCase);

        /// <summary>LINQ to SQL separates the statements of one command by a blank line; MariaDB needs a ';'.</summary>
        private static string separaInstrucoes(string texto)
        {
            var partes = Regex.Split(texto, @"\r?\n[ \t]*\r?\n");
            if (partes.Length == 1)
                return texto;

            var sb = new StringBuilder(partes[0]);
            int profundidade = profundidadeAoFim(partes[0]);
            for (int i = 1; i < partes.Length; i++)
            {
                var anterior = sb.ToString();
                bool separa = profundidade == 0 && anterior.Trim().Length > 0 && inicioDeInstrucao.IsMatch(partes[i]) && !fimQueContinua.IsMatch(anterior);
                sb.Append(separa ? ";\n" : "\n\n").Append(partes[i]);
                profundidade += profundidadeAoFim(partes[i]);
            }
            return sb.ToString();
        }

        private static int profundidadeAoFim(string texto)
        {
            int profundidade = 0;
            foreach (char c in texto)
            {
                if (c == '(') profundidade++;
                else if (c == ')') profundidade--;
            }
            return profundidade;
        }

        #endregion

        #region TOP

        /// <summary>
        /// TOP ... PERCENT is excluded by the lookahead and reaches MariaDB untranslated.
        /// </summary>
        private static readonly Regex top = new Regex(@"\b(SELECT|UPDATE|DELETE)(\s+DISTINCT)?\s+TOP\s*(?:\(([^()]*)\)|([0-9]+))(?!\s*PERCENT)", RegexOptions.IgnoreCase);

        /// <summary>"SELECT TOP (n) ..." becomes "SELECT ... LIMIT n", the LIMIT going at the end of that query (its closing parenthesis, ';' or the end).</summary>
        private static string reescreveTop(string texto)
        {
            var matches = top.Matches(texto);
            for (int k = matches.Count - 1; k >= 0; k--)
            {
                var m = matches[k];
                var limite = m.Groups[3].Success ? m.Groups[3].Value.Trim() : m.Groups[4].Value;
                int fim = fimDaConsulta(texto, m.Index + m.Length);
                texto = texto.Substring(0, fim) + " LIMIT " + limite + texto.Substring(fim);
                texto = texto.Substring(0, m.Index) + m.Groups[1].Value + m.Groups[2].Value + texto.Substring(m.Index + m.Length);
            }
            return texto;
        }

        private static int fimDaConsulta(string texto, int inicio)
        {
            int profundidade = 0;
            for (int i = inicio; i < texto.Length; i++)
            {
                char c = texto[i];
                if (c == '(') profundidade++;
                else if (c == ')')
                {
                    if (profundidade == 0) return recuaEspacos(texto, i);
                    profundidade--;
                }
                else if (c == ';' && profundidade == 0) return recuaEspacos(texto, i);
            }
            return recuaEspacos(texto, texto.Length);
        }

        private static int recuaEspacos(string texto, int i)
        {
            while (i > 0 && char.IsWhiteSpace(texto[i - 1])) i--;
            return i;
        }

        #endregion

        #region Concatenação

        /// <summary>
        /// T-SQL joins strings with '+', which MariaDB takes for an addition: a chain of '+' with a
        /// string literal, string parameter or conversion to text among its operands becomes CONCAT.
        /// </summary>
        private static string reescreveConcatenacoes(string texto, List<string> guardados, ICollection<string> parametrosDeTexto)
        {
            while (true)
            {
                List<int[]> escolhida = null;
                foreach (var cadeia in cadeias(texto))
                {
                    // Only chains with a recognised text operand become CONCAT: column + column
                    // stays an addition even when both are string columns, which SQL Server would
                    // join.
                    if (cadeia.Any(o => isTexto(texto.Substring(o[0], o[1] - o[0]), guardados, parametrosDeTexto)))
                        escolhida = cadeia;
                }
                if (escolhida == null)
                    return texto;
                var operandos = escolhida.Select(o => texto.Substring(o[0], o[1] - o[0]));
                int inicio = escolhida[0][0], fim = escolhida[escolhida.Count - 1][1];
                texto = texto.Substring(0, inicio) + "CONCAT(" + string.Join(", ", operandos) + ")" + texto.Substring(fim);
            }
        }

        private static bool isTexto(string operando, List<string> guardados, ICollection<string> parametrosDeTexto)
        {
            operando = operando.Trim();
            int fim;
            while (operando.StartsWith("(") && argumentosDe(operando, 1, out fim) != null && fim == operando.Length - 1)
                operando = operando.Substring(1, operando.Length - 2).Trim();
            var marca = Regex.Match(operando, "^N?" + Marca + "([0-9]+)" + Marca + "$");
            if (marca.Success)
                return guardados[int.Parse(marca.Groups[1].Value, CultureInfo.InvariantCulture)].StartsWith("'");
            if (operando.StartsWith("@"))
                return parametrosDeTexto.Contains(operando);
            var funcaoDeTexto = Regex.Match(operando, @"^(COALESCE|IFNULL|NULLIF)\s*\(", RegexOptions.IgnoreCase);
            if (funcaoDeTexto.Success)
            {
                var argumentos = argumentosDe(operando, funcaoDeTexto.Length, out fim);
                return argumentos != null && fim == operando.Length - 1 && argumentos.Any(a => isTexto(a, guardados, parametrosDeTexto));
            }
            return Regex.IsMatch(operando, @"^((CONCAT|UPPER|LOWER|LTRIM|RTRIM|TRIM|SUBSTRING|LEFT|RIGHT|REPLACE|REVERSE|DATE_FORMAT)\s*\(.*\)|CAST\(.*\bAS CHAR(\([0-9]+\))?\))$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        }

        /// <summary>The chains "a + b + ...", each as the list of its operands' [start, end).</summary>
        private static List<List<int[]>> cadeias(string texto)
        {
            var resultado = new List<List<int[]>>();
            List<int[]> atual = null;
            for (int i = 0; i < texto.Length; i++)
            {
                if (texto[i] != '+')
                    continue;
                var esquerdo = operandoAEsquerda(texto, i);
                var direito = operandoADireita(texto, i + 1);
                if (esquerdo == null || direito == null)
                {
                    atual = null;
                    continue;
                }
                if (atual != null && atual[atual.Count - 1][0] == esquerdo[0] && atual[atual.Count - 1][1] == esquerdo[1])
                    atual.Add(direito);
                else
                {
                    atual = new List<int[]> { esquerdo, direito };
                    resultado.Add(atual);
                }
            }
            return resultado;
        }

        private static bool isPalavra(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == Marca;
        }

        private static int[] operandoAEsquerda(string texto, int mais)
        {
            int fim = recuaEspacos(texto, mais);
            int i = fim;
            while (true)
            {
                if (i == 0) return null;
                char c = texto[i - 1];
                if (c == ')')
                {
                    int profundidade = 0;
                    do
                    {
                        i--;
                        if (texto[i] == ')') profundidade++;
                        else if (texto[i] == '(') profundidade--;
                    } while (i > 0 && profundidade > 0);
                    if (profundidade != 0) return null;
                    while (i > 0 && isPalavra(texto[i - 1])) i--;
                }
                else if (isPalavra(c))
                {
                    while (i > 0 && isPalavra(texto[i - 1])) i--;
                }
                else
                    return null;
                if (i > 0 && texto[i - 1] == '.')
                    i--;
                else
                    return i < fim ? new[] { i, fim } : null;
            }
        }

        private static int[] operandoADireita(string texto, int inicio)
        {
            int i = inicio;
            while (i < texto.Length && char.IsWhiteSpace(texto[i])) i++;
            int comeco = i;
            while (true)
            {
                if (i >= texto.Length) return null;
                if (isPalavra(texto[i]))
                {
                    while (i < texto.Length && isPalavra(texto[i])) i++;
                }
                if (i < texto.Length && texto[i] == '(')
                {
                    int profundidade = 0;
                    do
                    {
                        if (texto[i] == '(') profundidade++;
                        else if (texto[i] == ')') profundidade--;
                        i++;
                    } while (i < texto.Length && profundidade > 0);
                    if (profundidade != 0) return null;
                }
                if (i < texto.Length && texto[i] == '.')
                    i++;
                else
                    return i > comeco ? new[] { comeco, i } : null;
            }
        }

        #endregion

        #region Funções

        private static readonly Regex funcao = new Regex(@"\b(CONVERT|DATEADD|DATEPART|DATEDIFF|DATENAME)\s*\(", RegexOptions.IgnoreCase);

        /// <summary>Rewrites CONVERT(type, x[, style]), DATEADD, DATEPART and DATEDIFF; the innermost (last) calls first.</summary>
        private static string reescreveFuncoes(string texto)
        {
            var matches = funcao.Matches(texto);
            for (int k = matches.Count - 1; k >= 0; k--)
            {
                var m = matches[k];
                int fim;
                var argumentos = argumentosDe(texto, m.Index + m.Length, out fim);
                if (argumentos == null)
                    continue;
                var novo = reescreve(m.Groups[1].Value.ToUpperInvariant(), argumentos);
                if (novo == null)
                    continue;
                texto = texto.Substring(0, m.Index) + novo + texto.Substring(fim + 1);
            }
            return texto;
        }

        /// <summary>The arguments split at the top-level commas; fim is the index of the closing parenthesis.</summary>
        private static List<string> argumentosDe(string texto, int inicio, out int fim)
        {
            var argumentos = new List<string>();
            int profundidade = 0, comeco = inicio;
            for (int i = inicio; i < texto.Length; i++)
            {
                char c = texto[i];
                if (c == '(') profundidade++;
                else if (c == ')')
                {
                    if (profundidade == 0)
                    {
                        argumentos.Add(texto.Substring(comeco, i - comeco).Trim());
                        fim = i;
                        return argumentos;
                    }
                    profundidade--;
                }
                else if (c == ',' && profundidade == 0)
                {
                    argumentos.Add(texto.Substring(comeco, i - comeco).Trim());
                    comeco = i + 1;
                }
            }
            fim = -1;
            return null;
        }

        private static string reescreve(string nome, List<string> a)
        {
            switch (nome)
            {
                case "CONVERT":
                    return convert(a);
                case "DATEADD":
                    if (a.Count != 3) return null;
                    var unidade = unidadeDeData(a[0]);
                    if (unidade == null) return null;
                    if (unidade == "MILLISECOND")
                        return "DATE_ADD(" + a[2] + ", INTERVAL (" + a[1] + ") * 1000 MICROSECOND)";
                    return "DATE_ADD(" + a[2] + ", INTERVAL (" + a[1] + ") " + unidade + ")";
                case "DATEPART":
                case "DATENAME":
                    if (a.Count != 2) return null;
                    var parte = a[0].Trim().ToLowerInvariant();
                    if (parte == "weekday" || parte == "dw" || parte == "w")
                        return nome == "DATENAME" ? "DAYNAME(" + a[1] + ")" : "DAYOFWEEK(" + a[1] + ")";
                    if (parte == "dayofyear" || parte == "dy" || parte == "y")
                        return "DAYOFYEAR(" + a[1] + ")";
                    if (nome == "DATENAME" && (parte == "month" || parte == "mm" || parte == "m"))
                        return "MONTHNAME(" + a[1] + ")";
                    var unidadeParte = unidadeDeData(a[0]);
                    if (unidadeParte == null) return null;
                    if (unidadeParte == "MILLISECOND")
                        return "FLOOR(EXTRACT(MICROSECOND FROM " + a[1] + ") / 1000)";
                    // For DATENAME with any other part this yields a number, whereas SQL Server's
                    // DATENAME returns text.
                    return "EXTRACT(" + unidadeParte + " FROM " + a[1] + ")";
                case "DATEDIFF":
                    if (a.Count != 3) return null;
                    // SQL Server counts the boundaries crossed, not whole intervals.
                    switch (unidadeDeData(a[0]))
                    {
                        case "YEAR": return "(YEAR(" + a[2] + ") - YEAR(" + a[1] + "))";
                        case "MONTH": return "((YEAR(" + a[2] + ") * 12 + MONTH(" + a[2] + ")) - (YEAR(" + a[1] + ") * 12 + MONTH(" + a[1] + ")))";
                        case "DAY": return "(TO_DAYS(" + a[2] + ") - TO_DAYS(" + a[1] + "))";
                        case "HOUR": return "TIMESTAMPDIFF(HOUR, DATE_FORMAT(" + a[1] + ", '%Y-%m-%d %H:00:00'), DATE_FORMAT(" + a[2] + ", '%Y-%m-%d %H:00:00'))";
                        case "MINUTE": return "TIMESTAMPDIFF(MINUTE, DATE_FORMAT(" + a[1] + ", '%Y-%m-%d %H:%i:00'), DATE_FORMAT(" + a[2] + ", '%Y-%m-%d %H:%i:00'))";
                        // TIMESTAMPDIFF counts whole seconds rather than boundaries: from
                        // 10:00:00.900 to 10:00:01.100 it gives 0, where SQL Server's DATEDIFF
                        // gives 1.
                        case "SECOND": return "TIMESTAMPDIFF(SECOND, " + a[1] + ", " + a[2] + ")";
                        case "MILLISECOND": return "FLOOR(TIMESTAMPDIFF(MICROSECOND, " + a[1] + ", " + a[2] + ") / 1000)";
                        // DATEDIFF by quarter or week, which SQL Server accepts, returns null here
                        // and so stays untranslated.
                        default: return null;
                    }
            }
            return null;
        }

        private static string unidadeDeData(string parte)
        {
            switch (parte.Trim().ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "YEAR";
                case "quarter": case "qq": case "q": return "QUARTER";
                case "month": case "mm": case "m": return "MONTH";
                case "week": case "wk": case "ww": return "WEEK";
                case "day": case "dd": case "d": return "DAY";
                case "hour": case "hh": return "HOUR";
                case "minute": case "mi": case "n": return "MINUTE";
                case "second": case "ss": case "s": return "SECOND";
                case "millisecond": case "ms": return "MILLISECOND";
                default: return null;
            }
        }

        private static readonly Regex tipo = new Regex(@"^([A-Za-z]+)\s*(?:\(\s*([0-9]+|MAX)\s*(?:,\s*([0-9]+)\s*)?\))?$", RegexOptions.IgnoreCase);

        /// <summary>T-SQL CONVERT(type, x[, style]) as a MariaDB CAST (or DATE_FORMAT for the date styles).</summary>
        private static string convert(List<string> a)
        {
            if (a.Count < 2) return null;
            var m = tipo.Match(a[0]);
            if (!m.Success) return null;
            var x = a[1];
            var tamanho = m.Groups[2].Success ? m.Groups[2].Value : null;
            var escala = m.Groups[3].Success ? m.Groups[3].Value : null;
            switch (m.Groups[1].Value.ToLowerInvariant())
            {
                case "int":
                case "bigint":
                case "smallint":
                case "tinyint":
                    // SQL Server truncates towards zero; CAST alone would round.
                    return "CAST(TRUNCATE(" + x + ", 0) AS SIGNED)";
                case "bit":
                    return "((" + x + ") <> 0)";
                case "decimal":
                case "numeric":
                    return "CAST(" + x + " AS DECIMAL(" + (tamanho ?? "18") + "," + (escala ?? "0") + "))";
                case "money":
                case "smallmoney":
                    return "CAST(" + x + " AS DECIMAL(19,4))";
                case "float":
                    return "CAST(" + x + " AS DOUBLE)";
                case "real":
                    return "CAST(" + x + " AS FLOAT)";
                case "nvarchar":
                case "varchar":
                case "nchar":
                case "char":
                case "ntext":
                case "text":
                    if (a.Count > 2)
                    {
                        var formato = formatoDeData(a[2].Trim());
                        if (formato != null)
                            return "DATE_FORMAT(" + x + ", '" + formato + "')";
                    }
                    // Without a length, SQL Server's CONVERT to a character type keeps 30
                    // characters; CAST AS CHAR here keeps the whole value.
                    return tamanho == null || tamanho.ToUpperInvariant() == "MAX" ? "CAST(" + x + " AS CHAR)" : "CAST(" + x + " AS CHAR(" + tamanho + "))";
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    // All three become millisecond DATETIME(3), while SQL Server's smalldatetime
                    // keeps whole minutes and datetime2 keeps 100-nanosecond steps.
                    return "CAST(" + x + " AS DATETIME(3))";
                case "date":
                    return "CAST(" + x + " AS DATE)";
                case "time":
                    return "CAST(" + x + " AS TIME)";
                case "uniqueidentifier":
                    return "CAST(" + x + " AS CHAR(36))";
                case "varbinary":
                case "binary":
                case "image":
                case "rowversion":
                case "timestamp":
                    return "CAST(" + x + " AS BINARY)";
            }
            return null;
        }

        private static string formatoDeData(string estilo)
        {
            switch (estilo)
            {
                case "103": return "%d/%m/%Y";
                case "104": return "%d.%m.%Y";
                case "105": return "%d-%m-%Y";
                case "108": return "%H:%i:%s";
                case "112": return "%Y%m%d";
                case "120": return "%Y-%m-%d %H:%i:%s";
                // %f gives six digits of microseconds, where style 121 on a SQL Server datetime
                // gives three digits of milliseconds.
                case "121": return "%Y-%m-%d %H:%i:%s.%f";
                case "23": return "%Y-%m-%d";
                // Styles not listed, such as 101, return null, and the conversion falls back to a
                // plain CAST that ignores the style.
                default: return null;
            }
        }

        #endregion
    }
}
