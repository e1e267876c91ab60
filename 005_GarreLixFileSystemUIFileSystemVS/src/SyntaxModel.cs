using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    // The syntax model of the filter-expression editor, written from its only caller, 007's SyntaxCodeGen,
    // which names it in 005's namespace. The grammar itself (the SyntaxNode tree
    // that parses and completes the filter language) is handed in by the control's user through
    // SyntaxCodeGen.Expression; this file holds the token chain and the shared text rules.

    public enum TokenStatus { Unknown, Incomplete, Completed, Modified, Closed }

    public delegate void NodeCompletedHandler(SyntaxNode node);

    /// <summary>
    /// One piece of parsed text: where it stands, its text, the node that parses what follows it and the
    /// token after it. Tokens sort by position.
    /// </summary>
    public class SyntaxToken : IComparable<SyntaxToken>
    {
        public enum EditMode { Append, Insert, Replace, Modify, Delete, Operator, Parse }

        /// <summary>The kind of edit the editor is making; Parse while text is read in one go.</summary>
        public static EditMode CurrentMode = EditMode.Append;
        /// <summary>While set, a node that completes does not report it (no sound, no OK mark).</summary>
        public static bool Silent = false;

        public int Position { get; set; }
        public string Text { get; set; } = "";
        public int Size { get { return Text.Length; } }
        public TokenStatus State { get; set; }
        public SyntaxNode NextNode { get; set; }
        public SyntaxToken Next { get; set; }
        internal SyntaxToken Previous;
        public bool IsIncomplete { get; set; }
        public bool IsOptional { get; set; }
        public bool NeedsLeadingSpace { get; set; }
        /// <summary>Text that follows the token when it is applied; a non-blank one starts the next completions.</summary>
        public string Separator { get; set; }

        public SyntaxToken Clone()
        {
            return (SyntaxToken)MemberwiseClone();
        }

        /// <summary>
        /// The node that parses this token is the one the token before it leads to (the root for the
        /// first token).
        /// </summary>
        public SyntaxNode GetNode(SyntaxNode previous)
        {
            return previous;
        }

        public void InsertText(int offset, string text)
        {
            Text = Text.Insert(offset, text);
        }

        public void RemoveText(int offset, int count)
        {
            Text = Text.Remove(offset, Math.Min(count, Text.Length - offset));
        }

        /// <summary>Takes the token out of the chain: the token before it is followed by next.</summary>
        public void Detach(SyntaxToken next)
        {
            if (Previous != null) Previous.Next = next;
            if (next != null) next.Previous = Previous;
            Previous = null;
            Next = null;
        }

        public int CompareTo(SyntaxToken other)
        {
            return other == null ? 1 : Position.CompareTo(other.Position);
        }
    }

    /// <summary>Text that could not be parsed; it is kept as one token until it is parsed again.</summary>
    public class UnparsedToken : SyntaxToken
    {
    }

    /// <summary>Marks the end of the expression.</summary>
    public class EndToken : SyntaxToken
    {
        public EndToken()
        {
        }

        /// <summary>Turns the last token of a closed expression into the end token, in its place.</summary>
        public EndToken(SyntaxToken token)
        {
            Position = token.Position;
            Text = token.Text;
            State = token.State;
            NextNode = token.NextNode;
            Previous = token.Previous;
            if (Previous != null) Previous.Next = this;
        }
    }

    public class SyntaxError
    {
        public int Position { get; set; }
        public string message { get; set; }
    }

    /// <summary>The placeholder listed while completions load.</summary>
    public class LoadingItem
    {
    }

    public static class TokenStream
    {
        /// <summary>Set while pending free input is committed: the input ends where the text ends.</summary>
        public static bool EndOfStream = false;
    }

    public static class DateParser
    {
        public static int MaxYear = 9999;
        public static int MinYear = 1;
    }

    /// <summary>
    /// A node of the grammar. The grammar's nodes parse and complete; the base keeps their state and links.
    /// </summary>
    public abstract class SyntaxNode
    {
        private TokenStatus status;

        /// <summary>The token that follows this node's input.</summary>
        public SyntaxToken Terminator { get; set; }
        public int StepIndex { get; set; }
        public string ErrorMessage { get; set; }
        public bool IsFreeInput { get; set; }
        public bool AcceptsEnd { get; set; }
        public bool AsyncCompletion { get; set; }
        public bool ConsumeSeparatorKeys { get; set; }
        public bool ReturnIsWhitespace { get; set; } = true;

        /// <summary>A node that becomes Completed reports it through SyntaxHelper.NodeCompleted, unless Silent.</summary>
        public TokenStatus Status
        {
            get { return status; }
            set
            {
                status = value;
                if (value == TokenStatus.Completed && !SyntaxToken.Silent && SyntaxHelper.NodeCompleted != null) SyntaxHelper.NodeCompleted(this);
            }
        }

        /// <summary>
        /// Parses text from pos: size is the length read, found the tokens made (the first one's NextNode
        /// is where parsing goes on), errorPos where a failure was found.
        /// </summary>
        public abstract bool Parse(int pos, string text, SyntaxToken next, out int size, out List<SyntaxToken> found, out int errorPos);

        /// <summary>The tokens that may follow at offset for the input typed so far; false with ErrorMessage set when none fits.</summary>
        public abstract bool GetCompletions(int offset, string input, out List<SyntaxToken> completions, out string message);

        /// <summary>Parses again the token that starts at pos, now that the token before it exists.</summary>
        public virtual bool ParseAt(int pos, string text, SyntaxToken next, out int size, out List<SyntaxToken> found, out int errorPos)
        {
            return Parse(pos, text, next, out size, out found, out errorPos);
        }

        /// <summary>Asks for the completions later on the dispatcher's thread; the callback then calls EndGetCompletions.</summary>
        public virtual void BeginGetCompletions(Dispatcher dispatcher, Action<object> callback)
        {
            dispatcher.BeginInvoke(callback, DispatcherPriority.Background, this);
        }

        public virtual bool EndGetCompletions(int offset, string input, out List<SyntaxToken> completions, out string message)
        {
            return GetCompletions(offset, input, out completions, out message);
        }

        public virtual SyntaxNode Clone()
        {
            return (SyntaxNode)MemberwiseClone();
        }

        public virtual void Reset()
        {
            status = TokenStatus.Unknown;
            StepIndex = 0;
            ErrorMessage = null;
        }

        public void LinkTo(SyntaxToken next)
        {
            Terminator = next;
        }

        /// <summary>Links token into the chain after the text that node was parsing, followed by next.</summary>
        public void AddToken(SyntaxToken token, SyntaxNode node, int step, SyntaxToken next)
        {
            token.NextNode = node;
            token.Next = next;
            if (next != null) next.Previous = token;
        }
    }

    /// <summary>The text rules the editor shares with the grammar: separators, operators and delimiters.</summary>
    public static class SyntaxHelper
    {
        public static NodeCompletedHandler NodeCompleted = null;
        public static bool PlaySounds = true;
        public static SyntaxToken ErrorToken = new SyntaxToken { State = TokenStatus.Unknown };
        /// <summary>The filter language's symbolic operators (005 FilterOperator.Create).</summary>
        public static readonly string[] Operators = { "&&", "||", "!", "==", "!=", ">", ">=", "<", "<=" };
        public static readonly string[] Delimiters = { "(", ")", "," };

        public static char[] GetSeparators(bool returnIsWhitespace)
        {
            return returnIsWhitespace ? new char[] { ' ', '\t', '\r', '\n' } : new char[] { ' ', '\t' };
        }

        public static bool IsSeparator(bool returnIsWhitespace, char c)
        {
            return GetSeparators(returnIsWhitespace).Contains(c);
        }

        public static void SkipWhitespace(int start, string text, char[] extra, ref int offset)
        {
            SkipWhitespace(start, text, extra, true, ref offset);
        }

        /// <summary>Adds to offset the number of separators (and extra characters) that stand from start.</summary>
        public static void SkipWhitespace(int start, string text, char[] extra, bool returnIsWhitespace, ref int offset)
        {
            for (int i = start; i < text.Length && (IsSeparator(returnIsWhitespace, text[i]) || extra != null && extra.Contains(text[i])); i++) offset++;
        }

        /// <summary>True when an operator starts at pos (the longest is given); isOperator tells whether an operator character stands there.</summary>
        public static bool IsOperatorAt(int pos, string text, out string op, out bool isOperator)
        {
            op = Operators.OrderByDescending(s => s.Length).FirstOrDefault(s => MatchesAt(s, pos, text));
            isOperator = pos < text.Length && Operators.Any(s => s.IndexOf(text[pos]) != -1);
            if (op == null) op = "";
            return op != "";
        }

        public static bool MatchesAt(string token, int pos, string text)
        {
            return pos >= 0 && pos + token.Length <= text.Length && string.CompareOrdinal(text, pos, token, 0, token.Length) == 0;
        }
    }
}
