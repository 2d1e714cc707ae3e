// Part of a stand-in for SQL Server, used because SQL Server can't be had here: it hands the
// shop's statements to PostgreSQL. This file rewrites the few T-SQL forms the shop uses into
// PostgreSQL (bracketed names, case-insensitive LIKE, int COUNT, isnull) and splits batches.
using System.Text;

namespace TdsServer;

static class TSql
{
    static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';

    static readonly HashSet<string> Reserved = new(StringComparer.OrdinalIgnoreCase)
    {
        "all", "analyse", "analyze", "and", "any", "array", "as", "asc", "both", "case", "cast", "check", "collate",
        "column", "constraint", "create", "default", "desc", "distinct", "do", "else", "end", "except", "false",
        "for", "foreign", "from", "grant", "group", "having", "in", "into", "is", "join", "leading", "limit",
        "not", "null", "offset", "on", "only", "or", "order", "primary", "references", "select", "table", "then",
        "to", "trailing", "true", "union", "unique", "user", "using", "when", "where", "with"
    };

    /// <summary>Index just past a quoted run starting at i ('...', "..." or [...]), doubled closers kept inside.</summary>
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

    /// <summary>Index just past a comment starting at i, or i when none starts there.</summary>
    static int SkipComment(string s, int i)
    {
        if (i + 1 >= s.Length) return i;
        if (s[i] == '-' && s[i + 1] == '-') { int e = s.IndexOf('\n', i); return e < 0 ? s.Length : e; }
        if (s[i] == '/' && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); return e < 0 ? s.Length : e + 2; }
        return i;
    }

    /// <summary>Index of the ')' matching the '(' at open, or -1.</summary>
    static int MatchParen(string s, int open)
    {
        int depth = 0;
        for (int i = open; i < s.Length;)
        {
            char c = s[i];
            int k = SkipComment(s, i);
            if (k != i) { i = k; continue; }
            if (c == '\'' || c == '"') { i = SkipQuoted(s, i, c); continue; }
            if (c == '[') { i = SkipQuoted(s, i, ']'); continue; }
            if (c == '(') depth++;
            else if (c == ')' && --depth == 0) return i;
            i++;
        }
        return -1;
    }

    /// <summary>Rewrites T-SQL text into PostgreSQL text; string literals and comments are left as they are.</summary>
    public static string Rewrite(string sql)
    {
        var sb = new StringBuilder(sql.Length + 16);
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            int k = SkipComment(sql, i);
            if (k != i) { sb.Append(sql, i, k - i); i = k; continue; }
            if (c == '\'' || c == '"')
            {
                int j = SkipQuoted(sql, i, c);
                sb.Append(sql, i, j - i); i = j; continue;
            }
            if (c == '[')
            {
                int j = SkipQuoted(sql, i, ']');
                string name = sql.Substring(i + 1, Math.Max(0, j - i - 2)).Replace("]]", "]");
                if (name.Length == 0) { sb.Append(sql, i, j - i); i = j; continue; } // e.g. PostgreSQL's int[]
                if (sb.Length > 0 && IsWordChar(sb[^1])) sb.Append(' ');
                bool plain = name.Length > 0 && (char.IsLetter(name[0]) || name[0] == '_') && name.All(ch => char.IsLetterOrDigit(ch) || ch == '_');
                sb.Append(plain && !Reserved.Contains(name) ? name : "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"");
                i = j;
                if (i < sql.Length && (IsWordChar(sql[i]) || sql[i] == '\'')) sb.Append(' ');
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
                if (word.Equals("count", StringComparison.OrdinalIgnoreCase) && (sb.Length == 0 || sb[^1] != '.'))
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

    /// <summary>Splits a batch on ';' outside literals and comments; empty statements are dropped.</summary>
    public static List<string> Split(string sql)
    {
        var list = new List<string>();
        int start = 0, i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            int k = SkipComment(sql, i);
            if (k != i) { i = k; continue; }
            if (c == '\'' || c == '"') { i = SkipQuoted(sql, i, c); continue; }
            if (c == ';') { Add(sql.Substring(start, i - start)); start = i + 1; }
            i++;
        }
        Add(sql.Substring(start));
        return list;

        void Add(string s) { if (!string.IsNullOrWhiteSpace(s)) list.Add(s.Trim()); }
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

    /// <summary>
    /// SQL Server's isnull(x, '') gives back x's own type ('' for text, 0 for numbers, false for bit).
    /// These overloads in schema public do the same in PostgreSQL; the stand-in creates them once per database.
    /// </summary>
    public static readonly string[] IsnullFunctions =
    {
        "public.isnull(text, text) RETURNS text AS $f$SELECT coalesce($1, $2)$f$",
        "public.isnull(anyelement, anyelement) RETURNS anyelement AS $f$SELECT coalesce($1, $2)$f$",
        "public.isnull(smallint, text) RETURNS smallint AS $f$SELECT coalesce($1, CASE WHEN $2 = '' THEN 0 ELSE $2::smallint END)$f$",
        "public.isnull(integer, text) RETURNS integer AS $f$SELECT coalesce($1, CASE WHEN $2 = '' THEN 0 ELSE $2::integer END)$f$",
        "public.isnull(bigint, text) RETURNS bigint AS $f$SELECT coalesce($1, CASE WHEN $2 = '' THEN 0 ELSE $2::bigint END)$f$",
        "public.isnull(numeric, text) RETURNS numeric AS $f$SELECT coalesce($1, CASE WHEN $2 = '' THEN 0 ELSE $2::numeric END)$f$",
        "public.isnull(double precision, text) RETURNS double precision AS $f$SELECT coalesce($1, CASE WHEN $2 = '' THEN 0 ELSE $2::double precision END)$f$",
        "public.isnull(boolean, text) RETURNS boolean AS $f$SELECT coalesce($1, CASE WHEN $2 = '' THEN false ELSE $2::boolean END)$f$",
        "public.isnull(timestamp, text) RETURNS timestamp AS $f$SELECT coalesce($1, CASE WHEN $2 = '' THEN timestamp '1900-01-01' ELSE $2::timestamp END)$f$",
    };
}
