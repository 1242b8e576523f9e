/*
 * Declares an empty internal class with no members and no behavior.
 */
namespace JavaDepend.Platform.Java
{
    internal class ComboBoxPlatformVersionTargetted
    {

    }   
}
