// Stand-in that lets the SQL Server EF6 model run on PostgreSQL: rewrites the T-SQL that EF's SQL Server provider generates.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SqlServerOnPostgres
{
    public static class TSqlToPostgres
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex SetOperator = new Regex(@"\G(UNION|INTERSECT|EXCEPT)\b", Options);
        private static readonly Regex SetOperatorBefore = new Regex(@"\b(UNION(\s+ALL)?|INTERSECT|EXCEPT)\s*$", Options);

        // The T-SQL text rewritten for PostgreSQL, string literals left as they are (less their N prefix).
        public static string Rewrite(string sql)
        {
            var literals = new List<string>();
            sql = Regex.Replace(sql, @"(?:(?<!\w)N)?'((?:[^']|'')*)'", m =>
            {
                literals.Add("'" + m.Groups[1].Value + "'");
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            sql = Regex.Replace(sql, @"\[([^\]]*)\]", "\"$1\"");
            sql = Regex.Replace(sql, @"\bINSERT\s+(?!INTO\b)", "INSERT INTO ", Options);
            sql = Regex.Replace(sql, @"\bDELETE\s+(?!FROM\b)", "DELETE FROM ", Options);
            sql = Regex.Replace(sql, @"\s*\bSELECT\s+(.*?)\s+FROM\s+\S+(?:\s+AS\s+(\S+))?\s+WHERE\s+@@ROWCOUNT\s*>\s*0\s+AND\s.*$", m => "\r\nRETURNING " + StripAlias(m.Groups[1].Value, m.Groups[2].Value), Options);
            sql = Regex.Replace(sql, @"\bcast\s*\(\s*1\s+as\s+bit\s*\)", "TRUE", Options);
            sql = Regex.Replace(sql, @"\bcast\s*\(\s*0\s+as\s+bit\s*\)", "FALSE", Options);
            sql = Regex.Replace(sql, @"\bAS\s+(\w+)(\s*\(\s*(?:max|[\d\s,]+)\s*\))?(?=\s*\))", m => " AS " + CastType(m.Groups[1].Value, m.Groups[2].Value), Options);
            sql = MoveTops(sql);
            sql = Regex.Replace(sql, @"\bCROSS\s+APPLY\b", "CROSS JOIN LATERAL", Options);
            sql = OuterApplies(sql);
            return Regex.Replace(sql, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        // The RETURNING column list: the read-back SELECT's columns without their table alias.
        private static string StripAlias(string columns, string alias)
        {
            return alias.Length == 0 ? columns : columns.Replace(alias + ".", "");
        }

        // The PostgreSQL name for a SQL Server type named in a CAST.
        private static string CastType(string name, string size)
        {
            switch (name.ToLowerInvariant())
            {
                case "nvarchar":
                case "varchar": return size.Contains("max") ? "text" : "varchar" + size;
                case "nchar":
                case "char": return "char" + size;
                case "ntext": return "text";
                case "bit": return "boolean";
                case "tinyint": return "smallint";
                case "int": return "integer";
                case "float": return "double precision";
                case "datetime":
                case "datetime2":
                case "smalldatetime": return "timestamp";
                case "uniqueidentifier": return "uuid";
                case "varbinary": return "bytea";
                case "money": return "numeric(19,4)";
                default: return name + size;
            }
        }

        // Each SELECT TOP (n) becomes a SELECT with LIMIT n at the end of its own parenthesis level, in parentheses beside a set operator.
        private static string MoveTops(string sql)
        {
            var tops = Regex.Matches(sql, @"\bSELECT\s+TOP\s*\(([^)]*)\)\s*", Options);
            for (var i = tops.Count - 1; i >= 0; i--)
            {
                var top = tops[i];
                var end = LevelEnd(sql, top.Index + top.Length, true);
                var select = "SELECT " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length).TrimEnd() + " LIMIT " + top.Groups[1].Value + " ";
                if (end < sql.Length && sql[end] != ')' || SetOperatorBefore.IsMatch(sql.Substring(0, top.Index)))
                {
                    select = "(" + select + ") ";
                }
                sql = sql.Substring(0, top.Index) + select + sql.Substring(end);
            }
            return sql;
        }

        // Where the current parenthesis level ends: its closing parenthesis, a set operator at the level (if asked), or the text's end.
        private static int LevelEnd(string sql, int start, bool atSetOperator)
        {
            var depth = 0;
            for (var i = start; i < sql.Length; i++)
            {
                if (sql[i] == '(')
                {
                    depth++;
                }
                else if (sql[i] == ')' && --depth < 0)
                {
                    return i;
                }
                else if (atSetOperator && depth == 0 && !char.IsLetterOrDigit(sql[i - 1]) && SetOperator.Match(sql, i).Success)
                {
                    return i;
                }
            }
            return sql.Length;
        }

        // Each OUTER APPLY (...) AS x becomes LEFT JOIN LATERAL (...) AS x ON TRUE.
        private static string OuterApplies(string sql)
        {
            Match apply;
            while ((apply = Regex.Match(sql, @"\bOUTER\s+APPLY\s*\(", Options)).Success)
            {
                var close = LevelEnd(sql, apply.Index + apply.Length, false);
                var alias = Regex.Match(sql.Substring(close + 1), @"^\s+AS\s+""[^""]*""", Options);
                var after = close + 1 + alias.Length;
                sql = sql.Substring(0, apply.Index) + "LEFT JOIN LATERAL (" + sql.Substring(apply.Index + apply.Length, after - apply.Index - apply.Length) + " ON TRUE" + sql.Substring(after);
            }
            return sql;
        }
    }
}
