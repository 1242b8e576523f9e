namespace cyvonex.java.jcf
{
    /// <summary>
    /// Marker interface of the class-file classes; none of its constants is used.
    /// </summary>
    public interface RuntimeConstants
    {
    }
}
