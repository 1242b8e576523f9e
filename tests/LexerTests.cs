/*
 * Drives the type-descriptor lexer over short descriptors and checks the kind and image of each
 * token and token positions. It also checks the lexical error messages for rejected input, and
 * that an invalid state switch is refused while ReInit resets the lexer for a new stream.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using brivivia.jcf;
using Xunit;

namespace Tests
{
    public class LexerTests
    {
        private static ASCII_CharStream Stream(string descriptor) =>
            new ASCII_CharStream(Encoding.UTF8.GetBytes(descriptor), 1, 1);

        /// <summary>
        /// Collects tokens up to and including the EOF token, kind 0 with an empty image; any
        /// lexical error propagates out to the caller.
        /// </summary>
        private static List<Token> Scan(TypeDescriptorTokenManager lexer)
        {
            List<Token> tokens = new List<Token> { lexer.getNextToken() };
            while (tokens[^1].kind != TypeDescriptorConstants.EOF)
            {
                tokens.Add(lexer.getNextToken());
            }
            return tokens;
        }

        private static string Kinds(List<Token> tokens) => string.Join(" ", tokens.Select(t => t.kind + ":" + t.image));

        [Fact]
        public void FieldDescriptorsBecomeTokens()
        {
            List<Token> tokens = Scan(new TypeDescriptorTokenManager(Stream("[Ljava/lang/String;")));
            Assert.Equal("10:[ 9:Ljava/lang/String 11:; 0:", Kinds(tokens));
            // The class-name token spans columns 2 to 18 inclusive: "[" takes column 1 and the 17
            // characters of "Ljava/lang/String" follow.
            Assert.Equal((1, 2, 1, 18), (tokens[1].beginLine, tokens[1].beginColumn, tokens[1].endLine, tokens[1].endColumn));
            Assert.Equal("10:[ 10:[ 6:J 0:", Kinds(Scan(new TypeDescriptorTokenManager(Stream("[[J")))));
            // Bytes from 128 up are class-name characters: the image keeps the UTF-8 bytes of "é".
            Assert.Equal("9:Lcaf\u00c3\u00a9 11:; 0:", Kinds(Scan(new TypeDescriptorTokenManager(Stream("Lcafé;")))));
        }

        [Theory]
        [InlineData("V", "line 1, column 2.  Encountered: <EOF> after : \"\"")]
        [InlineData("L;", "line 1, column 3.  Encountered: <EOF> after : \"L;\"")]
        [InlineData("(I)V", "line 1, column 1.  Encountered: \"(\" (40), after : \"\"")]
        public void OtherInputIsALexicalError(string descriptor, string where)
        {
            TokenMgrError error = Assert.Throws<TokenMgrError>(() => Scan(new TypeDescriptorTokenManager(Stream(descriptor))));
            Assert.Equal(0, error.errorCode);
            Assert.Equal("Lexical error at " + where, error.Message);
        }

        [Fact]
        public void InvalidStateIsRefusedAndReInitStartsClean()
        {
            TypeDescriptorTokenManager lexer = new TypeDescriptorTokenManager(Stream("L;"));
            Assert.Equal(2, Assert.Throws<TokenMgrError>(() => lexer.SwitchTo(1)).errorCode);
            // After the refused switch, the private current-state field still reads 0.
            Assert.Equal(0, typeof(TypeDescriptorTokenManager).GetField("curLexState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(lexer));
            Assert.Throws<TokenMgrError>(() => lexer.getNextToken());
            // ReInit with a new stream lets the same lexer scan again after its earlier error.
            lexer.ReInit(Stream("[Z"));
            Assert.Equal("10:[ 8:Z 0:", Kinds(Scan(lexer)));
        }
    }
}
