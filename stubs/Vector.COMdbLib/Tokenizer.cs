// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// Splits the text of a DBC or LDF file into words, quoted strings and punctuation.

using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Vector.COMdbLib
{
    class Token
    {
        internal string Text = "";
        internal bool IsString;
        internal int Line;
        internal int Column;

        internal bool Is(string text)
        {
            return !IsString && Text == text;
        }
    }

    class Tokenizer
    {
        private const string Punctuation = ":;|@()[],{}=";

        private readonly List<Token> tokens = new List<Token>();
        private int pos;

        // skipComments: drop /* ... */ and // ... comments (LDF)
        internal Tokenizer(string text, bool skipComments)
        {
            int line = 1;
            int lineStart = 0;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\n')
                {
                    line++;
                    lineStart = ++i;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (skipComments && c == '/' && i + 1 < text.Length && (text[i + 1] == '*' || text[i + 1] == '/'))
                {
                    string close = text[i + 1] == '*' ? "*/" : "\n";
                    int end = text.IndexOf(close, i + 2);
                    end = end < 0 ? text.Length : end + (close == "*/" ? 2 : 0);
                    for (int k = i; k < end; k++)
                    {
                        if (text[k] == '\n')
                        {
                            line++;
                            lineStart = k + 1;
                        }
                    }
                    i = end;
                    continue;
                }
                Token token = new Token { Line = line, Column = i - lineStart };
                if (c == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (i < text.Length && text[i] != '"')
                    {
                        if (text[i] == '\\' && i + 1 < text.Length && (text[i + 1] == '"' || text[i + 1] == '\\'))
                        {
                            i++;
                        }
                        if (text[i] == '\n')
                        {
                            line++;
                            lineStart = i + 1;
                        }
                        sb.Append(text[i]);
                        i++;
                    }
                    i++;
                    token.Text = sb.ToString();
                    token.IsString = true;
                }
                else if (Punctuation.IndexOf(c) >= 0)
                {
                    token.Text = c.ToString();
                    i++;
                }
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '"' && Punctuation.IndexOf(text[i]) < 0
                           && !(skipComments && text[i] == '/' && i + 1 < text.Length && (text[i + 1] == '*' || text[i + 1] == '/')))
                    {
                        i++;
                    }
                    token.Text = text.Substring(start, i - start);
                }
                tokens.Add(token);
            }
        }

        internal bool AtEnd { get { return pos >= tokens.Count; } }

        // the next token, or an empty one at the end of the text
        internal Token Peek(int ahead = 0)
        {
            return pos + ahead < tokens.Count ? tokens[pos + ahead] : new Token { Line = int.MaxValue };
        }

        // the next token; the text must not end before it
        internal Token Next()
        {
            if (AtEnd)
            {
                throw new System.FormatException("unexpected end of file");
            }
            Token token = Peek();
            pos++;
            return token;
        }

        internal string NextText()
        {
            return Next().Text;
        }

        // takes the next token if it is the given punctuation or word
        internal bool Accept(string text)
        {
            if (Peek().Is(text))
            {
                pos++;
                return true;
            }
            return false;
        }

        internal void Expect(string text)
        {
            Token token = Next();
            if (!token.Is(text))
            {
                throw new System.FormatException(string.Format("line {0}: '{1}' expected, '{2}' found", token.Line, text, token.Text));
            }
        }

        // skips up to and including the next ';'
        internal void SkipStatement()
        {
            while (!AtEnd && !Next().Is(";"))
            {
            }
        }

        internal static double ParseNumber(string text)
        {
            if (text.StartsWith("0x") || text.StartsWith("0X"))
            {
                return ulong.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        internal static uint ParseUInt(string text)
        {
            return (uint)ParseNumber(text);
        }
    }
}
