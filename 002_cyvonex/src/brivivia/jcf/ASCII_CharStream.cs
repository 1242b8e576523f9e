using java.io;
using java.lang;

namespace brivivia.jcf;

public class ASCII_CharStream : Object
{
	public ASCII_CharStream(byte[] buffer, int startline, int startcolumn)
	{
		// Each byte is one character from 0 to 255, so a descriptor is given as its modified
		// UTF-8 bytes. Slot 0 stands for the place before the first character: a token begun at
		// the end of an empty input still has a line and a column.
		inBuf = new char[buffer.Length + 1];
		bufline = new int[buffer.Length + 1];
		bufcolumn = new int[buffer.Length + 1];
		bufline[0] = startline;
		bufcolumn[0] = startcolumn - 1;
		for (int i = 1; i <= buffer.Length; i++)
		{
			inBuf[i] = (char)buffer[i - 1];
			// The character after a line break starts a new line. "\r\n" is one line break.
			char previous = inBuf[i - 1];
			bool newLine = previous == '\n' || (previous == '\r' && inBuf[i] != '\n');
			bufline[i] = newLine ? (bufline[i - 1] + 1) : bufline[i - 1];
			bufcolumn[i] = newLine ? 1 : (bufcolumn[i - 1] + 1);
		}
	}

	public char BeginToken()
	{
		// If no character is left, the token begins on the last character read.
		tokenBegin = bufpos;
		char c = readChar();
		tokenBegin = bufpos;
		return c;
	}

	public char readChar()
	{
		if (bufpos == inBuf.Length - 1)
		{
			throw new IOException();
		}
		return inBuf[++bufpos];
	}

	public void backup(int amount)
	{
		bufpos -= amount;
	}

	public string GetImage()
	{
		return new string(inBuf, tokenBegin, bufpos - tokenBegin + 1);
	}

	public int getBeginLine()
	{
		return bufline[tokenBegin];
	}

	public int getBeginColumn()
	{
		return bufcolumn[tokenBegin];
	}

	public int getEndLine()
	{
		return bufline[bufpos];
	}

	public int getEndColumn()
	{
		return bufcolumn[bufpos];
	}

	private readonly char[] inBuf;

	private readonly int[] bufline;

	private readonly int[] bufcolumn;

	private int bufpos;

	private int tokenBegin;
}
