/*
 * Splits a character stream into tokens for type descriptors. Each of ';', '[' and the letters B,
 * C, D, F, I, J, S and Z gives a fixed kind with a fixed image. Any other first character goes
 * through a two-state automaton, which reads an 'L' followed by a run of characters that state 1
 * accepts and yields kind 9. getNextToken starts each token, records the longest match in
 * jjmatchedKind and jjmatchedPos, pushes back any characters read past that match, and builds the
 * Token in jjFillToken. The automaton's per-instance arrays are reset by ReInit whenever a new
 * stream is attached.
 */
using java.io;
using java.lang;

namespace brivivia.jcf;

public class TypeDescriptorTokenManager : Object, TypeDescriptorConstants
{
	public TypeDescriptorTokenManager(ASCII_CharStream stream)
	{
		jjrounds = new int[2];
		jjstateSet = new int[4];
		curLexState = 0;
		defaultLexState = 0;
		input_stream = stream;
	}

	public virtual void ReInit(ASCII_CharStream stream)
	{
		jjmatchedPos = jjnewStateCnt = 0;
		curLexState = defaultLexState;
		input_stream = stream;
		ReInitRounds();
	}

	public Token getNextToken()
	{
		int curPos = 0;
		try
		{
			curChar = input_stream.BeginToken();
		}
		catch (IOException)
		{
			jjmatchedKind = 0;
			return jjFillToken();
		}
		// int.MaxValue marks "no match yet", so the checks below can tell whether either matcher
		// accepted anything.
		jjmatchedKind = int.MaxValue;
		jjmatchedPos = 0;
		curPos = jjMoveStringLiteralDfa0_0();
		if (jjmatchedKind != int.MaxValue)
		{
			// The automaton may read past its last accepted character. For example, if
			// jjmatchedPos is 2 and curPos is 4, one character is pushed back, so the token ends
			// after position 2.
			if (jjmatchedPos + 1 < curPos)
			{
				input_stream.backup(curPos - jjmatchedPos - 1);
			}
			return jjFillToken();
		}
		int errorLine = input_stream.getEndLine();
		int errorColumn = input_stream.getEndColumn();
		string errorAfter = null;
		bool eofSeen = false;
		// Reads ahead one character to tell end of input from a bad character, then puts it back.
		try
		{
			input_stream.readChar();
			input_stream.backup(1);
		}
		catch (IOException)
		{
			eofSeen = true;
			// At end of input, a newline as the last character moves the reported position to the
			// start of the next line. Any other character advances the column by one.
			errorAfter = ((curPos > 1) ? input_stream.GetImage() : "");
			if (curChar == '\n' || curChar == '\r')
			{
				errorLine++;
				errorColumn = 0;
			}
			else
			{
				errorColumn++;
			}
		}
		if (!eofSeen)
		{
			input_stream.backup(1);
			errorAfter = ((curPos > 1) ? input_stream.GetImage() : "");
		}
		throw new TokenMgrError(eofSeen, curLexState, errorLine, errorColumn, errorAfter, curChar, 0);
	}

	private int jjStopStringLiteralDfa_0(int pos, long active0)
	{
		return -1;
	}

	/// <summary>
	/// Runs the automaton from startState. jjstateSet holds two halves of two slots each: the
	/// current states are read from one half while the next states are written to the other.
	/// startsAt switches between 0 and 2 after each character. The method returns how far it read,
	/// and the last accepting position is left in jjmatchedPos.
	/// </summary>
	private int jjMoveNfa_0(int startState, int curPos)
	{
		int startsAt = 0;
		jjnewStateCnt = 2;
		int i = 1;
		jjstateSet[0] = startState;
		int kind = int.MaxValue;
		for (; ; )
		{
			// Round stamps let jjCheckNAdd add each state only once per character. They are reset
			// before the counter can overflow, so an old stamp can never equal the current one.
			if (++jjround == int.MaxValue)
			{
				ReInitRounds();
			}
			if (curChar < 64)
			{
				long mask = 1L << curChar;
				do
				{
					if (jjstateSet[--i] == 1 && (-576460752303423489L & mask) != 0L)
					{
						kind = 9;
						jjstateSet[jjnewStateCnt++] = 1;
					}
				}
				while (i != startsAt);
			}
			else if (curChar < 128)
			{
				do
				{
					switch (jjstateSet[--i])
					{
					case 0:
						// State 0 only moves to state 1 on 'L' and accepts nothing itself. A token
						// of kind 9 therefore needs at least one character after the 'L'.
						if (curChar == 'L')
						{
							jjCheckNAdd(1);
						}
						break;
					case 1:
						if (kind > 9)
						{
							kind = 9;
						}
						jjCheckNAdd(1);
						break;
					}
				}
				while (i != startsAt);
			}
			else
			{
				int wordIndex = (curChar & 0xff) >> 6;
				long mask = 1L << (curChar & 63);
				do
				{
					if (jjstateSet[--i] == 1 && (jjbitVec0[wordIndex] & mask) != 0L)
					{
						if (kind > 9)
						{
							kind = 9;
						}
						jjstateSet[jjnewStateCnt++] = 1;
					}
				}
				while (i != startsAt);
			}
			if (kind != int.MaxValue)
			{
				jjmatchedKind = kind;
				jjmatchedPos = curPos;
				kind = int.MaxValue;
			}
			curPos++;
			i = jjnewStateCnt;
			jjnewStateCnt = startsAt;
			startsAt = 2 - startsAt;
			// If this round added no states, the write index still equals the start of the half
			// just filled, so the run ends.
			if (i == startsAt)
			{
				return curPos;
			}
			try
			{
				curChar = input_stream.readChar();
			}
			catch (IOException)
			{
				return curPos;
			}
		}
	}

	private int jjStopAtPos(int pos, int kind)
	{
		jjmatchedKind = kind;
		jjmatchedPos = pos;
		return pos + 1;
	}

	/// <summary>
	/// Adds a state to the next set unless it was already added during this round.
	/// </summary>
	private void jjCheckNAdd(int state)
	{
		if (jjrounds[state] != jjround)
		{
			jjstateSet[jjnewStateCnt++] = state;
			jjrounds[state] = jjround;
		}
	}

	private void ReInitRounds()
	{
		jjround = -2147483647;
		int i = 2;
		while (i-- > 0)
		{
			jjrounds[i] = int.MinValue;
		}
	}

	public virtual void SwitchTo(int lexState)
	{
		// Only lexical state 0 exists; any other value throws and leaves curLexState unchanged.
		if (lexState >= 1 || lexState < 0)
		{
			string text = new StringBuffer().append("Error: Ignoring invalid lexical state : ").append(lexState).append(". State unchanged.")
				.toString();
			int reason = 2;
			throw new TokenMgrError(text, reason);
		}
		curLexState = lexState;
	}

	private Token jjFillToken()
	{
		Token token = Token.newToken(jjmatchedKind);
		string image = LiteralImages[jjmatchedKind];
		// Kind 9 has a null entry in LiteralImages, so its image is taken from the characters
		// matched in the stream. The end-of-input kind 0 gets an empty image.
		token.image = image ?? input_stream.GetImage();
		token.kind = jjmatchedKind;
		token.beginLine = input_stream.getBeginLine();
		token.beginColumn = input_stream.getBeginColumn();
		token.endLine = input_stream.getEndLine();
		token.endColumn = input_stream.getEndColumn();
		return token;
	}

	private int jjMoveStringLiteralDfa0_0()
	{
		switch (curChar)
		{
		case ';':
			return jjStopAtPos(0, 11);
		case 'B':
			return jjStopAtPos(0, 1);
		case 'C':
			return jjStopAtPos(0, 2);
		case 'D':
			return jjStopAtPos(0, 3);
		case 'F':
			return jjStopAtPos(0, 4);
		case 'I':
			return jjStopAtPos(0, 5);
		case 'J':
			return jjStopAtPos(0, 6);
		case 'S':
			return jjStopAtPos(0, 7);
		case 'Z':
			return jjStopAtPos(0, 8);
		case '[':
			return jjStopAtPos(0, 10);
		default:
			return jjMoveNfa_0(0, 0);
		}
	}

	private int jjStartNfa_0(int pos, long active0)
	{
		return jjMoveNfa_0(jjStopStringLiteralDfa_0(pos, active0), pos + 1);
	}

	/// <summary>
	/// Records a match at pos, then continues through the automaton from the given state. If the
	/// stream ends, it returns just past that match.
	/// </summary>
	private int jjStartNfaWithStates_0(int pos, int kind, int state)
	{
		jjmatchedKind = kind;
		jjmatchedPos = pos;
		try
		{
			curChar = input_stream.readChar();
		}
		catch (IOException)
		{
			return pos + 1;
		}
		return jjMoveNfa_0(state, pos + 1);
	}

	private void jjAddStates(int start, int end)
	{
		int current;
		do
		{
			jjstateSet[jjnewStateCnt++] = jjnextStates[start];
			current = start;
			start++;
		}
		while (current != end);
	}

	private void jjCheckNAddTwoStates(int state1, int state2)
	{
		jjCheckNAdd(state1);
		jjCheckNAdd(state2);
	}

	private void jjCheckNAddStates(int start, int end)
	{
		int current;
		do
		{
			jjCheckNAdd(jjnextStates[start]);
			current = start;
			start++;
		}
		while (current != end);
	}

	private void jjCheckNAddStates(int start)
	{
		jjCheckNAdd(jjnextStates[start]);
		jjCheckNAdd(jjnextStates[start + 1]);
	}

	public TypeDescriptorTokenManager(ASCII_CharStream stream, int lexState) : this(stream)
	{
		SwitchTo(lexState);
	}

	public virtual void ReInit(ASCII_CharStream stream, int lexState)
	{
		ReInit(stream);
		SwitchTo(lexState);
	}

	static TypeDescriptorTokenManager()
	{
		jjbitVec0 = new[]
		{
			0L, 0L, -1L, -1L
		};
		jjnextStates = new int[0];
		LiteralImages = new[]
		{
			"", "B", "C", "D", "F", "I", "J", "S", "Z", null,
			"[", ";"
		};
		StateNames = new[]
		{
			"DEFAULT"
		};
	}

	public static string[] jjstrLiteralImages => LiteralImages;

	public static string[] lexStateNames => StateNames;

	private ASCII_CharStream input_stream;

	internal static readonly long[] jjbitVec0;

	internal static readonly int[] jjnextStates;

	internal static string[] LiteralImages;

	internal static string[] StateNames;

	protected internal char curChar;

	internal int curLexState;

	internal int defaultLexState;

	private readonly int[] jjrounds;

	internal int jjnewStateCnt;

	private readonly int[] jjstateSet;

	internal int jjround;

	internal int jjmatchedPos;

	internal int jjmatchedKind;
}
