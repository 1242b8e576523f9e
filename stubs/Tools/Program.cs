// Stands in for the programs that the analysis starts by path: the bundled java.exe running the jar
// extractor (testjar.test), PMD, FindBugs, CheckStyle and dex2jar, and JavaParser.exe. Each launcher
// passes its tool's name first ("java", "JavaParser").
//
// - testjar.test <folder> <jar>: extracts every .class entry of the jar into the folder, flat, named by
//   its entry path with '/' turned into '.' (p/A$B.class -> p.A$B.class), so that the caller, which
//   reads the folder's top level only, gets every class, nested ones included.
// - PMD (can't run here): writes PMD's XML report with ONE check, an empty catch block: a catch clause
//   whose braces hold only white space (rule EmptyCatchBlock). -d is a .java file or a folder searched
//   for .java files; package, class and method are the nearest declarations above the catch.
// - FindBugs (can't run here): writes FindBugs' XML report with ONE check, a class (not an interface)
//   that defines equals(Object) but not hashCode() (HE_EQUALS_NO_HASHCODE), on a jar, a class folder or
//   a .class file. No -sourcepath is given, so SrcDir names the root the classes were read from.
// - CheckStyle and dex2jar: handed on to Debian's checkstyle and enjarify.
// - JavaParser.exe and java.exe's com.github.javaparser.scanyp.JarchitectParser: see JavaParser.cs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

static class Program
{
    static int Main(string[] args)
    {
        string[] a = args.Skip(1).ToArray();
        int i;
        if (args.Length > 0 && args[0] == "JavaParser")
            return JavaParser.Workspace(Option(a, "-data"), Option(a, "-output"));
        if (args.Length > 0 && args[0] == "java")
        {
            string jar = Option(a, "-jar") ?? "";
            if ((i = Array.IndexOf(a, "testjar.test")) >= 0)
                return ExtractClasses(a[i + 1], a[i + 2]);
            if (a.Contains("net.sourceforge.pmd.PMD"))
                return Pmd(Option(a, "-d"), Option(a, "-reportfile"));
            if (jar.EndsWith("findbugs.jar"))
                return FindBugs(a[a.Length - 1], Option(a, "-outputFile"));
            if (jar.EndsWith("checkstyle-6.10.1-all.jar"))
            {
                // The config path is built from the install folder with '\' between its folders
                // (Windows); read that way when it does not exist as given.
                string config = Option(a, "-c");
                if (!File.Exists(config))
                    config = config.Replace('\\', '/');
                string file = a[Array.IndexOf(a, "-jar") + 2];
                return Run("checkstyle", "-c", config, "-f", Option(a, "-f"), "-o", Option(a, "-o"), file);
            }
            if ((i = Array.IndexOf(a, "com.googlecode.dex2jar.tools.Dex2jarCmd")) >= 0)
                return Run("enjarify", "-o", Option(a, "-o"), "-f", a[i + 1]);
            if ((i = Array.IndexOf(a, "com.github.javaparser.scanyp.JarchitectParser")) >= 0)
                return JavaParser.ControlFile(a[i + 1]);
        }
        Console.Error.WriteLine("Tools stand-in: unknown command line: " + string.Join(" ", args));
        return 1;
    }

    static string Option(string[] a, string name)
    {
        int i = Array.IndexOf(a, name);
        return i >= 0 && i + 1 < a.Length ? a[i + 1] : null;
    }

    static int Run(string program, params string[] arguments)
    {
        ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments);
        // Debian's enjarify runs on Debian's python3, not on another python3 found first on PATH.
        startInfo.Environment["PYTHON"] = "/usr/bin/python3";
        using Process process = Process.Start(startInfo);
        process.WaitForExit();
        return process.ExitCode;
    }

    static int ExtractClasses(string folder, string jar)
    {
        Directory.CreateDirectory(folder);
        using ZipArchive archive = ZipFile.OpenRead(jar);
        foreach (ZipArchiveEntry entry in archive.Entries)
        {
            if (entry.FullName.EndsWith(".class"))
                entry.ExtractToFile(Path.Combine(folder, entry.FullName.Replace('/', '.')), true);
        }
        return 0;
    }

    static readonly Regex EmptyCatch = new Regex(@"\bcatch\s*\([^)]*\)\s*\{\s*\}");
    static readonly Regex Package = new Regex(@"^\s*package\s+([\w.]+)\s*;", RegexOptions.Multiline);
    static readonly Regex Type = new Regex(@"\b(?:class|interface|enum)\s+(\w+)");
    static readonly Regex Method = new Regex(@"\b(\w+)\s*\([^()]*\)\s*(?:throws\s+[\w.,\s]+)?\{");
    static readonly string[] Keywords = { "if", "for", "while", "switch", "catch", "synchronized" };

    static int Pmd(string input, string report)
    {
        string[] files = Directory.Exists(input) ? Directory.GetFiles(input, "*.java", SearchOption.AllDirectories) : new[] { input };
        const string ns = "http://pmd.sourceforge.net/report/2.0.0";
        using XmlWriter writer = XmlWriter.Create(report, new XmlWriterSettings { Indent = true });
        writer.WriteStartElement("pmd", ns);
        foreach (string file in files)
        {
            string text = File.ReadAllText(file);
            MatchCollection found = EmptyCatch.Matches(text);
            if (found.Count == 0)
                continue;
            writer.WriteStartElement("file", ns);
            writer.WriteAttributeString("name", file);
            foreach (Match m in found)
            {
                string before = text.Substring(0, m.Index);
                Match type = Type.Matches(before).LastOrDefault();
                Match method = Method.Matches(before).LastOrDefault(x => !Keywords.Contains(x.Groups[1].Value));
                writer.WriteStartElement("violation", ns);
                writer.WriteAttributeString("beginline", Line(text, m.Index).ToString());
                writer.WriteAttributeString("endline", Line(text, m.Index + m.Length - 1).ToString());
                writer.WriteAttributeString("begincolumn", Column(text, m.Index).ToString());
                writer.WriteAttributeString("endcolumn", Column(text, m.Index + m.Length - 1).ToString());
                writer.WriteAttributeString("rule", "EmptyCatchBlock");
                writer.WriteAttributeString("ruleset", "Error Prone");
                writer.WriteAttributeString("package", Package.Match(text).Groups[1].Value);
                writer.WriteAttributeString("class", type?.Groups[1].Value ?? "");
                writer.WriteAttributeString("method", method?.Groups[1].Value ?? "");
                writer.WriteAttributeString("priority", "3");
                writer.WriteString("Avoid empty catch blocks");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        return 0;
    }

    static int Line(string text, int index) => text.Take(index).Count(c => c == '\n') + 1;

    static int Column(string text, int index) => index - (index > 0 ? text.LastIndexOf('\n', index - 1) : -1);

    static int FindBugs(string input, string report)
    {
        List<byte[]> classes = new List<byte[]>();
        string root = input;
        if (Directory.Exists(input))
            classes.AddRange(Directory.GetFiles(input, "*.class", SearchOption.AllDirectories).Select(File.ReadAllBytes));
        else if (input.EndsWith(".class"))
        {
            classes.Add(File.ReadAllBytes(input));
            string name = new ClassSummary(classes[0]).Name + ".class";
            if (input.EndsWith("/" + name))
                root = input.Substring(0, input.Length - name.Length - 1);
        }
        else if (input.EndsWith(".jar"))
        {
            root = Path.GetDirectoryName(input);
            using ZipArchive archive = ZipFile.OpenRead(input);
            foreach (ZipArchiveEntry entry in archive.Entries.Where(e => e.FullName.EndsWith(".class")))
            {
                using MemoryStream bytes = new MemoryStream();
                using (Stream stream = entry.Open())
                    stream.CopyTo(bytes);
                classes.Add(bytes.ToArray());
            }
        }

        using XmlWriter writer = XmlWriter.Create(report, new XmlWriterSettings { Indent = true });
        writer.WriteStartElement("BugCollection");
        writer.WriteAttributeString("version", "3.0.1");
        writer.WriteStartElement("Project");
        writer.WriteElementString("Jar", input);
        writer.WriteElementString("SrcDir", root);
        writer.WriteEndElement();
        foreach (byte[] bytes in classes)
        {
            var c = new ClassSummary(bytes);
            var equals = c.Methods.FirstOrDefault(m => m.Name == "equals" && m.Desc == "(Ljava/lang/Object;)Z");
            if (c.Interface || equals == null || c.Methods.Any(m => m.Name == "hashCode" && m.Desc == "()I"))
                continue;
            string classname = c.Name.Replace('/', '.');
            int slash = c.Name.LastIndexOf('/');
            string sourcefile = c.Source ?? c.Name.Substring(slash + 1).Split('$')[0] + ".java";
            string sourcepath = c.Name.Substring(0, slash + 1) + sourcefile;
            writer.WriteStartElement("BugInstance");
            writer.WriteAttributeString("type", "HE_EQUALS_NO_HASHCODE");
            writer.WriteAttributeString("priority", "2");
            writer.WriteAttributeString("category", "BAD_PRACTICE");
            writer.WriteElementString("ShortMessage", "Class defines equals() but not hashCode()");
            writer.WriteStartElement("Class");
            writer.WriteAttributeString("classname", classname);
            SourceLine(writer, classname, c.Methods.Min(m => m.First), c.Methods.Max(m => m.Last), sourcefile, sourcepath);
            writer.WriteEndElement();
            writer.WriteStartElement("Method");
            writer.WriteAttributeString("classname", classname);
            writer.WriteAttributeString("name", "equals");
            writer.WriteAttributeString("signature", equals.Desc);
            SourceLine(writer, classname, equals.First, equals.Last, sourcefile, sourcepath);
            writer.WriteEndElement();
            SourceLine(writer, classname, equals.First, equals.Last, sourcefile, sourcepath);
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        return 0;
    }

    static void SourceLine(XmlWriter writer, string classname, int start, int end, string sourcefile, string sourcepath)
    {
        writer.WriteStartElement("SourceLine");
        writer.WriteAttributeString("classname", classname);
        if (end > 0)
        {
            writer.WriteAttributeString("start", start.ToString());
            writer.WriteAttributeString("end", end.ToString());
        }
        writer.WriteAttributeString("sourcefile", sourcefile);
        writer.WriteAttributeString("sourcepath", sourcepath);
        writer.WriteEndElement();
    }

    // A class file as ASM reads it: its internal name, whether it is an interface, its source file
    // and, for each method, its name, descriptor and first and last line (last is 0 without line
    // numbers).
    sealed class ClassSummary : org.objectweb.asm.ClassVisitor
    {
        internal string Name, Source;
        internal bool Interface;
        internal readonly List<MethodSummary> Methods = new List<MethodSummary>();

        internal ClassSummary(byte[] bytes) : base(org.objectweb.asm.Opcodes.ASM5)
        {
            new org.objectweb.asm.ClassReader(new ByteInput(bytes)).accept(this, 0);
        }

        public override void visit(int version, int access, string name, string signature, string superName, string[] interfaces)
        {
            Name = name;
            Interface = (access & 0x0200) != 0;
        }

        public override void visitSource(string source, string debug) => Source = source;

        public override org.objectweb.asm.MethodVisitor visitMethod(int access, string name, string desc, string signature, string[] exceptions)
        {
            MethodSummary method = new MethodSummary(name, desc);
            Methods.Add(method);
            return method;
        }
    }

    sealed class MethodSummary : org.objectweb.asm.MethodVisitor
    {
        internal readonly string Name, Desc;
        internal int First = int.MaxValue, Last;

        internal MethodSummary(string name, string desc) : base(org.objectweb.asm.Opcodes.ASM5)
        {
            Name = name;
            Desc = desc;
        }

        public override void visitLineNumber(int line, org.objectweb.asm.Label start)
        {
            First = Math.Min(First, line);
            Last = Math.Max(Last, line);
        }
    }

    sealed class ByteInput : java.io.InputStream
    {
        internal ByteInput(byte[] bytes) : base(new MemoryStream(bytes))
        {
        }
    }
}
