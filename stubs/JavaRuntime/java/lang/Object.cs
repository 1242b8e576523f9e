// Stand-in for java.lang: the classes that the converted code names, over .NET.
namespace java.lang
{
    public class Object
    {
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class Error : Throwable
    {
        public Error(string message) : base(message) { }
    }

    public class ClassFormatError : Error
    {
        public ClassFormatError(string message) : base(message) { }
    }
}
