using java.lang;

namespace brivivia.jcf;

public class TokenMgrError : Error
{
	public TokenMgrError(string message, int reason)
		: base(message)
	{
		// 0 is a lexical error, 2 a switch to a lexical state that does not exist.
		errorCode = reason;
	}

	public TokenMgrError(bool eofSeen, int lexState, int errorLine, int errorColumn, string errorAfter, char curChar, int reason)
		: this(LexicalError(eofSeen, errorLine, errorColumn, errorAfter, curChar), reason)
	{
	}

	protected static string LexicalError(bool eofSeen, int errorLine, int errorColumn, string errorAfter, char curChar)
	{
		// At end of input there is no character to show, so the message says <EOF>.
		string encountered = eofSeen ? "<EOF> " : new StringBuffer().append("\"").append(addEscapes(curChar.ToString())).append("\" (")
			.append((int)curChar)
			.append("), ")
			.toString();
		return new StringBuffer().append("Lexical error at line ").append(errorLine).append(", column ").append(errorColumn)
			.append(".  Encountered: ")
			.append(encountered)
			.append("after : \"")
			.append(addEscapes(errorAfter))
			.append("\"")
			.toString();
	}

	protected static string addEscapes(string str)
	{
		// Control and 8-bit characters are written as Java escapes, so the message stays on one
		// line and shows the bytes that were met.
		StringBuffer buffer = new StringBuffer();
		foreach (char ch in str)
		{
			buffer.append((ch < ' ' || ch > '~') ? ("\\u" + ((int)ch).ToString("x4")) : ch.ToString());
		}
		return buffer.toString();
	}

	public int errorCode;
}
