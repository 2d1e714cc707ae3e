// Part of a stand-in for SQL Server, used because SQL Server can't be had here: it hands the
// shop's statements to PostgreSQL. This file rewrites the few T-SQL forms the shop uses into
// PostgreSQL (bracketed names, case-insensitive LIKE, int COUNT); isnull comes from db/schema.sql.
using System.Text;

namespace TdsServer;

static class TSql
{
    static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';

    /// <summary>Index just past a quoted run starting at i ('...' or [...]), doubled closers kept inside.</summary>
    static int SkipQuoted(string s, int i, char close)
    {
        int j = i + 1;
        while (j < s.Length)
        {
            if (s[j] == close)
            {
                if (j + 1 < s.Length && s[j + 1] == close) { j += 2; continue; }
                return j + 1;
            }
            j++;
        }
        return s.Length;
    }

    /// <summary>Index of the ')' matching the '(' at open, or -1.</summary>
    static int MatchParen(string s, int open)
    {
        int depth = 0;
        for (int i = open; i < s.Length;)
        {
            char c = s[i];
            if (c == '\'') { i = SkipQuoted(s, i, c); continue; }
            if (c == '(') depth++;
            else if (c == ')' && --depth == 0) return i;
            i++;
        }
        return -1;
    }

    /// <summary>Rewrites T-SQL text into PostgreSQL text; string literals are left as they are.</summary>
    public static string Rewrite(string sql)
    {
        var sb = new StringBuilder(sql.Length + 16);
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int j = SkipQuoted(sql, i, c);
                sb.Append(sql, i, j - i); i = j; continue;
            }
            if (c == '[')
            {
                // The shop's bracketed names are plain words, which PostgreSQL folds to lower case.
                int j = SkipQuoted(sql, i, ']');
                sb.Append(sql, i + 1, j - i - 2);
                i = j;
                if (i < sql.Length && IsWordChar(sql[i])) sb.Append(' ');
                continue;
            }
            if (IsWordChar(c))
            {
                int j = i;
                while (j < sql.Length && IsWordChar(sql[j])) j++;
                string word = sql.Substring(i, j - i);
                if (word.Equals("like", StringComparison.OrdinalIgnoreCase))
                {
                    sb.Append("ILIKE");
                    if (j < sql.Length && !char.IsWhiteSpace(sql[j])) sb.Append(' ');
                    i = j; continue;
                }
                if (word.Equals("count", StringComparison.OrdinalIgnoreCase))
                {
                    int p = j;
                    while (p < sql.Length && char.IsWhiteSpace(sql[p])) p++;
                    int close = p < sql.Length && sql[p] == '(' ? MatchParen(sql, p) : -1;
                    if (close > 0)
                    {
                        sb.Append("CAST(").Append(word).Append('(').Append(Rewrite(sql.Substring(p + 1, close - p - 1))).Append(") AS int)");
                        i = close + 1; continue;
                    }
                }
                sb.Append(word); i = j; continue;
            }
            sb.Append(c); i++;
        }
        return sb.ToString();
    }

    /// <summary>First keyword of a statement (upper case), used for the DONE token's command.</summary>
    public static string Verb(string stmt)
    {
        int i = 0;
        while (i < stmt.Length && !char.IsLetter(stmt[i])) i++;
        int j = i;
        while (j < stmt.Length && char.IsLetter(stmt[j])) j++;
        return stmt.Substring(i, j - i).ToUpperInvariant();
    }
}
