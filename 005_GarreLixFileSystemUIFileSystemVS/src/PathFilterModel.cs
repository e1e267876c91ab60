using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    // The path filters' parse model, written from its callers in 008 (VShellTextParser, the path line
    // editor, the plug-ins control), which name it in 005's namespace, beside the syntax
    // editor's model; 007's editor views (PathTextView) hold such a filter. A filter
    // reads a text one step at a time: TryGetInsertions turns the text at a position into tokens and moves
    // the filter to its next state, TryGetHits lists what may follow the text typed so far.

    public enum ResultStatus { Undetermined, NoMatch, Matched, Unique, Ambiguous }

    /// <summary>The sets of a folder node: its files and its folders.</summary>
    public enum ElementKind { FileSet, FolderSet }

    public delegate void TokenAction(ParseToken token);

    /// <summary>
    /// One piece of parsed text: its text and position, the filter that made it, and the state that
    /// filter was in (SaveState/RestoreState), so that editing can go on from it.
    /// </summary>
    public class ParseToken
    {
        /// <summary>Processing while a whole text is read in one go; Editing while the user types.</summary>
        public enum ParseMode { Editing, Processing }

        public enum TokenType { Text, Completion }

        public static ParseMode CurrentMode = ParseMode.Editing;

        public string Text { get; set; }
        public int Position { get; set; }
        public TokenType Type { get; set; }
        public FilterResult Source { get; set; }
        /// <summary>True when nothing more of this filter follows the token.</summary>
        public bool IsFinal { get; set; }
        /// <summary>What the filter stood on when it made the token (for a path: the folder).</summary>
        public object Context { get; set; }
        public int State { get; set; }
        public TokenAction RemoveAction { get; private set; }

        /// <summary>What the filter does when the token is taken out of the text.</summary>
        public void SetRemoveAction(TokenAction action)
        {
            RemoveAction = action;
        }

        public ParseToken Clone()
        {
            return (ParseToken)MemberwiseClone();
        }
    }

    /// <summary>A token that ends its filter's input (a folder chosen at the top level).</summary>
    public class SpecialToken : ParseToken
    {
    }

    /// <summary>The head of a path root: the separator its paths are written with.</summary>
    public class ParentToken : ParseToken
    {
        public string Separator { get; set; }
    }

    /// <summary>The request a filter completes when its hits are ready.</summary>
    public class AsyncRequestState
    {
        public Dispatcher Dispatcher { get; set; }
        public AsyncCallback Callback { get; set; }
    }

    /// <summary>
    /// A filter of the parse chain. It keeps the tokens it made, its state and its outcome (Status,
    /// LastMessage); NextFilter parses what follows it, starting in NextState.
    /// </summary>
    public abstract class FilterResult
    {
        public bool IsAsync { get; set; }
        public ResultStatus Status { get; set; }
        public string LastMessage { get; set; }
        /// <summary>The filter this one stands in; null at the top of the chain.</summary>
        public FilterResult Parent { get; set; }
        public FilterResult NextFilter { get; set; }
        public int NextState { get; set; }
        public List<ParseToken> Tokens { get; private set; }
        /// <summary>Raised when a token of this filter is taken out.</summary>
        public TokenAction TokenRemoved;

        protected FilterResult()
        {
            Tokens = new List<ParseToken>();
        }

        public virtual int StateValue { get; set; }

        public abstract FilterResult Clone();

        public virtual void CopyTo(FilterResult target)
        {
            target.IsAsync = IsAsync;
            target.Parent = Parent;
            target.NextFilter = NextFilter;
            target.NextState = NextState;
            target.TokenRemoved = TokenRemoved;
            target.StateValue = StateValue;
        }

        public virtual void SaveState(ParseToken token)
        {
            token.State = StateValue;
        }

        public virtual void RestoreState(ParseToken token)
        {
            StateValue = token.State;
        }

        public virtual void Reset()
        {
            Tokens.Clear();
            Status = ResultStatus.Undetermined;
            LastMessage = "";
        }

        /// <summary>
        /// Takes a token into this filter: the token is recorded with the state it leaves the filter
        /// in, and the filter goes to that state.
        /// </summary>
        public void PushToken(ParseToken token, FilterResult source, int state, ParseToken previous)
        {
            token.Source = source;
            StateValue = state;
            SaveState(token);
            Tokens.Add(token);
        }

        public void DetachToken(ParseToken token)
        {
            token.Source = null;
        }

        public abstract bool TryGetHits(int position, string term, out List<ParseToken> Hits, out string message);
        public abstract bool TryFindHits(int position, string term, out List<ParseToken> Hits, out string message);
        public abstract IAsyncResult BeginGetHits(Dispatcher dispatcher, AsyncCallback callback);
        public abstract bool TryGetInsertions(int position, string text, ParseToken previous, out int consumed, out List<ParseToken> tokens, out int errorPosition);
        public abstract Expression BuildConstant(Expression d, Expression parameter, bool flag, out string description);
    }

    /// <summary>
    /// A filter that reads a path: roots, separators and the entries of the folders, optionally
    /// between an opening text (SourceText) and a closing one (QuotedText).
    /// </summary>
    public abstract partial class PathSeparatorNode : FilterResult
    {
        public enum TokenKind { Unknown, Begin, Literal, Separator, Quote, End, Done }

        public string Separator { get; set; }
        public virtual string SourceText { get; set; }
        public virtual string QuotedText { get; set; }
        /// <summary>The texts that may stand after the closing text and belong to the path.</summary>
        public string[] Terminators { get; set; }
        /// <summary>Raised with the root's text when a root alone completes the path.</summary>
        public Action<string, bool, List<ParseToken>> RootCompleted;
        /// <summary>Raised with the node reached when the path is closed.</summary>
        public Action<object, bool, List<ParseToken>> PathCompleted;

        protected PathSeparatorNode()
        {
            Separator = "\\";
            Terminators = new string[0];
        }

        public override void CopyTo(FilterResult target)
        {
            base.CopyTo(target);
            PathSeparatorNode node = (PathSeparatorNode)target;
            node.Separator = Separator;
            node.SourceText = SourceText;
            node.QuotedText = QuotedText;
            node.Terminators = Terminators;
            node.RootCompleted = RootCompleted;
            node.PathCompleted = PathCompleted;
        }

        /// <summary>The opening text (begin) or the closing one, when it starts with the term.</summary>
        protected bool TryGetBoundaryHits(bool begin, int position, string term, out List<ParseToken> hits, out string message)
        {
            LastMessage = "";
            message = "";
            string boundary = begin ? SourceText : QuotedText;
            if (boundary == null || !boundary.StartsWith(term))
            {
                hits = null;
                Status = ResultStatus.NoMatch;
                return false;
            }
            hits = new List<ParseToken> { new ParseToken { Text = boundary, Position = position, Type = ParseToken.TokenType.Completion, Source = this } };
            Status = ResultStatus.Unique;
            return true;
        }

        /// <summary>
        /// Reads the opening text (begin) or the closing one at position; the token made is handed to
        /// push with the token before it.
        /// </summary>
        protected bool TryGetBoundaryInsertions(bool begin, int position, string text, ParseToken previous, out int consumed, out List<ParseToken> tokens, out int errorPosition, Action<ParseToken, ParseToken> push)
        {
            LastMessage = "";
            string boundary = begin ? SourceText : QuotedText;
            consumed = 0;
            tokens = null;
            errorPosition = -1;
            if (boundary == null || !ShellUtils.MatchesAt(boundary, position, text))
            {
                Status = ResultStatus.NoMatch;
                errorPosition = position;
                return false;
            }
            ParseToken token = new ParseToken { Text = boundary, Position = position, Type = ParseToken.TokenType.Completion, IsFinal = !begin };
            consumed = boundary.Length;
            tokens = new List<ParseToken> { token };
            push(token, previous);
            Status = ResultStatus.Matched;
            return true;
        }
    }

    /// <summary>The path filters' shared text rules and the prototype of their tokens.</summary>
    public static class ShellUtils
    {
        public static ParseToken TokenFactory = new ParseToken { Type = ParseToken.TokenType.Completion };

        /// <summary>
        /// Takes the operators out of the term: true (with the rest in stripped) when there were any.
        /// </summary>
        public static bool TryStripOperators(string term, string[] operators, out string stripped)
        {
            stripped = term;
            foreach (string op in operators.OrderByDescending(o => o.Length))
                stripped = stripped.Replace(op, "");
            return stripped != term;
        }

        public static bool MatchesAt(string candidate, int position, string text)
        {
            string matched;
            return MatchesAt(candidate, position, text, true, out matched);
        }

        /// <summary>True when the text at position starts with the candidate; matched is the candidate.</summary>
        public static bool MatchesAt(string candidate, int position, string text, bool caseSensitive, out string matched)
        {
            matched = null;
            if (candidate == null || position < 0 || position + candidate.Length > text.Length)
                return false;
            if (string.Compare(text, position, candidate, 0, candidate.Length, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            matched = candidate;
            return true;
        }

        /// <summary>
        /// Reads the terminators that follow the text consumed from position; each becomes a token
        /// of its own and counts as consumed.
        /// </summary>
        public static void ConsumeTrailing(int position, string text, List<ParseToken> tokens, string[] terminators, ref int consumed)
        {
            if (terminators == null)
                return;
            for (bool found = true; found; )
            {
                found = false;
                foreach (string terminator in terminators)
                {
                    if (!string.IsNullOrEmpty(terminator) && MatchesAt(terminator, position + consumed, text))
                    {
                        tokens.Add(new ParseToken { Text = terminator, Position = position + consumed, Type = ParseToken.TokenType.Text, IsFinal = true });
                        consumed += terminator.Length;
                        found = true;
                        break;
                    }
                }
            }
        }
    }
}
