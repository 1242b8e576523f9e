using System;
using System.Text;
using brivivia.jcf;

internal static class Descriptor
{
	// Prints the kind and image of each token of a field type descriptor, one per line, up to
	// the end token (kind 0). The lexer reads bytes, so the text goes in as UTF-8 and each
	// image is turned back from its bytes for printing.
	internal static void Tokenize(string descriptor)
	{
		TypeDescriptorTokenManager lexer = new TypeDescriptorTokenManager(new ASCII_CharStream(Encoding.UTF8.GetBytes(descriptor), 1, 1));
		try
		{
			Token token;
			do
			{
				token = lexer.getNextToken();
				Console.WriteLine(token.kind + " " + Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(token.image)));
			}
			while (token.kind != TypeDescriptorConstants.EOF);
		}
		catch (TokenMgrError e)
		{
			Console.Error.WriteLine(e.Message);
		}
	}
}
