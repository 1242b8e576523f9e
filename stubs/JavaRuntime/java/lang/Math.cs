// Stand-in for java.lang.Math: the functions that the converted code calls.
namespace java.lang
{
    public static class Math
    {
        public static long abs(long a) => a < 0 ? -a : a;
    }
}
