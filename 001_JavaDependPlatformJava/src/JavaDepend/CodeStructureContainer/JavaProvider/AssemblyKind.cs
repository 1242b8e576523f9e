namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// The kind of input a project node was made from.
    /// </summary>
    public enum AssemblyKind
    {
        IsJar,
        IsEclipse,
        IsMaven,
        IsIntellij,
        isNetBeans,
        isDirectory,
        IsNone
    }
}
