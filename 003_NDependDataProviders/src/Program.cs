namespace NDepend.DataProviders;

internal static class Program
{
    private static int Main(string[] args)
    {
        Console.WriteLine("usage: NDependDataProviders <output folder> <input>... [--baseline <input>] [--pmd] [--checkstyle] [--findbugs] [--plugin-report <file>] [--uml <file>] [--exclude <entry>] [--sonar] [--hub <link>]");
        return 1;
    }
}
