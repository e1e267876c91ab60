/*
 * Builds query-grammar nodes for file search filters. FileFilterGroup lists the fields a filter
 * may name and compiles its parsed content into a LINQ expression. The nested
 * ReferencedContentField parses a clause that filters through a second query over the static
 * FileTable. TryMatch yields candidate tokens and TryComplete commits them; both dispatch on Mode,
 * then on the termPhase and tailPhase fields, which committed tokens advance and their update
 * handlers reset. ToExpression later reads the stored operators and values to build a Contains
 * call over the inner query's result. FileTable must be set before a group is constructed for that
 * field to be offered.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// A SearchNode whose grammar is the field list built in its constructor. It can also hold a
    /// FolderRef sub-node; once that node exists, CompileNode compiles through it instead of
    /// through First.
    /// </summary>
    public class FileFilterGroup : SearchNode
    {

        #region ReferencedContentField

        /// <summary>
        /// A field whose clause is built in steps: a match operator, then a keyword operator that
        /// opens a nested query, then a take operator, an optional count, and for paging a page
        /// operator with its value. Each step's choice is kept in the fields below, so every later
        /// TryMatch or TryComplete call knows which options come next, and ToExpression can rebuild
        /// the whole clause from them.
        /// </summary>
        public class ReferencedContentField : FieldMeta
        {

            #region Members

            /// <summary>
            /// Key passed to QueryParser.GetResourceString to label this field in the text that
            /// ToExpression produces.
            /// </summary>
            private string resourceKey;
            /// <summary>
            /// Operators offered in Literal mode, the word right after the field name; the one
            /// committed by TryComplete becomes SelectedOperator.
            /// </summary>
            private ObservableCollection<FilterOperator> defaultOptions = new ObservableCollection<FilterOperator>(new FilterOperator[] { new MatchesFilter() });
            /// <summary>
            /// Operators offered in TermPhase.First; the committed one is stored in Value and
            /// causes the inner query node to be created.
            /// </summary>
            private ObservableCollection<FilterOperator> firstOptions = new ObservableCollection<FilterOperator>(new FilterOperator[] { new KeywordsFilter() });
            /// <summary>
            /// Operators offered in TermPhase.Take. ToExpression switches on their Symbol text, so
            /// only the symbols "take all", "first" and "at page" produce an expression; any other
            /// symbol yields null there.
            /// </summary>
            private ObservableCollection<FilterOperator> nextOptions = new ObservableCollection<FilterOperator>(new FilterOperator[] { new TakeAllFilter(), new FirstFilter(), new AtPageFilter() });
            /// <summary>
            /// Operators offered in TailPhase.Operator; the committed one is stored in pageOperator
            /// and only affects the generated text.
            /// </summary>
            private ObservableCollection<FilterOperator> valueOptions = new ObservableCollection<FilterOperator>(new FilterOperator[] { new PageSizeFilter() });
            /// <summary>
            /// Operator committed in TermPhase.First; ToExpression uses its Format to wrap the
            /// inner query's text.
            /// </summary>
            private FilterOperator Value = null;
            /// <summary>
            /// Nested query node created from FileTable's search node when the first-phase operator
            /// is committed; ToExpression compiles it and passes the result as the first argument
            /// of the reflected take method.
            /// </summary>
            private SearchNode2 innerNode = null;
            /// <summary>
            /// Current step of the Value-mode clause. CompleteTerm moves it from First to Take to
            /// Count to Next, stopping early when the take operator ends the clause; update
            /// handlers move it back.
            /// </summary>
            private TermPhase termPhase = TermPhase.First;
            /// <summary>
            /// Current step of the paging tail, reached only from TermPhase.Next: Operator first,
            /// then Value.
            /// </summary>
            private TailPhase tailPhase = TailPhase.Operator;
            /// <summary>
            /// Take operator committed in TermPhase.Take. Its Symbol decides both where completion
            /// goes next and which method and arguments ToExpression uses.
            /// </summary>
            private FilterOperator takeOperator = null;
            /// <summary>
            /// Page operator committed in the tail; only its Format is read, when building the "at
            /// page" text.
            /// </summary>
            private FilterOperator pageOperator = null;
            /// <summary>
            /// Count text as typed after the take operator. ToExpression passes it to Int32.Parse
            /// for "first" and "at page", which throws FormatException on non-numeric text and
            /// OverflowException outside the Int32 range.
            /// </summary>
            private String firstValue = "";
            /// <summary>
            /// Page text as typed in the tail; parsed with Int32.Parse only for "at page", with the
            /// same exceptions on text that is not an Int32.
            /// </summary>
            private String pageValue = "";
            /// <summary>
            /// Access to the FieldKey member on the entity expression; reassigned on every
            /// ToExpression call before it is used.
            /// </summary>
            MemberExpression memberAccess = null;

            #endregion


            #region FieldKey

            /// <summary>
            /// FieldKey and DisplayName are stored as dependency properties defaulting to the empty
            /// string, so an instance made by the parameterless constructor has an empty key until
            /// one is assigned.
            /// </summary>
            static public readonly DependencyProperty FieldKeyProperty = DependencyProperty.Register(
                "_661471647", typeof(String), typeof(ReferencedContentField), new UIPropertyMetadata(""));

            /// <summary>
            /// Name of the entity member that ToExpression reads and passes to Contains.
            /// </summary>
            public override string FieldKey
            {
                get { return (string)GetValue(FieldKeyProperty); }
                // The two-argument SetValue here is the dependency-property store, not the
                // one-argument SetValue override declared further down, which C# overload
                // resolution keeps apart by argument count.
                set { SetValue(FieldKeyProperty, value); }
            }

            #endregion

            #region DisplayName

            static public readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register(
                "_1537474387", typeof(String), typeof(ReferencedContentField), new UIPropertyMetadata(""));

            /// <summary>
            /// Label given at construction and carried into copies made by Clone.
            /// </summary>
            public String DisplayName
            {
                get { return (string)GetValue(DisplayNameProperty); }
                set { SetValue(DisplayNameProperty, value); }
            }

            #endregion

            #region NextOptions

            /// <summary>
            /// Programmed predicates for take.
            /// </summary>
            public ObservableCollection<FilterOperator> NextOptions
            {
                // Replacing this list changes which take operators MatchTerm and CompleteTerm
                // offer and commit; ToExpression still recognises only its three hard-coded
                // symbols.
                get { return nextOptions; }
                set { nextOptions = value; }
            }

            #endregion

            #region ValueOptions

            /// <summary>
            /// Programmed predicates for at page.
            /// </summary>
            public ObservableCollection<FilterOperator> ValueOptions
            {
                // Replacing this list changes which operators the paging tail offers and commits.
                get { return valueOptions; }
                set { valueOptions = value; }
            }

            #endregion

            #region DefaultOptions

            /// <summary>
            /// Overrides the base list with the local defaultOptions field, so assigning it changes
            /// what Literal mode matches and completes.
            /// </summary>
            public override ObservableCollection<FilterOperator> DefaultOptions
            {
                get
                {
                    return defaultOptions;
                }
                set
                {
                    defaultOptions = value;
                }
            }

            #endregion

            #region FirstOptions

            /// <summary>
            /// Assigning this list changes what TermPhase.First matches and completes.
            /// </summary>
            public ObservableCollection<FilterOperator> FirstOptions
            {
                get
                {
                    return firstOptions;
                }
                set
                {
                    firstOptions = value;
                }
            }

            #endregion


            #region IsUnbound

            /// <summary>
            /// The field always reports itself as bound; the setter discards any value given.
            /// </summary>
            public override bool IsUnbound { get { return false; } set { } }

            #endregion

            #region SetValue

            public override void SetValue(object value)
            {

            }

            #endregion


            #region TryMatch

            /// <summary>
            /// Returns candidate tokens for text at offset without recording any choice. In Bracket
            /// parse mode it accepts at once with no hits. Otherwise Mode picks the stage: Operator
            /// defers to the containing node, Literal matches defaultOptions, and Value hands off
            /// to MatchTerm. ParseResult is set to Item when nothing matches, File for a single hit
            /// outside quote mode, Folder when several hits remain or one remains in quote mode,
            /// and Group in the operator stage.
            /// </summary>
            public override bool TryMatch(int offset, String text, out List<QueryToken> Hits, out String hint)
            {
                // Cleared on every call so no stale display text survives from an earlier match.
                DisplayText = "";
                hint = "";

                if (QueryToken.Mode == QueryToken.ParseMode.Bracket)
                {
                    Hits = null;
                    return true;
                }

                switch ( Mode )
                {
                    case  QueryToken.NodeKind.Operator:
                        {
                            // Exactly one hit moves Mode on to Literal, so the next call matches
                            // the operator word after the field name; zero or several hits leave
                            // Mode unchanged.
                            Boolean matched = ContainingNode.FindHits(offset, text, out Hits, out hint);
                            if (matched && Hits.Count == 1)
                                Mode = QueryToken.NodeKind.Literal;

                            // Group is reported whether or not the container found a match; only
                            // the return value tells them apart.
                            ParseResult = NodeKind.Group;
                            return matched;
                        }
                    case  QueryToken.NodeKind.Literal:
                        {
                            String stripped;
                            // TryStripSuffix reports whether the word is partial and gives its
                            // stripped form. A partial word whose stripped form is itself a
                            // keyword is treated as complete; when stripping leaves an empty
                            // string the original text is looked up in Keywords instead.
                            Boolean isPartial = QueryParser.TryStripSuffix(text, out stripped);
                            if (isPartial)
                            {
                                if (stripped == "")
                                    isPartial = !Keywords.Contains(text);
                                else
                                    isPartial = !Keywords.Contains(stripped);
                            }
                            // term is the stripped prefix for a partial word and the full text
                            // otherwise; each option's Matches then decides using the isPartial
                            // flag.
                            String term = isPartial ? stripped : text;

                            var Query = defaultOptions.Where(s => (s.Matches(term, isPartial)));
                            // No option matches, so there are no hits and ParseResult is Item.
                            if (Query.Count() == 0)
                            {
                                Hits = null;
                                ParseResult = NodeKind.Item;
                                return false;
                            }

                            Hits = new List<QueryToken>();
                            foreach (var r in Query)
                            {
                                // Each hit is a Literal token carrying the option's symbol and
                                // aliases, placed at offset, with this field as its Successor;
                                // value tokens further on name the containing node instead.
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Text = r.Symbol;
                                o.Arguments = r.Aliases;
                                o.Offset = offset;
                                o.Kind = QueryToken.NodeKind.Literal;
                                o.Successor = this;
                                Hits.Add(o);
                            }
                            // Because && binds tighter than ||, this reads (Count > 1) || (Count
                            // == 1 && quote mode). Example: two hits give Folder; one hit gives
                            // Folder only in quote mode and File otherwise.
                            if (Hits.Count > 1 || Hits.Count == 1 &&
                                QueryToken.Mode == QueryToken.ParseMode.Quote)
                                ParseResult = NodeKind.Folder;
                            else
                                ParseResult = NodeKind.File;
                            return true;
                        }
                    case  QueryToken.NodeKind.Value:
                        // Value mode covers everything after the match operator and is driven by
                        // termPhase.
                        return MatchTerm(offset, text, out Hits, out hint);
                }

                // Any other Mode matches nothing.
                ParseResult = NodeKind.Item;
                Hits = null;
                return false;
            }

            /// <summary>
            /// Same matching scheme as Literal mode, but the option list depends on termPhase:
            /// firstOptions, then nextOptions, then a numeric count, then the paging tail through
            /// MatchTail. It only reads termPhase; CompleteTerm and the token update handlers are
            /// what change it.
            /// </summary>
            private bool MatchTerm(int offset, string text, out List<QueryToken> Hits, out string hint)
            {
                DisplayText = "";
                hint = "";
                {
                    switch (termPhase)
                    {
                        // First phase offers the keyword operators that open the inner query.
                        case TermPhase.First:
                            {
                                String stripped;
                                Boolean isPartial = QueryParser.TryStripSuffix(text, out stripped);
                                if (isPartial)
                                {
                                    if (stripped == "")
                                        isPartial = !Keywords.Contains(text);
                                    else
                                        isPartial = !Keywords.Contains(stripped);
                                }
                                String term = isPartial ? stripped : text;

                                // Filtering uses the same term and isPartial derived just above,
                                // so partial words match as prefixes by each option's own rule.
                                var Query = firstOptions.Where(s => (s.Matches(term, isPartial)));
                                if (Query.Count() == 0)
                                {
                                    Hits = null;
                                    ParseResult = NodeKind.Item;
                                    return false;
                                }

                                Hits = new List<QueryToken>();
                                foreach (var r in Query)
                                {
                                    var o = QueryParser.DefaultNode.CreateNode();
                                    o.Text = r.Symbol;
                                    o.Arguments = r.Aliases;
                                    o.Offset = offset;
                                    o.Kind = QueryToken.NodeKind.Literal;
                                    o.Successor = this;
                                    Hits.Add(o);
                                }
                                if (Hits.Count > 1 || Hits.Count == 1 &&
                                    QueryToken.Mode == QueryToken.ParseMode.Quote)
                                    ParseResult = NodeKind.Folder;
                                else
                                    ParseResult = NodeKind.File;
                                return true;
                            }
                        // Take phase offers the take operators.
                        case TermPhase.Take:
                            {
                                String stripped;
                                Boolean isPartial = QueryParser.TryStripSuffix(text, out stripped);
                                if (isPartial)
                                {
                                    if (stripped == "")
                                        isPartial = !Keywords.Contains(text);
                                    else
                                        isPartial = !Keywords.Contains(stripped);
                                }
                                String term = isPartial ? stripped : text;

                                var Query = nextOptions.Where(s => (s.Matches(term, isPartial)));
                                if (Query.Count() == 0)
                                {
                                    Hits = null;
                                    ParseResult = NodeKind.Item;
                                    return false;
                                }

                                Hits = new List<QueryToken>();
                                foreach (var r in Query)
                                {
                                    var o = QueryParser.DefaultNode.CreateNode();
                                    o.Text = r.Symbol;
                                    o.Arguments = r.Aliases;
                                    o.Offset = offset;
                                    o.Kind = QueryToken.NodeKind.Literal;
                                    o.Successor = this;
                                    Hits.Add(o);
                                }

                                // Same Folder or File choice as in Literal mode.
                                if (Hits.Count > 1 || Hits.Count == 1 &&
                                    QueryToken.Mode == QueryToken.ParseMode.Quote)
                                    ParseResult = NodeKind.Folder;
                                else
                                    ParseResult = NodeKind.File;
                                return true;
                            }
                        // Count phase suggests the count value itself rather than an operator.
                        case TermPhase.Count:
                            {
                                Hits = new List<QueryToken>();
                                int end;
                                string separator;
                                // Example: for text "25 rest", if FindNextSeparator reports end 2,
                                // the hit is "25", marked Value, carrying the separator and naming
                                // the containing node as Successor.
                                if (FindNextSeparator(0, text, out end, out separator))
                                {
                                    var o = QueryParser.DefaultNode.CreateNode();
                                    o.Text = text.Substring(0, end);
                                    o.Offset = offset;
                                    o.Kind = QueryToken.NodeKind.Value;
                                    o.Successor = ContainingNode;
                                    o.Separator = separator;
                                    Hits.Add(o);

                                    ParseResult = NodeKind.File;
                                    return true;
                                }
                                // Without a separator the number may still be typing: no hit, a
                                // numeric-value hint, ParseResult Folder, and true so the input
                                // stays acceptable.
                                hint = StringResources.NumValHint;

                                ParseResult = NodeKind.Folder;
                                return true;
                            }
                        case TermPhase.Next:
                            // Next phase delegates to the paging tail.
                            return MatchTail(offset, text, out Hits, out hint);
                    }
                    ParseResult = NodeKind.Item;
                    Hits = null;
                    return false;
                }
            }

            /// <summary>
            /// Matches the paging tail according to tailPhase: page operators from valueOptions,
            /// then the page number. Like MatchTerm it reads its phase but never changes it.
            /// </summary>
            private bool MatchTail(int offset, string text, out List<QueryToken> Hits, out string hint)
            {
                DisplayText = "";
                hint = "";
                {
                    switch (tailPhase)
                    {
                        case TailPhase.Operator:
                            {
                                String stripped;
                                Boolean isPartial = QueryParser.TryStripSuffix(text, out stripped);
                                if (isPartial)
                                {
                                    if (stripped == "")
                                        isPartial = !Keywords.Contains(text);
                                    else
                                        isPartial = !Keywords.Contains(stripped);
                                }
                                String term = isPartial ? stripped : text;

                                // Only valueOptions is searched here; the other option lists play
                                // no part in the tail.
                                var Query = valueOptions.Where(s => (s.Matches(term, isPartial)));
                                if (Query.Count() == 0)
                                {
                                    Hits = null;
                                    ParseResult = NodeKind.Item;
                                    return false;
                                }

                                Hits = new List<QueryToken>();
                                foreach (var r in Query)
                                {
                                    var o = QueryParser.DefaultNode.CreateNode();
                                    o.Text = r.Symbol;
                                    o.Arguments = r.Aliases;
                                    o.Offset = offset;
                                    o.Kind = QueryToken.NodeKind.Literal;
                                    o.Successor = this;
                                    Hits.Add(o);
                                }

                                if (Hits.Count > 1 || Hits.Count == 1 &&
                                    QueryToken.Mode == QueryToken.ParseMode.Quote)
                                    ParseResult = NodeKind.Folder;
                                else
                                    ParseResult = NodeKind.File;

                                return true;
                            }
                        // The page number is matched exactly like the count in MatchTerm,
                        // including the hint and Folder result while no separator has been typed.
                        case TailPhase.Value:
                            {
                                Hits = new List<QueryToken>();
                                int end;
                                string separator;
                                if (FindNextSeparator(0, text, out end, out separator))
                                {
                                    var o = QueryParser.DefaultNode.CreateNode();
                                    o.Text = text.Substring(0, end);
                                    o.Offset = offset;
                                    o.Kind = QueryToken.NodeKind.Value;
                                    o.Successor = ContainingNode;
                                    o.Separator = separator;
                                    Hits.Add(o);

                                    ParseResult = NodeKind.File;
                                    return true;
                                }
                                hint = StringResources.NumValHint;

                                ParseResult = NodeKind.Folder;
                                return true;
                            }
                    }
                    ParseResult = NodeKind.Item;
                    Hits = null;
                    return false;
                }
            }

            #endregion

            #region TryComplete

            /// <summary>
            /// Commits input at offset. On success it returns the new tokens, the number of
            /// characters consumed and true, and records the choice in this field; on failure it
            /// sets errorPos to offset, leaves tokens null and returns false. Literal mode is
            /// handled here; Value mode goes to CompleteTerm.
            /// </summary>
            public override bool TryComplete(int offset, String input,
            QueryToken previous, out int consumed,
            out List<QueryToken> tokens, out int errorPos)
            {
                DisplayText = "";
                consumed = 0;
                errorPos = -1;
                tokens = null;
                switch ( Mode )
                {
                    case  QueryToken.NodeKind.Operator:
                        // Operator mode is resolved through TryMatch and the containing node, so
                        // reaching it here throws a plain Exception.
                        throw new Exception("shouldn't call this branch.");
                    case  QueryToken.NodeKind.Literal:
                        {
                            // Options whose symbol occurs at offset are keyed by symbol length,
                            // and Last takes the greatest key, so the longest symbol wins.
                            // Example: matching symbols of length 5 and 8 commit the 8-character
                            // one. SortedDictionary.Add throws ArgumentException if two matching
                            // symbols share a length.
                            var d = new SortedDictionary<int, FilterOperator>();
                            foreach (FilterOperator s in defaultOptions)
                            {
                                if (QueryParser.MatchAt((s).Symbol, offset, input))
                                    d.Add((s).Symbol.Length, (s));
                            }
                            if (d.Count > 0)
                            {
                                var p = d.Last();
                                tokens = new List<QueryToken>();
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Offset = offset;
                                o.Text = p.Value.Symbol;
                                o.Kind = QueryToken.NodeKind.Literal;
                                // When the token is later updated, the operator choice is dropped
                                // and the token is taken off this field's OpeningTokens and
                                // detached again.
                                o.SetUpdateHandler(t =>
                                {
                                    SelectedOperator = null;
                                    OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                // consumed first counts the symbol's length; SkipWhitespace then
                                // adds any whitespace it steps over.
                                consumed += p.Key;
                                QueryParser.SkipWhitespace(offset, input, tokens, ref consumed);

                                SelectedOperator = p.Value;
                                // The operator token is attached to this field at depth 5, the
                                // same depth later given to the inner node.
                                AttachToken(o, this, 5, previous);
                                ParseResult = NodeKind.Link;
                                return true;
                            }
                            // No symbol matched: read the word up to the next token and report
                            // Folder if some option starts with it, Item if none, with the failure
                            // placed at offset either way.
                            String prefix = QueryParser.ReadUntilToken(offset, input, ref consumed);
                            var Query = defaultOptions.Where(s => s.Symbol.StartsWith(prefix));
                            if (Query.Count() == 0)
                                ParseResult = NodeKind.Item;
                            else
                                ParseResult = NodeKind.Folder;
                            errorPos = offset;
                            return false;
                        }
                    case  QueryToken.NodeKind.Value:
                        return CompleteTerm(offset, input, previous, out consumed, out tokens, out errorPos);
                }
                ParseResult = NodeKind.Item;
                return false;
            }

            /// <summary>
            /// Commits the Value-mode clause one step per call and advances termPhase: First moves
            /// to Take on a keyword operator, Take moves to Count on any take operator but "take
            /// all", and Count moves to Next on any take operator but "first". "take all" after
            /// Take and "first" after Count end the clause and attach the token to the container
            /// instead.
            /// </summary>
            private bool CompleteTerm(int offset, string input, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPos)
            {
                DisplayText = "";
                consumed = 0;
                errorPos = -1;
                tokens = null;
                switch (termPhase)
                {
                    case TermPhase.First:
                        {
                            // First phase completes over firstOptions by the same longest-symbol
                            // rule as Literal mode.
                            var d = new SortedDictionary<int, FilterOperator>();
                            foreach (FilterOperator s in firstOptions)
                            {
                                if (QueryParser.MatchAt((s).Symbol, offset, input))
                                    d.Add((s).Symbol.Length, (s));
                            }
                            if (d.Count > 0)
                            {
                                var p = d.Last();
                                tokens = new List<QueryToken>();
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Offset = offset;
                                o.Text = p.Value.Symbol;
                                o.Kind = QueryToken.NodeKind.Literal;
                                // Updating the keyword token clears Value, puts Mode back to
                                // Literal, and detaches the token from this field.
                                o.SetUpdateHandler(t =>
                                {
                                    Value = null;
                                    Mode = QueryToken.NodeKind.Literal;
                                    OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                consumed += p.Key;
                                QueryParser.SkipWhitespace(offset, input, tokens, ref consumed);

                                // Value is stored before the inner node is built, since
                                // ToExpression later formats the inner text with it.
                                Value = p.Value;
                                // Requires FileFilterGroup.FileTable. The constructor adds this
                                // field only when FileTable is non-null; the table's search node is
                                // the template, and the "as" cast yields null if it does not create
                                // a SearchNode2. The inner
                                // node is labelled with FieldKey and owned by this field.
                                innerNode = FileFilterGroup.FileTable.SearchNode.CreateNode() as SearchNode2;
                                innerNode.Label = FieldKey;
                                innerNode.ContainingNode = this;
                                innerNode.Origin = this;
                                innerNode.Depth = 5;
                                // The keyword token is attached through the inner node rather than
                                // through this field, and only then does the phase move to Take.
                                innerNode.AttachToken(o, this, -1, previous);
                                termPhase = TermPhase.Take;
                                ParseResult = NodeKind.Link;
                                return true;
                            }
                            String prefix = QueryParser.ReadUntilToken(offset, input, ref consumed);
                            var Query = defaultOptions.Where(s => s.Symbol.StartsWith(prefix));
                            if (Query.Count() == 0)
                                ParseResult = NodeKind.Item;
                            else
                                ParseResult = NodeKind.Folder;
                            errorPos = offset;
                            return false;
                        }
                    case TermPhase.Take:
                        {
                            // Take phase completes over nextOptions with the same longest-symbol
                            // rule.
                            var d = new SortedDictionary<int, FilterOperator>();
                            foreach (FilterOperator s in nextOptions)
                            {
                                if (QueryParser.MatchAt((s).Symbol, offset, input))
                                    d.Add((s).Symbol.Length, (s));
                            }
                            if (d.Count > 0)
                            {
                                var p = d.Last();
                                tokens = new List<QueryToken>();
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Offset = offset;
                                o.Text = p.Value.Symbol;
                                o.Kind = QueryToken.NodeKind.Literal;
                                // Updating the take token clears takeOperator and sets the phase
                                // back to Take.
                                o.SetUpdateHandler(t =>
                                {
                                    takeOperator = null;
                                    termPhase = TermPhase.Take;
                                    OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                consumed += p.Key;

                                takeOperator = p.Value;
                                // "take all" needs no count, so control goes back outward: to the
                                // root node when the container is a detached SearchNode, else to
                                // the container itself, at Depth or at 1 when Depth is -1.
                                // termPhase stays at Take.
                                if (takeOperator.Symbol == "take all")
                                {
                                    // This SkipWhitespace overload also receives IsExpanded; it
                                    // appears on the branches where the clause ends and control
                                    // passes to the container.
                                    QueryParser.SkipWhitespace(offset, input, tokens, IsExpanded, ref consumed);
                                    if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                        (ContainingNode as SearchNode).RootNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                    else
                                        ContainingNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                }
                                else
                                {
                                    // Every other take operator expects a count, so the token
                                    // stays with this field at depth -1 and the phase moves to
                                    // Count.
                                    QueryParser.SkipWhitespace(offset, input, tokens, ref consumed);
                                    AttachToken(o, this, -1, previous);
                                    termPhase = TermPhase.Count;
                                }

                                ParseResult = NodeKind.Link;
                                return true;
                            }
                            String prefix = QueryParser.ReadUntilToken(offset, input, ref consumed);
                            var Query = defaultOptions.Where(s => s.Symbol.StartsWith(prefix));
                            if (Query.Count() == 0)
                                ParseResult = NodeKind.Item;
                            else
                                ParseResult = NodeKind.Folder;

                            errorPos = offset;
                            return false;
                        }
                    // Count phase reads the number typed after the take operator.
                    case TermPhase.Count:
                        {
                            tokens = new List<QueryToken>();
                            int end;
                            String separator;
                            // Example: input "first 20 more" at offset 6 with end reported as 8
                            // gives the value "20" and adds 2 to consumed before whitespace is
                            // skipped.
                            if (FindNextSeparator(offset, input, out end, out separator))
                            {
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Text = input.Substring(offset, end - offset);
                                o.Offset = offset;
                                o.Kind = QueryToken.NodeKind.Value;
                                // Removing the count clears firstValue and sets termPhase to Take;
                                // unlike operator tokens, value tokens are removed from the
                                // container's OpeningTokens.
                                o.SetUpdateHandler(t =>
                                {
                                    firstValue = "";
                                    termPhase = TermPhase.Take;
                                    ContainingNode.OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                firstValue = o.Text;
                                consumed += (o.Text).Length;

                                // "first" needs nothing more, so the clause ends and control
                                // passes outward exactly as for "take all"; any other take
                                // operator keeps the count here and moves on to Next for the page
                                // part.
                                if (takeOperator.Symbol == "first")
                                {
                                    QueryParser.SkipWhitespace(offset, input, tokens, IsExpanded, ref consumed);
                                    if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                        (ContainingNode as SearchNode).RootNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                    else
                                        ContainingNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                }
                                else
                                {
                                    QueryParser.SkipWhitespace(offset, input, tokens, ref consumed);
                                    AttachToken(o, this, -1, previous);
                                    termPhase = TermPhase.Next;
                                }

                                ParseResult = NodeKind.Link;
                                return true;
                            }
                            // With no separator, the rest of the input becomes the count only at
                            // end of stream or in strict parse mode; otherwise completion fails at
                            // offset with ParseResult Item.
                            if (EndOfStream || QueryToken.Mode == QueryToken.ParseMode.Strict)
                            {
                                var o = QueryParser.DefaultNode.CreateNode();
                                // Example: "first 20  " at offset 6 yields "20" and adds 2 to
                                // consumed, since TrimEnd drops the trailing spaces from both the
                                // value and the count. At offset 0 both branches give the same
                                // string.
                                o.Text = (offset > 0) ? input.Substring(offset).TrimEnd() : input.TrimEnd();
                                o.Offset = offset;
                                o.Kind = QueryToken.NodeKind.Value;
                                o.SetUpdateHandler(t =>
                                {
                                    firstValue = "";
                                    termPhase = TermPhase.Take;
                                    ContainingNode.OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                firstValue = o.Text;
                                consumed += (o.Text).Length;

                                // This end-of-input branch skips SkipWhitespace, but otherwise
                                // follows the same "first" versus other split as the separator
                                // branch above.
                                if (takeOperator.Symbol == "first")
                                {
                                    if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                        (ContainingNode as SearchNode).RootNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                    else
                                        ContainingNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                }
                                else
                                {
                                    AttachToken(o, this, -1, previous);
                                    termPhase = TermPhase.Next;
                                }

                                ParseResult = NodeKind.Link;
                                return true;
                            }

                            errorPos = offset;
                            ParseResult = NodeKind.Item;
                            return false;
                        }
                    // Next phase delegates to the paging tail; termPhase then stays at Next.
                    case TermPhase.Next:
                        return CompleteTail(offset, input, previous, out consumed, out tokens, out errorPos);
                    default:
                        ParseResult = NodeKind.Item;
                        return false;
                }
            }

            /// <summary>
            /// Commits the paging tail. A page operator from valueOptions moves tailPhase to Value;
            /// the page value then always ends the clause by handing control to the container,
            /// whichever way it was delimited.
            /// </summary>
            bool CompleteTail(int offset, string input, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPos)
            {
                DisplayText = "";
                consumed = 0;
                errorPos = -1;
                tokens = null;
                switch (tailPhase)
                {
                    case TailPhase.Operator:
                        {
                            // Page operators are chosen by the same longest-symbol rule as the
                            // other phases.
                            var d = new SortedDictionary<int, FilterOperator>();
                            foreach (FilterOperator s in valueOptions)
                            {
                                if (QueryParser.MatchAt((s).Symbol, offset, input))
                                    d.Add((s).Symbol.Length, (s));
                            }
                            if (d.Count > 0)
                            {
                                var p = d.Last();
                                tokens = new List<QueryToken>();
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Offset = offset;
                                o.Text = p.Value.Symbol;
                                o.Kind = QueryToken.NodeKind.Literal;
                                // Updating the page operator token clears pageOperator and returns
                                // the tail to its operator step.
                                o.SetUpdateHandler(t =>
                                {
                                    pageOperator = null;
                                    tailPhase = TailPhase.Operator;
                                    OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                consumed += p.Key;
                                QueryParser.SkipWhitespace(offset, input, tokens, ref consumed);
                                pageOperator = p.Value;
                                // The page operator stays with this field at depth -1 while the
                                // value is still to come.
                                AttachToken(o, this, -1, previous);
                                tailPhase = TailPhase.Value;
                                ParseResult = NodeKind.Link;
                                return true;
                            }
                            String prefix = QueryParser.ReadUntilToken(offset, input, ref consumed);
                            var Query = defaultOptions.Where(s => s.Symbol.StartsWith(prefix));
                            if (Query.Count() == 0)
                                ParseResult = NodeKind.Item;
                            else
                                ParseResult = NodeKind.Folder;
                            errorPos = offset;
                            return false;
                        }
                    case TailPhase.Value:
                        {
                            tokens = new List<QueryToken>();
                            int end;
                            string separator;
                            // The page value is read exactly like the count: the text from offset
                            // up to the separator, with consumed advanced by its length.
                            if (FindNextSeparator(offset, input, out end, out separator))
                            {
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Text = input.Substring(offset, end - offset);
                                o.Offset = offset;
                                o.Kind = QueryToken.NodeKind.Value;
                                o.SetUpdateHandler(t =>
                                {
                                    pageValue = "";
                                    tailPhase = TailPhase.Operator;
                                    ContainingNode.OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                pageValue = o.Text;
                                consumed += (o.Text).Length;
                                QueryParser.SkipWhitespace(offset, input, tokens, IsExpanded, ref consumed);
                                // Unlike the count, the page value never stays with this field; it
                                // always ends the clause here.
                                if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                    (ContainingNode as SearchNode).RootNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                else
                                    ContainingNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                ParseResult = NodeKind.Link;
                                return true;
                            }
                            // At end of stream or in strict parse mode the trimmed rest of the
                            // input becomes the page value.
                            if (EndOfStream || QueryToken.Mode == QueryToken.ParseMode.Strict)
                            {
                                var o = QueryParser.DefaultNode.CreateNode();
                                o.Text = (offset > 0) ? input.Substring(offset).TrimEnd() : input.TrimEnd();
                                o.Offset = offset;
                                o.Kind = QueryToken.NodeKind.Value;
                                o.SetUpdateHandler(t =>
                                {
                                    pageValue = "";
                                    tailPhase = TailPhase.Operator;
                                    ContainingNode.OpeningTokens.Remove(t);
                                    RemoveTokenFrom(t);
                                });
                                tokens.Add(o);
                                pageValue = o.Text;
                                consumed += (o.Text).Length;
                                if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                    (ContainingNode as SearchNode).RootNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                else
                                    ContainingNode.AttachToken(o, this, (Depth == -1) ? 1 : Depth, previous);
                                ParseResult = NodeKind.Link;
                                return true;
                            }
                            errorPos = offset;
                            ParseResult = NodeKind.Item;
                            return false;
                        }
                    default:
                        ParseResult = NodeKind.Item;
                        return false;
                }
            }

            #endregion

            #region ToExpression

            /// <summary>
            /// The shorter overloads default parameter to null and withText to true before calling
            /// the full form.
            /// </summary>
            public override Expression ToExpression(Expression d, out string text)
            {
                return ToExpression(d, null, true, out text);
            }

            public override Expression ToExpression(Expression d, bool withText, out string text)
            {
                return ToExpression(d, null, withText, out text);
            }

            public override Expression ToExpression(Expression d, Expression parameter, out string text)
            {
                return ToExpression(d, parameter, true, out text);
            }

            /// <summary>
            /// Builds an expression that is true when the entity's FieldKey member is contained in
            /// the result of a FileTable method chosen by the take operator's symbol. The compiled
            /// inner query is that method's first argument; "first" adds the count, and "at page"
            /// adds the count minus one and the page value. An unknown symbol returns null with
            /// empty text.
            /// </summary>
            public override Expression ToExpression(Expression d, Expression parameter, bool withText, out string text)
            {
                // GetMethod below asks Contains for exactly PropertyType, so the field's property
                // type must match a Contains parameter on the method's return type.
                memberAccess = Expression.PropertyOrField(d, FieldKey);
                // FileTable is embedded as a constant, so the expression keeps the instance
                // assigned at the moment it was built.
                var Const = Expression.Constant(FileFilterGroup.FileTable, typeof(FileListView10.FileEntityQuery));
                switch (takeOperator.Symbol)
                {
                    case "take all":
                        {
                            // The method is looked up by name with GetMethod, which returns null
                            // when no public method has that name and throws
                            // AmbiguousMatchException when several do.
                            var TakeAll = typeof(FileListView10.FileEntityQuery).GetMethod("_1570942114");
                            var containsMethod = TakeAll.ReturnType.GetMethod("Contains", new Type[] { PropertyType });
                            // Result shape: FileTable.M(inner).Contains(d.FieldKey), with M the
                            // method found above and inner the compiled inner node.
                            var call = Expression.Call(Const, TakeAll, innerNode.ToExpression(d, parameter, withText, out var innerText));
                            var result = Expression.Call(call, containsMethod, memberAccess);
                            // Text nests formats: Value.Format wraps the inner query's text, and
                            // SelectedOperator.Format combines the field's resource label with
                            // that.
                            if (withText)
                                text = String.Format(SelectedOperator.Format, QueryParser.GetResourceString(ResourceKey, null), String.Format(Value.Format, innerText));
                            else
                                text = "";
                            return result;
                        }
                    case "first":
                        {
                            var firstMethod = typeof(FileListView10.FileEntityQuery).GetMethod("__865260250");
                            var containsMethod = firstMethod.ReturnType.GetMethod("Contains", new Type[] { PropertyType });
                            // The count becomes an Int32 constant, so the parse happens when the
                            // expression is built, not when it runs.
                            var __Value = Expression.Constant(Int32.Parse(firstValue));
                            var call = Expression.Call(Const, firstMethod, innerNode.ToExpression(d, parameter, withText, out var innerText), __Value);
                            var result = Expression.Call(call, containsMethod, memberAccess);
                            // For "first", takeOperator.Format wraps the clause text and receives
                            // the count constant as its second argument.
                            if (withText)
                                text = String.Format(takeOperator.Format, String.Format(SelectedOperator.Format,
                                QueryParser.GetResourceString(ResourceKey, null),
                                String.Format(Value.Format, innerText)), __Value);
                            else
                                text = "";
                            return result;
                        }
                    case "at page":
                        {
                            var pageMethod = typeof(FileListView10.FileEntityQuery).GetMethod("__869169311");
                            var containsMethod = pageMethod.ReturnType.GetMethod("Contains", new Type[] { PropertyType });
                            // The count is passed minus one and the page value as typed. Example:
                            // firstValue "10" and pageValue "3" produce constants 9 and 3.
                            var __FirstArg = Expression.Constant(Int32.Parse(firstValue) - 1);
                            var __WaitedArg = Expression.Constant(Int32.Parse(pageValue));
                            var call = Expression.Call(Const, pageMethod, innerNode.ToExpression(d, parameter, withText, out var innerText), __FirstArg, __WaitedArg);
                            var result = Expression.Call(call, containsMethod, memberAccess);
                            if (withText)
                            {
                                // The text is built in two steps: the take format with the count
                                // as typed, then the page format combining that text with
                                // pageValue.
                                text = String.Format(takeOperator.Format, String.Format(SelectedOperator.Format,
                                QueryParser.GetResourceString(ResourceKey, null),
                                String.Format(Value.Format, innerText)), firstValue);
                                text = String.Format(pageOperator.Format, text, pageValue);
                            }
                            else
                                text = "";

                            return result;
                        }
                }
                // Reached when the take symbol is none of the three cases above.
                text = "";
                return null;
            }


            #endregion

            #region Constructos, Clones

            #region Clone

            /// <summary>
            /// Copies only the constructor values; phases, chosen operators, typed values and the
            /// inner node start fresh in the copy, and ContainingNode is not carried over.
            /// </summary>
            public override FieldMeta Clone()
            {
                return new ReferencedContentField(ValueType, PropertyType, FieldKey, ResourceKey, DisplayName);
            }

            #endregion

            #region New

            /// <summary>
            /// Returns a bare instance with an empty key and no types; the group's constructor uses
            /// the five-argument form instead.
            /// </summary>
            public override FilterExpression CreateNode()
            {
                return new ReferencedContentField();
            }

            #endregion

            #region Ctors

            public ReferencedContentField()
            {
            }

            /// <summary>
            /// ValueType and PropertyType set the entity type and member type the field is compiled
            /// against, and fieldKey names that member.
            /// </summary>
            public ReferencedContentField(Type valueType, Type propertyType, String fieldKey, String resourceKey, String name)
            {
                ValueType = valueType;
                PropertyType = propertyType;
                FieldKey = fieldKey;
                ResourceKey = resourceKey;
                DisplayName = name;
            }

            #endregion

            #region ResourceKey

            protected string ResourceKey
            {
                get => resourceKey;
                set => resourceKey = value;
            }

            #endregion

            #endregion



            /// <summary>
            /// Steps of the Value-mode clause in the order CompleteTerm visits them; "take all"
            /// stops at Take and "first" at Count.
            /// </summary>
            public enum TermPhase
            {
                First,
                Take,
                Count,
                Next
            }

            /// <summary>
            /// Steps of the paging tail reached from TermPhase.Next.
            /// </summary>
            public enum TailPhase
            {
                Operator,
                Value
            }
        }

        #endregion




        #region Methods

        #region Ctor

        /// <summary>
        /// The parameterless form is not detached, so the "(" and "!" entries are added.
        /// </summary>
        public FileFilterGroup() : this(false)
        {
        }

        /// <summary>
        /// Builds the field list for this instance. FileSystemSyncView.IsInitialized chooses the
        /// entity type every criterion is typed against: FileSystemItem when set, AccessKeyEntry
        /// otherwise. Each FieldDescriptor pairs a key and a label with the node that parses that
        /// field's condition, and each node gets this group as ContainingNode.
        /// </summary>
        public FileFilterGroup(bool detached)
        {
            fieldEntries = new ObservableCollection<FieldDescriptor>();
            if (FileSystemSyncView.IsInitialized)
            {
                // dataEntityType records the same entity-type choice the descriptors below make.
                dataEntityType = typeof(FileSystemItem);
            }
            else
            {
                dataEntityType = typeof(AccessKeyEntry);
            }
            fieldEntries.Add(FileSystemSyncView.IsInitialized
            ? new FieldDescriptor("__390303800", "FileID",
                new FieldDescriptor2(typeof(FileSystemItem), typeof(String), "__390303800", "FileID", false, false) { ContainingNode = this })
                                                            : new FieldDescriptor("__390303800", "FileID", new FieldDescriptor2(typeof(AccessKeyEntry), typeof(String), "__390303800", "FileID", false, false) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1325259344", "NameOfFile",
                    new FieldDescriptor2(typeof(FileSystemItem), typeof(String), "__1325259344", "NameOfFile", false, false) { ContainingNode = this })
                                                            : new FieldDescriptor("__1325259344", "NameOfFile", new FieldDescriptor2(typeof(AccessKeyEntry), typeof(String), "__1325259344", "NameOfFile", false, false) { ContainingNode = this }));
            // FileSize parses typed values with Int64.Parse, which throws FormatException on
            // non-numeric text.
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__446967716", "FileSize",
                    new ComparisonNode(typeof(FileSystemItem), typeof(Int64), "__446967716", "FileSize", false, false, v => { return Int64.Parse(v); }) { ContainingNode = this })
                                                            : new FieldDescriptor("__446967716", "FileSize", (FieldMeta)(new ComparisonNode(typeof(AccessKeyEntry), typeof(Int64), "__446967716", "FileSize", false, false, v => { return Int64.Parse(v); }) { ContainingNode = this })));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1301504490", "FileExt",
                    new FieldDescriptor2(typeof(FileSystemItem), typeof(String), "__1301504490", "FileExt", true, false) { ContainingNode = this })
                                                            : new FieldDescriptor("__1301504490", "FileExt", (FieldMeta)(new FieldDescriptor2(typeof(AccessKeyEntry), typeof(String), "__1301504490", "FileExt", true, false) { ContainingNode = this })));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_1216886533", "HasBackup",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_1216886533", "HasBackup", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_1216886533", "HasBackup", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_1216886533", "HasBackup", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__945901087", "IsUptodate",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "__945901087", "IsUptodate", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("__945901087", "IsUptodate", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "__945901087", "IsUptodate", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_1826570197", "MimeType",
                    new FieldDescriptor2(typeof(FileSystemItem), typeof(String), "_1826570197", "MimeType", true, false) { ContainingNode = this })
                                                            : new FieldDescriptor("_1826570197", "MimeType", new FieldDescriptor2(typeof(AccessKeyEntry), typeof(String), "_1826570197", "MimeType", true, false) { ContainingNode = this }));
            // Date fields pass DateTimeKind.Utc to FieldCondition.
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1124629653", "CreateTime",
                    new FieldCondition(typeof(FileSystemItem), typeof(Nullable<DateTime>), "__1124629653", "CreateTime", true, true, DateTimeKind.Utc) { ContainingNode = this })
                                                            : new FieldDescriptor("__1124629653", "CreateTime", new FieldCondition(typeof(AccessKeyEntry), typeof(Nullable<DateTime>), "__1124629653", "CreateTime", true, true, DateTimeKind.Utc) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1539410377", "IsDirectory",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "__1539410377", "IsDirectory", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("__1539410377", "IsDirectory", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "__1539410377", "IsDirectory", true, true) { ContainingNode = this }));
            // FileExists is typed as plain Boolean, unlike the nullable flags around it.
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_1278711427", "FileExists",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Boolean), "_1278711427", "FileExists", false, false) { ContainingNode = this })
                                                            : new FieldDescriptor("_1278711427", "FileExists", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Boolean), "_1278711427", "FileExists", false, false) { ContainingNode = this }));
            // IsReadOnly uses the same text as both key and label.
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("IsReadOnly", "IsReadOnly",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Boolean), "IsReadOnly", "IsReadOnly", false, false) { ContainingNode = this })
                                                            : new FieldDescriptor("IsReadOnly", "IsReadOnly", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Boolean), "IsReadOnly", "IsReadOnly", false, false) { ContainingNode = this }));
            // VisitPriority parses with Int32.Parse, so non-numeric text throws FormatException.
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1911286021", "VisitPriority",
                    new ComparisonNode(typeof(FileSystemItem), typeof(Int32), "__1911286021", "VisitPriority", false, false, v => { return Int32.Parse(v); }) { ContainingNode = this })
                                                            : new FieldDescriptor("__1911286021", "VisitPriority", (FieldMeta)(new ComparisonNode(typeof(AccessKeyEntry), typeof(Int32), "__1911286021", "VisitPriority", false, false, v => { return Int32.Parse(v); }) { ContainingNode = this })));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__834638788", "IsArchive",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "__834638788", "IsArchive", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("__834638788", "IsArchive", (FieldMeta)(new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "__834638788", "IsArchive", true, true) { ContainingNode = this })));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1149270320", "IsCompressed",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "__1149270320", "IsCompressed", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("__1149270320", "IsCompressed", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "__1149270320", "IsCompressed", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_1906627346", "IsDevice",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_1906627346", "IsDevice", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_1906627346", "IsDevice", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_1906627346", "IsDevice", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1455719150", "IsEncrypted",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "__1455719150", "IsEncrypted", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("__1455719150", "IsEncrypted", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "__1455719150", "IsEncrypted", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_226531243", "IsHidden",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_226531243", "IsHidden", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_226531243", "IsHidden", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_226531243", "IsHidden", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1947635438", "IsNormal",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "__1947635438", "IsNormal", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("__1947635438", "IsNormal", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "__1947635438", "IsNormal", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__208263238", "IsNotContentIndexed",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "__208263238", "IsNotContentIndexed", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("__208263238", "IsNotContentIndexed", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "__208263238", "IsNotContentIndexed", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_575200213", "IsOffline",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_575200213", "IsOffline", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_575200213", "IsOffline", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_575200213", "IsOffline", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_685334087", "IsReparsePoint",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_685334087", "IsReparsePoint", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_685334087", "IsReparsePoint", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_685334087", "IsReparsePoint", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_258222084", "IsSparseFile",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_258222084", "IsSparseFile", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_258222084", "IsSparseFile", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_258222084", "IsSparseFile", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_1349288798", "IsSystem",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_1349288798", "IsSystem", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_1349288798", "IsSystem", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_1349288798", "IsSystem", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_1614066864", "IsTemporary",
                    new BoolColumnCriterion(typeof(FileSystemItem), typeof(Nullable<Boolean>), "_1614066864", "IsTemporary", true, true) { ContainingNode = this })
                                                            : new FieldDescriptor("_1614066864", "IsTemporary", new BoolColumnCriterion(typeof(AccessKeyEntry), typeof(Nullable<Boolean>), "_1614066864", "IsTemporary", true, true) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__2089201813", "LastAccess",
                    new FieldCondition(typeof(FileSystemItem), typeof(Nullable<DateTime>), "__2089201813", "LastAccess", true, true, DateTimeKind.Utc) { ContainingNode = this })
                                                            : new FieldDescriptor("__2089201813", "LastAccess", new FieldCondition(typeof(AccessKeyEntry), typeof(Nullable<DateTime>), "__2089201813", "LastAccess", true, true, DateTimeKind.Utc) { ContainingNode = this }));
            // LastStay parses with TryParse, so text that is not an Int64 gives null rather than
            // an exception.
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("__1918805074", "LastStay",
                    new ComparisonNode(typeof(FileSystemItem), typeof(Nullable<Int64>), "__1918805074", "LastStay", true, true, v =>
                    {
                        Int64 parsed;
                        if (Int64.TryParse(v, out parsed))
                            return parsed;
                        return null;
                    }) { ContainingNode = this })
                                                            : new FieldDescriptor("__1918805074", "LastStay", (FieldMeta)(new ComparisonNode(typeof(AccessKeyEntry), typeof(Nullable<Int64>), "__1918805074", "LastStay", true, true, v =>
                                                            {
                                                                Int64 parsed;
                                                                if (Int64.TryParse(v, out parsed))
                                                                    return parsed;
                                                                return null;
                                                            }) { ContainingNode = this })));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_380215588", "LastVisit",
                    new FieldCondition(typeof(FileSystemItem), typeof(Nullable<DateTime>), "_380215588", "LastVisit", true, true, DateTimeKind.Utc) { ContainingNode = this })
                                                            : new FieldDescriptor("_380215588", "LastVisit", new FieldCondition(typeof(AccessKeyEntry), typeof(Nullable<DateTime>), "_380215588", "LastVisit", true, true, DateTimeKind.Utc) { ContainingNode = this }));
            fieldEntries.Add(FileSystemSyncView.IsInitialized
                ? new FieldDescriptor("_1879829469", "LastWrite",
                    new FieldCondition(typeof(FileSystemItem), typeof(Nullable<DateTime>), "_1879829469", "LastWrite", true, true, DateTimeKind.Utc) { ContainingNode = this })
                                                            : new FieldDescriptor("_1879829469", "LastWrite", new FieldCondition(typeof(AccessKeyEntry), typeof(Nullable<DateTime>), "_1879829469", "LastWrite", true, true, DateTimeKind.Utc) { ContainingNode = this }));
            // FolderRef. has no criterion node; IsKnownOperator and FindOperator handle it as an
            // operator instead.
            fieldEntries.Add(new FieldDescriptor("__1966574269", "FolderRef.", null));
            // ReferencedContent is offered only when the static FileTable is already set at
            // construction; its field reads the member with the same key as FileID above.
            if (FileTable != null)
                fieldEntries.Add(FileSystemSyncView.IsInitialized
                    ? new FieldDescriptor("_905879255", "ReferencedContent", new ReferencedContentField(typeof(FileSystemItem), typeof(String), "__390303800", "_905879255", "ReferencedContent") { ContainingNode = this })
                                                            : new FieldDescriptor("_905879255", "ReferencedContent",
                                                                new ReferencedContentField(typeof(AccessKeyEntry), typeof(String), "__390303800", "_905879255", "ReferencedContent") { ContainingNode = this }));

            // Detached groups leave out the sub-expression and negation entries.
            if (!detached)
            {
                fieldEntries.Add(new FieldDescriptor("", "(", null) { Description = "Sub-expression" });
            }

            if (!detached)
            {
                fieldEntries.Add(new FieldDescriptor("", "!", null) { Description = "Not" });
            }

            // Entries is the shorter grammar that Grammar returns while a token is pending; when
            // not detached it holds only "(".
            Entries = new ObservableCollection<FieldDescriptor>();

            if (!detached)
                Entries.Add(new FieldDescriptor("", "(", null) { Description = "Sub-expression" });

            // IsDetached is set last, after both lists are complete.
            IsDetached = detached;
        }
        #endregion

        #region Members

        /// <summary>
        /// Full field list returned by Grammar when no token is pending.
        /// </summary>
        private ObservableCollection<FieldDescriptor> fieldEntries;

        /// <summary>
        /// Entity type chosen in the constructor.
        /// </summary>
        protected Type dataEntityType = null;

        #endregion

        #region FolderRef

        /// <summary>
        /// Lazily created by FindOperator; once set, CompileNode compiles through it.
        /// </summary>
        protected FolderRefNode FolderRef
        {
            get
            {
                return folderRef;
            }
            set
            {
                folderRef = value;
            }
        }

        private FolderRefNode folderRef = null;

        #endregion

        #region CreateNode

        /// <summary>
        /// New groups share this group's Context and are always built non-detached.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new FileFilterGroup() { Context = Context };
        }

        /// <summary>
        /// Like CreateNode, but also marks whether the child is a root.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new FileFilterGroup() { IsRoot = isRoot, Context = Context };
        }

        #endregion

        #region Grammar

        /// <summary>
        /// With &amp;&amp; binding tighter than ||, Entries is returned when an open token is
        /// pending, or when any token is pending and the group is not open; otherwise the full
        /// field list.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup)
                    return Entries;
                return fieldEntries;
            }
        }

        #endregion

        #region IsKnownOperator

        /// <summary>
        /// Only the "FolderRef." entry is treated as an operator.
        /// </summary>
        public override bool IsKnownOperator(String name)
        {
            return name == "FolderRef.";
        }

        #endregion

        #region FindOperator

        /// <summary>
        /// Creates the FolderRefNode on first request, rooted at this group, and returns the same
        /// node afterwards. Any other name gives null.
        /// </summary>
        public override FilterExpression FindOperator(String name)
        {
            switch (name)
            {
                case "FolderRef.":
                    if (FolderRef == null)
                    {
                        FolderRef = new FolderRefNode(true);
                        FolderRef.RootNode = this;
                    }

                    return FolderRef;
            }
            return null;
        }

        #endregion


        #region CompileNode

        /// <summary>
        /// Once a FolderRef exists it replaces First: d and, when given, parameter are both stepped
        /// into the same member before the folder node compiles against them, and the text is
        /// labelled with the FolderRef resource through MemberAccessFmt. Without one, First
        /// compiles the expression directly.
        /// </summary>
        public override Expression CompileNode(Expression d, Expression parameter, bool withText, out String text)
        {
            if (folderRef != null)
            {
                if (parameter != null)
                    parameter = Expression.PropertyOrField(parameter, "_232470418");
                String refText;
                Expression refExpression = folderRef.ToExpression(Expression.PropertyOrField(d, "_232470418"),
                    parameter, withText, out refText);
                text = withText ? String.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("FolderRef", null), refText) : "";
                return refExpression;
            }

            else
                return First.ToExpression(d, parameter, withText, out text);
        }

        #endregion


        /// <summary>
        /// Static and shared by every group and field: it decides at construction whether
        /// ReferencedContent is offered, supplies the inner query's node template, and is embedded
        /// in compiled expressions.
        /// </summary>
        public static FileListView10.FileEntityQuery FileTable = null;
        #endregion
    }
}
