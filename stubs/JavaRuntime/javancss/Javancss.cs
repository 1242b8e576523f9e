// Stand-in for javancss: source metrics of one Java file, from a small lexer plus brace tracking.
// Definitions used here (simple forms):
// - Comment lines: a `//` comment is 1 single line; a `/* */` comment counts the lines it spans as
//   multi lines, a `/** */` comment as javadoc lines. A class or function owns the comments from
//   the end of the previous declaration (or package/import statement) to its closing brace.
// - ncss: 1 for the declaration, plus each ';' outside parentheses in the body, plus each
//   if, else, for, while, do, switch, case, default label, try, catch, finally, synchronized.
//   The `while` that closes a do-while is not counted again.
// - ccn: 1 plus each if, for, while, do, case, catch, &&, || and ternary '?' in the body
//   (again without the closing `while` of a do-while).
// - firstLine: the line of the function's name. name: "pkg.Outer.Inner.m(int,String[])", with
//   parameter types as written but without qualifiers or generic arguments, varargs as "[]";
//   constructors are named after their class. Anonymous, local and enum-constant class bodies
//   belong to the enclosing code and give no functions of their own.
// - Object metrics: one per named class, interface, enum, record or annotation type, in source
//   order, so the first is the file's first top-level type.
// An unreadable file throws from the constructor; source it cannot follow yields fewer metrics.
using System.Collections.Generic;
using System.Text;

namespace javancss
{
    public class Metric : java.lang.Object
    {
        public int singleLn;
        public int multiLn;
        public int javadocsLn;
    }

    public class FunctionMetric : Metric
    {
        public string name;
        public int firstLine;
        public int ncss;
        public int ccn;
    }

    public class Javancss : java.lang.Object
    {
        private readonly List<(string text, int line, int pos)> toks = new List<(string, int, int)>();
        private readonly List<(int kind, int pos, int lines)> comments = new List<(int, int, int)>();
        private readonly List<object> objects = new List<object>();
        private readonly List<object> functions = new List<object>();
        private string package;
        private int i;

        public Javancss(java.io.File file)
        {
            Lex(System.IO.File.ReadAllText(file.getAbsolutePath()));
            ParseBody("", false);
        }

        public virtual java.util.List getObjectMetrics() => new java.util.ListOf(objects);
        public virtual java.util.List getFunctionMetrics() => new java.util.ListOf(functions);

        private void Lex(string s)
        {
            int line = 1, p = 0;
            while (p < s.Length)
            {
                char c = s[p];
                int start = p, startLine = line;
                if (c == '\n') { line++; p++; continue; }
                if (char.IsWhiteSpace(c)) { p++; continue; }
                if (c == '/' && p + 1 < s.Length && (s[p + 1] == '/' || s[p + 1] == '*'))
                {
                    bool block = s[p + 1] == '*';
                    int end = block ? s.IndexOf("*/", p + 2) : s.IndexOf('\n', p);
                    end = end < 0 ? s.Length : (block ? end + 2 : end);
                    for (int k = p; k < end; k++) if (s[k] == '\n') line++;
                    int kind = !block ? 0 : (end - p > 4 && s[p + 2] == '*' ? 2 : 1);
                    comments.Add((kind, p, line - startLine + 1));
                    p = end;
                    continue;
                }
                if (c == '"' || c == '\'')
                {
                    string quote = c == '"' && string.CompareOrdinal(s, p, "\"\"\"", 0, 3) == 0 ? "\"\"\"" : c.ToString();
                    p += quote.Length;
                    while (p < s.Length && string.CompareOrdinal(s, p, quote, 0, quote.Length) != 0 && (quote.Length == 3 || s[p] != '\n'))
                        p += s[p] == '\\' ? 2 : 1;
                    p = System.Math.Min(p + quote.Length, s.Length);
                    for (int k = start; k < p; k++) if (s[k] == '\n') line++;
                    toks.Add(("\"", startLine, start));
                    continue;
                }
                if (char.IsLetterOrDigit(c) || c == '_' || c == '$')
                {
                    while (p < s.Length && (char.IsLetterOrDigit(s[p]) || s[p] == '_' || s[p] == '$' || (char.IsDigit(c) && s[p] == '.'))) p++;
                }
                else if (string.CompareOrdinal(s, p, "...", 0, 3) == 0) p += 3;
                else if (p + 1 < s.Length && System.Array.IndexOf(new[] { "&&", "||", "->", "::" }, s.Substring(p, 2)) >= 0) p += 2;
                else p++;
                toks.Add((s.Substring(start, p - start), startLine, start));
            }
        }

        private string T(int k) => i + k >= 0 && i + k < toks.Count ? toks[i + k].text : "";
        private int EndPos => i > 0 ? toks[i - 1].pos + 1 : 0;
        private static bool IsIdent(string t) => t.Length > 0 && (char.IsLetter(t[0]) || t[0] == '_' || t[0] == '$');

        /// <summary>Skips a balanced ( ) or { } group starting at the current token.</summary>
        private void SkipGroup()
        {
            int depth = 0;
            do
            {
                if (T(0) == "(" || T(0) == "{") depth++;
                else if (T(0) == ")" || T(0) == "}") depth--;
                i++;
            } while (depth > 0 && i < toks.Count);
        }

        /// <summary>Skips "@a.b.Name" and its arguments, if any.</summary>
        private void SkipAnnotation()
        {
            for (i += 2; T(0) == "." && IsIdent(T(1)); i += 2) { }
            if (T(0) == "(") SkipGroup();
        }

        /// <summary>Skips to the next ';' or '}' outside groups, consuming a ';'.</summary>
        private void SkipTo(bool stopAtBrace)
        {
            while (i < toks.Count && T(0) != ";" && !(stopAtBrace && T(0) == "}"))
            {
                if (T(0) == "(" || T(0) == "{") SkipGroup(); else i++;
            }
            if (T(0) == ";") i++;
        }

        /// <summary>Parses declarations up to the closing brace of a type body (or the end of the file).</summary>
        private void ParseBody(string prefix, bool isEnum)
        {
            if (isEnum) SkipTo(true);
            while (i < toks.Count)
            {
                if (T(0) == "}") { i++; return; }
                int memberStart = EndPos, headStart = i;
                while (i < toks.Count)
                {
                    string t = T(0);
                    if (t == "@" && T(1) != "interface")
                        SkipAnnotation();
                    else if ((t == "class" || t == "interface" || t == "enum" || (t == "record" && IsIdent(T(1)) && (T(2) == "(" || T(2) == "<"))) && T(-1) != ".")
                    {
                        string name = T(1);
                        var m = new Metric();
                        objects.Add(m);
                        while (i < toks.Count && T(0) != "{") { if (T(0) == "(") SkipGroup(); else i++; }
                        i++;
                        ParseBody((prefix == "" && package != null ? package + "." : prefix) + name + ".", t == "enum");
                        CountComments(m, memberStart, EndPos);
                        break;
                    }
                    else if (t == "(")
                    {
                        Function(prefix, memberStart);
                        break;
                    }
                    else if (t == "=" || t == ";") { SkipTo(false); break; }
                    else if (t == "{") { SkipGroup(); break; }
                    else i++;
                }
                if (toks[headStart].text == "package")
                    package = string.Concat(toks.GetRange(headStart + 1, System.Math.Max(0, i - headStart - 2)).ConvertAll(x => x.text));
            }
        }

        private void Function(string prefix, int memberStart)
        {
            var f = new FunctionMetric { firstLine = toks[i > 0 ? i - 1 : 0].line, ncss = 1, ccn = 1 };
            string name = T(-1);
            var pars = new List<string>();
            var cur = new List<string>();
            int depth = 0;
            for (i++; i < toks.Count && !(depth == 0 && T(0) == ")"); i++)
            {
                string t = T(0);
                if (t == "@") { SkipAnnotation(); i--; }
                else if (t == "<" || t == "(") depth++;
                else if (t == ">" || t == ")") depth--;
                else if (depth == 0 && t == ",") { pars.Add(ParamType(cur)); cur.Clear(); }
                else if (depth == 0 && t != "final") cur.Add(t);
            }
            if (cur.Count > 0) pars.Add(ParamType(cur));
            f.name = prefix + name + "(" + string.Join(",", pars) + ")";
            while (i < toks.Count && T(0) != "{" && T(0) != ";")
            {
                if (T(0) == "default") { SkipTo(false); i--; break; }
                i++;
            }
            if (T(0) == "{")
                Body(f);
            else
                i++;
            CountComments(f, memberStart, EndPos);
            functions.Add(f);
        }

        /// <summary>"java.util.List" → "List", "String..." → "String[]", "int x[]" → "int[]".</summary>
        private static string ParamType(List<string> p)
        {
            int nameAt = p.FindLastIndex(IsIdent);
            if (nameAt <= 0) return string.Concat(p);
            int typeAt = p.FindLastIndex(nameAt - 1, IsIdent);
            var sb = new StringBuilder(typeAt >= 0 ? p[typeAt] : "");
            for (int k = System.Math.Max(typeAt, 0); k < p.Count; k++)
                if (p[k] == "[" || p[k] == "...") sb.Append("[]");
            return sb.ToString();
        }

        /// <summary>Counts ncss and ccn over the body starting at the current '{', consuming it.</summary>
        private void Body(FunctionMetric f)
        {
            int braces = 0, parens = 0;
            var doDepths = new Stack<int>();
            do
            {
                string t = T(0);
                if (t == "{") braces++;
                else if (t == "}") braces--;
                else if (t == "(") parens++;
                else if (t == ")") parens--;
                else if (t == ";" && parens == 0) f.ncss++;
                else if (t == "while" && doDepths.Count > 0 && doDepths.Peek() == braces && (T(-1) == "}" || T(-1) == ";")) doDepths.Pop();
                else if (t == "&&" || t == "||") f.ccn++;
                else if (t == "?" && T(-1) != "<" && T(1) != ">" && T(1) != "," && !((T(1) == "extends" || T(1) == "super") && T(2) != ".")) f.ccn++;
                else if (t == "if" || t == "for" || t == "while" || t == "do" || t == "case" || t == "catch") { f.ncss++; f.ccn++; }
                else if (t == "else" || t == "switch" || t == "try" || t == "finally" || t == "synchronized" || (t == "default" && (T(1) == ":" || T(1) == "->"))) f.ncss++;
                if (t == "do") doDepths.Push(braces);
                i++;
            } while (braces > 0 && i < toks.Count);
        }

        private void CountComments(Metric m, int from, int to)
        {
            foreach (var c in comments)
            {
                if (c.pos < from || c.pos >= to) continue;
                if (c.kind == 0) m.singleLn++;
                else if (c.kind == 1) m.multiLn += c.lines;
                else m.javadocsLn += c.lines;
            }
        }
    }
}
