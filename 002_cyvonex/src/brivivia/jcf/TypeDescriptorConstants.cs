namespace brivivia.jcf;

public interface TypeDescriptorConstants
{
	public const int EOF = 0;

	public const int BYTE = 1;

	public const int CHAR = 2;

	public const int DOUBLE = 3;

	public const int FLOAT = 4;

	public const int INT = 5;

	public const int LONG = 6;

	public const int SHORT = 7;

	public const int BOOLEAN = 8;

	public const int CLASS_NAME = 9;

	public const int ARRAY = 10;

	public const int SEMICOLON = 11;

	public const int DEFAULT = 0;

	// How each kind is shown in messages, indexed by kind.
	public static readonly string[] tokenImage = new[]
	{
		"<EOF>", "\"B\"", "\"C\"", "\"D\"", "\"F\"", "\"I\"", "\"J\"", "\"S\"", "\"Z\"", "<CLASS_NAME>",
		"\"[\"", "\";\""
	};
}
