using java.lang;

namespace brivivia.jcf;

public class Token : Object
{
	// Every kind is an instance of this one class, so the kind only goes into the field.
	public static Token newToken(int ofKind)
	{
		return new Token();
	}

	public int kind;

	public int beginLine;

	public int beginColumn;

	public int endLine;

	public int endColumn;

	public string image;
}
