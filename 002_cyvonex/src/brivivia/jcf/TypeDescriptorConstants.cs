/*
 * Holds a single constant, EOF, whose value is zero.
 */
namespace brivivia.jcf;

public interface TypeDescriptorConstants
{
	public const int EOF = 0;
}
