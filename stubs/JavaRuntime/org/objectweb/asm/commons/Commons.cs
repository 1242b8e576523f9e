// Stand-in for ASM's commons package: the converted code imports it but uses none of its classes,
// so it holds only this marker, which lets the import resolve.
namespace org.objectweb.asm.commons
{
    internal static class Commons
    {
    }
}
