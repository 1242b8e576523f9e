// Stands in for the bundled source parsers: JavaParser.exe (an Eclipse workspace) and the
// com.github.javaparser.scanyp.JarchitectParser main class run by java.exe (a control file). Both
// scan Java sources with a small lexer and write, for each file that declares a type, the XML below.
//
// - JavaParser.exe -data <workspace> ... -output <folder>: every .java file under the workspace;
//   each XML goes into the folder, named by the file's path under the workspace with '/' turned
//   into '.' and ".xml" added, and <folder>/index.xml lists them:
//     <index><file name="solution.p.src1.a.B.java.xml" path="<the .java file>"/>...</index>
// - JarchitectParser <control file>: each "file=<.java>:output=<.xml>" line of the file; its
//   "directory=" and "jar=" lines are not needed here.
//
// The XML of one source file holds its first top-level type:
//
//   <type name="Shape" package="com.example" kind="class" modifiers="public abstract"
//         super="com.example.Base" beginline="3" endline="40">
//     <interface name="com.example.Drawable"/>
//     <method name="area" signature="area(double,int)" modifiers="public" beginline="10"/>
//     <field name="x" type="int[]" modifiers="private static final" line="5"/>
//   </type>
//
// kind is class, interface, enum or annotation. modifiers lists those written among public,
// protected, private, static, final and abstract; none of the first three means package access.
// super (only when written) and interface/@name are the names after extends and implements (an
// interface's extends), field/@type the field's type, as dotted full names with "[]" for arrays:
// a primitive stays; a simple name is that of a single-type import, else of the same package when
// <Name>.java sits beside the file, else java.lang's; a qualified name stays (type variables are not
// told from types). package is empty for the default package. A method's signature gives its
// parameter types as written, without generic arguments, varargs as "[]"; a constructor is named
// after its type. beginline and line are the lines of the names, endline that of the closing brace.
// Members of nested types, and the nested types themselves, are left out. Missing lines mean 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

static class JavaParser
{
    static readonly string[] Written = { "public", "protected", "private", "static", "final", "abstract" };
    static readonly string[] Unwritten = { "synchronized", "native", "transient", "volatile", "strictfp", "default", "sealed" };
    static readonly string[] Primitives = { "boolean", "byte", "char", "short", "int", "long", "float", "double", "void" };
    static readonly XmlWriterSettings Settings = new XmlWriterSettings { Indent = true };

    public static int Workspace(string workspace, string output)
    {
        Directory.CreateDirectory(output);
        using XmlWriter index = XmlWriter.Create(Path.Combine(output, "index.xml"), Settings);
        index.WriteStartElement("index");
        foreach (string file in Directory.EnumerateFiles(workspace, "*.java", SearchOption.AllDirectories))
        {
            string name = Path.GetRelativePath(workspace, file).Replace(Path.DirectorySeparatorChar, '.') + ".xml";
            if (!Write(file, Path.Combine(output, name)))
                continue;
            index.WriteStartElement("file");
            index.WriteAttributeString("name", name);
            index.WriteAttributeString("path", file);
            index.WriteEndElement();
        }
        index.WriteEndElement();
        return 0;
    }

    public static int ControlFile(string control)
    {
        foreach (string line in File.ReadAllLines(control).Where(l => l.StartsWith("file=")))
        {
            int output = line.IndexOf(":output=");
            Write(line.Substring(5, output - 5), line.Substring(output + 8));
        }
        return 0;
    }

    static bool Write(string file, string xml)
    {
        List<(string Text, int Line)> t = Lex(File.ReadAllText(file));
        // Ends with "" tokens, so that looking a few tokens ahead never leaves the list.
        t.AddRange(Enumerable.Repeat(("", 0), 3));
        string package = "";
        Dictionary<string, string> imports = new Dictionary<string, string>();
        int i = 0;
        while (t[i].Text == "package" || t[i].Text == "import")
        {
            string keyword = t[i++].Text;
            int start = i;
            while (t[i].Text != ";" && t[i].Text != "")
                i++;
            string name = string.Concat(t.Skip(start).Take(i - start).Select(x => x.Text));
            i++;
            if (keyword == "package")
                package = name;
            else if (keyword == "import" && t[start].Text != "static" && !name.EndsWith("*"))
                imports[name.Substring(name.LastIndexOf('.') + 1)] = name;
        }
        string modifiers = Modifiers(t, ref i);
        string kind = t[i].Text == "@" ? "annotation" : t[i].Text;
        if (kind != "class" && kind != "interface" && kind != "enum" && kind != "annotation")
            return false;
        i += kind == "annotation" ? 2 : 1;
        string dir = Path.GetDirectoryName(file);
        string Resolve(string written)
        {
            string bare = written.Replace("[]", ""), first = bare.Split('.')[0];
            string full = Primitives.Contains(bare) || !char.IsUpper(first.FirstOrDefault()) ? bare
                : imports.ContainsKey(first) ? imports[first] + bare.Substring(first.Length)
                : File.Exists(Path.Combine(dir, first + ".java")) ? (package == "" ? "" : package + ".") + bare
                : "java.lang." + bare;
            return full + written.Substring(bare.Length);
        }

        using XmlWriter writer = XmlWriter.Create(xml, Settings);
        writer.WriteStartElement("type");
        writer.WriteAttributeString("name", t[i].Text);
        writer.WriteAttributeString("package", package);
        writer.WriteAttributeString("kind", kind);
        writer.WriteAttributeString("modifiers", modifiers);
        int line = t[i++].Line;
        List<string> interfaces = new List<string>();
        string clause = "";
        while (t[i].Text != "{" && t[i].Text != "")
        {
            if (t[i].Text == "<")
                SkipAngles(t, ref i);
            else if (t[i].Text == "extends" || t[i].Text == "implements" || t[i].Text == "permits" || t[i].Text == ",")
            {
                clause = t[i].Text == "," ? clause : t[i].Text;
                i++;
                if (clause == "extends" && kind == "class")
                    writer.WriteAttributeString("super", Resolve(ReadType(t, ref i)));
                else if (clause != "permits")
                    interfaces.Add(Resolve(ReadType(t, ref i)));
            }
            else
                i++;
        }
        writer.WriteAttributeString("beginline", line.ToString());
        int open = i;
        SkipGroup(t, ref i);
        writer.WriteAttributeString("endline", t[i - 1].Line.ToString());
        foreach (string name in interfaces)
        {
            writer.WriteStartElement("interface");
            writer.WriteAttributeString("name", name);
            writer.WriteEndElement();
        }

        i = open + 1;
        if (kind == "enum")
            SkipTo(t, ref i, ";", ";");
        while (t[i].Text != "}" && t[i].Text != "")
        {
            modifiers = Modifiers(t, ref i);
            string word = t[i].Text;
            if (word == ";")
                i++;
            else if (word == "class" || word == "interface" || word == "enum" || word == "@" || word == "{")
            {
                while (t[i].Text != "{" && t[i].Text != "")
                    i++;
                SkipGroup(t, ref i);
            }
            else
            {
                if (word == "<")
                    SkipAngles(t, ref i);
                string type = t[i + 1].Text == "(" ? null : ReadType(t, ref i);
                if (t[i + 1].Text == "(")
                {
                    writer.WriteStartElement("method");
                    writer.WriteAttributeString("name", t[i].Text);
                    writer.WriteAttributeString("signature", t[i].Text + "(" + string.Join(",", Parameters(t, i + 1)) + ")");
                    writer.WriteAttributeString("modifiers", modifiers);
                    writer.WriteAttributeString("beginline", t[i].Line.ToString());
                    writer.WriteEndElement();
                    i++;
                    SkipGroup(t, ref i);
                    SkipTo(t, ref i, ";", "{");
                    if (t[i - 1].Text == "{")
                    {
                        i--;
                        SkipGroup(t, ref i);
                    }
                    continue;
                }
                // One or more declarators: "int a, b[] = {1};"
                while (true)
                {
                    writer.WriteStartElement("field");
                    writer.WriteAttributeString("name", t[i].Text);
                    int at = t[i++].Line;
                    string dims = "";
                    for (; t[i].Text == "["; i += 2)
                        dims += "[]";
                    writer.WriteAttributeString("type", Resolve(type + dims));
                    writer.WriteAttributeString("modifiers", modifiers);
                    writer.WriteAttributeString("line", at.ToString());
                    writer.WriteEndElement();
                    // A comma followed by "name =", "name ,", "name ;" or "name [" starts the next
                    // declarator; any other comma belongs to the initializer (generic arguments).
                    while (t[i].Text != ";" && t[i].Text != "" && !(t[i].Text == "," && IsIdent(t[i + 1].Text) && new[] { "=", ",", ";", "[" }.Contains(t[i + 2].Text)))
                    {
                        if (t[i].Text == "(" || t[i].Text == "{")
                            SkipGroup(t, ref i);
                        else
                            i++;
                    }
                    if (t[i++].Text != ",")
                        break;
                }
            }
        }
        writer.WriteEndElement();
        return true;
    }

    // Tokens with their lines: comments dropped, each string or character literal as one token.
    static List<(string Text, int Line)> Lex(string s)
    {
        List<(string, int)> tokens = new List<(string, int)>();
        int line = 1, p = 0;
        while (p < s.Length)
        {
            int start = p, startLine = line;
            if (s[p] == '/' && p + 1 < s.Length && (s[p + 1] == '/' || s[p + 1] == '*'))
            {
                int end = s[p + 1] == '/' ? s.IndexOf('\n', p) : s.IndexOf("*/", p + 2) + 2;
                p = end < 2 ? s.Length : end;
            }
            else if (s[p] == '"' || s[p] == '\'')
            {
                string quote = string.CompareOrdinal(s, p, "\"\"\"", 0, 3) == 0 ? "\"\"\"" : s[p].ToString();
                for (p += quote.Length; p < s.Length && string.CompareOrdinal(s, p, quote, 0, quote.Length) != 0; p++)
                    p += s[p] == '\\' ? 1 : 0;
                p += quote.Length;
                tokens.Add((quote, startLine));
            }
            else if (char.IsLetterOrDigit(s[p]) || s[p] == '_' || s[p] == '$')
            {
                while (p < s.Length && (char.IsLetterOrDigit(s[p]) || s[p] == '_' || s[p] == '$' || (char.IsDigit(s[start]) && s[p] == '.')))
                    p++;
                tokens.Add((s.Substring(start, p - start), line));
            }
            else if (string.CompareOrdinal(s, p, "...", 0, 3) == 0)
            {
                p += 3;
                tokens.Add(("...", line));
            }
            else if (!char.IsWhiteSpace(s[p++]))
                tokens.Add((s[start].ToString(), line));
            for (int k = start; k < Math.Min(p, s.Length); k++)
                line += s[k] == '\n' ? 1 : 0;
        }
        return tokens;
    }

    static bool IsIdent(string text) => text.Length > 0 && (char.IsLetter(text[0]) || text[0] == '_' || text[0] == '$');

    // Skips annotations and modifiers, and returns the written ones of Written.
    static string Modifiers(List<(string Text, int Line)> t, ref int i)
    {
        List<string> written = new List<string>();
        while (true)
        {
            if (t[i].Text == "@" && t[i + 1].Text != "interface")
            {
                for (i += 2; t[i].Text == "."; i += 2) { }
                if (t[i].Text == "(")
                    SkipGroup(t, ref i);
            }
            else if (Written.Contains(t[i].Text))
                written.Add(t[i++].Text);
            else if (Unwritten.Contains(t[i].Text))
                i++;
            else if (t[i].Text == "non" && t[i + 1].Text == "-" && t[i + 2].Text == "sealed")
                i += 3;
            else
                return string.Join(" ", written);
        }
    }

    // "java.util.Map<K, V>[]" gives "java.util.Map[]".
    static string ReadType(List<(string Text, int Line)> t, ref int i)
    {
        StringBuilder type = new StringBuilder(t[i++].Text);
        while (true)
        {
            if (t[i].Text == "<")
                SkipAngles(t, ref i);
            else if (t[i].Text == "." && IsIdent(t[i + 1].Text))
            {
                type.Append('.').Append(t[i + 1].Text);
                i += 2;
            }
            else if (t[i].Text == "[" && t[i + 1].Text == "]")
            {
                type.Append("[]");
                i += 2;
            }
            else
                return type.ToString();
        }
    }

    // The parameter types of the list opening at i.
    static List<string> Parameters(List<(string Text, int Line)> t, int i)
    {
        List<string> types = new List<string>();
        for (i++; t[i].Text != ")" && t[i].Text != ""; i++)
        {
            Modifiers(t, ref i);
            string type = ReadType(t, ref i);
            if (t[i].Text == "...")
            {
                type += "[]";
                i++;
            }
            for (i++; t[i].Text == "["; i += 2)
                type += "[]";
            types.Add(type);
            if (t[i].Text != ",")
                i--;
        }
        return types;
    }

    static void SkipAngles(List<(string Text, int Line)> t, ref int i)
    {
        int depth = 0;
        do
            depth += t[i].Text == "<" ? 1 : t[i].Text == ">" ? -1 : 0;
        while (++i < t.Count - 1 && depth > 0);
    }

    // Skips the ( ) or { } group opening at i; t[i - 1] is then its closing token.
    static void SkipGroup(List<(string Text, int Line)> t, ref int i)
    {
        int depth = 0;
        do
            depth += t[i].Text == "(" || t[i].Text == "{" ? 1 : t[i].Text == ")" || t[i].Text == "}" ? -1 : 0;
        while (++i < t.Count - 1 && depth > 0);
    }

    // Moves past the first of the two tokens met outside groups (not past a closing '}').
    static void SkipTo(List<(string Text, int Line)> t, ref int i, string a, string b)
    {
        while (t[i].Text != a && t[i].Text != b && t[i].Text != "}" && t[i].Text != "")
        {
            if (t[i].Text == "(" || (t[i].Text == "{" && b != "{"))
                SkipGroup(t, ref i);
            else
                i++;
        }
        if (t[i].Text == a || t[i].Text == b)
            i++;
    }
}
