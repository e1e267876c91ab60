/*
 * Parses and completes one sub-part of a time-entry query node, moving through PageMode states.
 * Depending on the mode, FindHits suggests completions and ParseToken consumes text into tokens
 * for a "." separator, a whole number from 0 to 999, or a zone name Ltc or Utc. The node sits
 * inside a containing SearchNode2, from which it takes Origin, Depth, IsActive and, while
 * attached, SecondaryBrush. When a zone is parsed it sets the container's IsLtcSelected through a
 * cast to TimeEntry. Each token it creates gets an update handler that resets some of this node's
 * state and drops the token from an OpeningTokens list and from ownedTokens. In Begin and End
 * modes both methods hand off to the base TrySearch or TryExpandAndNotify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Dynamic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    // Date Expressions

    public class PageRangeNode : SearchNode2
    {
        /// <summary>
        /// Order matters because TokenMode casts between PageMode and int: Begin=0, Prefix=1,
        /// Number=2, Unit=3, End=4. Setting TokenMode to 2 therefore selects Number. An int outside
        /// 0..4 is cast without a check, and FindHits then reaches no case and reports Item with
        /// false.
        /// </summary>
        public enum PageMode { Begin, Prefix, Number, Unit, End };
        /// <summary>
        /// A new node starts in Prefix. The PrimaryText setter and ResetToken move it to Begin once
        /// a primary text exists.
        /// </summary>
        public PageMode Mode = PageMode.Prefix;

        public override string PrimaryText
        {
            get
            {
                return base.PrimaryText;

            }
            set
            {
                // Assigning any non-null text, even "", selects Begin; assigning null goes back to
                // Prefix. The mode is set before the base setter runs.
                Mode = value != null ? PageMode.Begin : PageMode.Prefix;
                base.PrimaryText = value;
            }
        }

        /// <summary>
        /// Exposes Mode as an int to the base class with no range check, in both directions.
        /// </summary>
        public override int TokenMode
        {
            get
            {
                return (int)Mode;

            }
            set
            {
                Mode = (PageMode)value;

            }
        }


        public override FilterExpression Origin
        {
            get
            {
                // Uses the container's Origin if it has one, otherwise the container itself.
                // Tokens attached through Origin therefore land on the outermost node of the
                // chain. This requires a ContainingNode that is a SearchNode2.
                return (ContainingNode as SearchNode2).Origin != null ? (ContainingNode as SearchNode2).Origin : ContainingNode;
            }
            // Assignments are ignored because the value is always derived from the container.
            set
            {
                // NOP
            }
        }

        public override int Depth
        {
            // Depth always mirrors the container, so tokens this node attaches through Origin use
            // the container's depth. Writes are ignored.
            get { return (ContainingNode as SearchNode2).Depth; }
            set { /* NOP */ }
        }

        /// <summary>
        /// Holds a SecondaryBrush handler assigned while the node has no container. Once a
        /// container exists, the getter ignores this field.
        /// </summary>
        private ValueAssignedHandler detachedHandler = null;

        public override ValueAssignedHandler SecondaryBrush
        {
            get
            {
                // While attached, the container's handler is read and written, so this node and
                // its container share one handler.
                return (ContainingNode != null) ? ContainingNode.SecondaryBrush : detachedHandler;
            }
            set
            {
                if (ContainingNode != null)
                    ContainingNode.SecondaryBrush = value;
                else
                    detachedHandler = value;
            }
        }

        public override bool IsEnabled 
        {
            get 
            {
                // Always false, whatever the mode or state of the container.
                return false;
            }
        }

        public override bool IsActive
        {
            // Both directions forward to the container, so the node must be attached before
            // IsActive is used.
            get { return ContainingNode.IsActive; }
            set { ContainingNode.IsActive = value; }
        }

        /// <summary>
        /// True only while Mode is Number. FindHits and ParseToken refresh it on each call outside
        /// Begin and End.
        /// </summary>
        private bool isReadOnly = false;

        public override bool IsReadOnly
        {
            get { return isReadOnly; }
        }

        /// <summary>
        /// A new array on each read. The order Ltc, Utc decides which name First() picks in
        /// ParseToken when more than one matches.
        /// </summary>
        IEnumerable<string> ZoneNames { get { return new string[] { "Ltc", "Utc" }; } }

        /// <summary>
        /// "." comes first, then the zone names; Union also removes duplicates. Prefix completion
        /// uses this set because either a separator or a zone may follow.
        /// </summary>
        IEnumerable<string> SeparatorAndZoneNames { get { return new string[] { "." }.Union(ZoneNames); } }

        /// <summary>
        /// Filled by the Number branch of ParseToken, which also writes it when parsing fails. The
        /// number update handlers reset it to 0.
        /// </summary>
        public int parsedNumber = 0;

        /// <summary>
        /// Marks the given token and every token after it, in sorted order, as IsRequired, then
        /// removes the given token. With owned tokens [a, b, c] and token b, both b and c are
        /// marked and b is removed. A null token marks all of them, and the Remove call then has
        /// nothing to remove.
        /// </summary>
        public override void RemoveTokenFrom(QueryToken token)
        {
            bool found = (token == null);

            // The list is sorted first so that "after" follows QueryToken's own ordering and not
            // the order in which tokens were added.
            ownedTokens.Sort();
            foreach (QueryToken owned in ownedTokens)
            {
                if (!found && owned == token) found = true;
                if (found) owned.IsRequired = true;
            }

            // Finally remove the token 
            ownedTokens.Remove(token);
        }

        /// <summary>
        /// Builds a new PageRangeNode and copies this node's state into it with CopyStateTo, rather
        /// than sharing state.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            PageRangeNode node = new PageRangeNode();
            this.CopyStateTo(node);
            return node;
        }

        /// <summary>
        /// After the base reset, the mode is worked out again from PrimaryText, the same rule the
        /// PrimaryText setter uses.
        /// </summary>
        public override void ResetToken()
        {
            base.ResetToken();

            // Additional properties
            this.Mode = this.PrimaryText != null ? PageMode.Begin : PageMode.Prefix;
            // Writing TokenMode assigns the same value back to Mode through the cast, so the
            // int-facing property agrees with Mode.
            this.TokenMode = (int)this.Mode;
        }


        /// <summary>
        /// Produces completion candidates for query at position. It returns true when the text is
        /// acceptable or still incomplete, with ParseResult classifying the outcome, and false when
        /// nothing fits.
        /// </summary>
        public override bool FindHits(int position, string query, out List<QueryToken> Hits, out string hint)
        {
            // The boundary modes use the base search, passing true for Begin and false for End.
            if (this.Mode == PageMode.Begin || this.Mode == PageMode.End)
                return this.TrySearch(Mode == PageMode.Begin, position, query, out Hits, out hint);

            // Clears leftover messages from an earlier call, so a valid query leaves DisplayText
            // and hint empty.
            this.DisplayText = "";
            hint = "";

            // Updated before the Bracket early return, so IsReadOnly is correct even when no hits
            // are computed.
            this.isReadOnly = this.Mode == PageMode.Number;

            // In Bracket parse mode the node accepts any text and offers no candidates.
            if (QueryToken.Mode == QueryToken.ParseMode.Bracket)
            {
                Hits = null;
                return true;
            }

            switch (this.Mode)
            {
                // A separator or zone may follow. TryStripSuffix decides whether query is complete
                // and gives the stripped target for the exact comparison.
                case PageMode.Prefix:
                    {
                        string target;
                        bool isExact = QueryParser.TryStripSuffix(query, out target);

                        // Exact matching compares with target and is case-sensitive. Otherwise
                        // query must be a prefix, so empty text offers all three of ".", "Ltc" and
                        // "Utc".
                        IEnumerable<string> matches =
                            from s in this.SeparatorAndZoneNames
                            where (isExact ? s == target : s.StartsWith(query))
                            select s;

                        // No candidate at all: classified as Item and rejected.
                        if (matches.Count() == 0)
                        {
                            Hits = null;
                            this.ParseResult = NodeKind.Item;
                            return false;
                        }
                        else
                        {
                            Hits = new List<QueryToken>();

                            foreach (string name in matches)
                            {
                                // Each candidate becomes a Literal token at position, created from
                                // QueryParser.DefaultNode.
                                QueryToken token = QueryParser.DefaultNode.CreateNode();

                                token.Text = name;
                                token.Offset = position;
                                token.Kind = QueryToken.NodeKind.Literal;
                                Hits.Add(token);
                            }

                            // Several candidates, or a single one while in Quote mode, yield
                            // Folder. Exactly one candidate otherwise yields File. For example, a
                            // non-exact "U" matches only "Utc" and gives File, while "" gives
                            // Folder.
                            if (Hits.Count > 1 || Hits.Count == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote)
                                this.ParseResult = NodeKind.Folder;
                            else
                                this.ParseResult = NodeKind.File;
                        }

                        return true;
                    }

                // Expects a number followed by a separator. The search starts at index 0 of query,
                // not at position.
                case PageMode.Number:
                    {
                        Hits = new List<QueryToken>();

                        // Only the text before the separator becomes the candidate token, and the
                        // separator found is stored on it.
                        if (QueryParser.FindNextSeparator(0, query, out int separatorIndex, out string separator))
                        {
                            QueryToken token = QueryParser.DefaultNode.CreateNode();

                            token.Text = query.Substring(0, separatorIndex);
                            token.Offset = position;
                            token.Kind = QueryToken.NodeKind.Value;
                            token.Separator = separator;

                            Hits.Add(token);

                            // The value is accepted only if it parses after trimming and lies
                            // between 0 and 999. "999" gives File; "1000", "-1" or "x" give
                            // Section with the hint and the out-of-range text.
                            if (int.TryParse(token.Text.Trim(), out int number) && number >= 0 && number < 1000)
                            {
                                this.ParseResult = NodeKind.File;
                                return true;
                            }
                            else
                            {
                                this.ParseResult = NodeKind.Section;
                                hint = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MillisecValHint;
                                this.DisplayText = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ValueOutRange;
                                return false;
                            }
                        }
                        else
                        {
                            // With no separator yet the number is treated as unfinished: Folder,
                            // the hint and display text are set, and true is returned so typing
                            // can go on.
                            this.ParseResult = NodeKind.Folder;
                            hint = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MillisecValHint;
                            this.DisplayText = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ValueOutRange;
                            return true;
                        }
                    }

                // Only a zone name may follow here. The matching works like Prefix but ignores
                // case, so "utc" or "U" match "Utc".
                case PageMode.Unit: // Utc
                    {
                        string target;
                        bool isExact = QueryParser.TryStripSuffix(query, out target);

                        // Unlike Prefix, "." is not a candidate here, and the tokens created below
                        // are of kind Value rather than Literal.
                        IEnumerable<string> matches =
                            from s in this.ZoneNames
                            where (isExact ? s.ToLower() == target.ToLower() : s.ToLower().StartsWith(query.ToLower()))
                            select s;

                        if (matches.Count() == 0)
                        {
                            Hits = null;
                            this.ParseResult = NodeKind.Item;
                            return false;
                        }
                        else
                        {
                            Hits = new List<QueryToken>();

                            foreach (string name in matches)
                            {
                                QueryToken token = QueryParser.DefaultNode.CreateNode();

                                token.Text = name;
                                token.Offset = position;
                                token.Kind = QueryToken.NodeKind.Value;
                                Hits.Add(token);
                            }

                            if (Hits.Count > 1 || Hits.Count == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote)
                                this.ParseResult = NodeKind.Folder;
                            else
                                this.ParseResult = NodeKind.File;
                        }

                        return true;
                    }
            }

            // Reached when Mode has no case above, including an out-of-range TokenMode: the node
            // rejects the input as Item.
            this.ParseResult = NodeKind.Item;
            Hits = null;
            return false;
        }

        /// <summary>
        /// Consumes text starting at position and reports how many characters it used, which tokens
        /// it made, and an error position (-1 on success). A zone name is tried first in every
        /// non-boundary mode; only after that do the Prefix and Number modes try a separator or a
        /// number.
        /// </summary>
        public override bool ParseToken(int position, string text, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPosition)
        {
            // Locals that start as null on each call. Each lambda below is assigned when its
            // branch runs, so each token gets its own closure over this node.
            TokenHandler zoneHandler = null;
            TokenHandler separatorHandler = null;
            TokenHandler numberHandler = null;
            TokenHandler trailingNumberHandler = null;

            // Boundary modes delegate expansion to the base. The callback decides where each newly
            // added token is attached.
            if (this.Mode == PageMode.Begin || this.Mode == PageMode.End)
                return this.TryExpandAndNotify
                (
                   Mode == PageMode.Begin,
                   position,
                   text,
                   previous,
                   out consumed,
                   out tokens,
                   out errorPosition,
                   (QueryToken added, QueryToken next) =>
                       {
                           // In Begin mode new tokens are attached to this node with the level
                           // argument 1. In End mode they go to Origin at this node's Depth, one
                           // level up the tree.
                           if (Mode == PageMode.Begin)
                           {
                               this.AttachToken(added, this, 1, next);
                           }
                           else
                           {
                               // Sadly this makes the tree not a conventional tree.
                               // Indeed this violates the rule that a child cant access
                               // its grandparent.

                               Origin.AttachToken(added, this, Depth, next);
                           }
                       }
                );


            // Set before the zone check, so IsReadOnly reflects Number mode even when a zone name
            // is what gets parsed.
            isReadOnly = Mode == PageMode.Number;

            this.DisplayText = "";
            consumed = 0;
            errorPosition = -1;
            tokens = null;

            // Zone names are checked at position before anything that depends on the mode, so text
            // such as "Utc" is taken as a zone even in Prefix or Number mode.
            IEnumerable<string> matches =
                        from s in this.ZoneNames
                        where QueryParser.MatchAt(s, position, text)
                        select s;

            int matchCount = matches.Count();

            if (matchCount > 0)
            {
                tokens = new List<QueryToken>();
                // If the chain of three containers ends early, a RootToken is used instead of the
                // default node. The chain must reach at least two levels, or the property access
                // itself throws.
                QueryToken token
                    = (ContainingNode.ContainingNode.ContainingNode != null)
                            ? QueryParser.DefaultNode.CreateNode()
                            : new RootToken();

                token.Offset = position;
                token.Text = matches.First();
                token.Kind = QueryToken.NodeKind.Value;

                QueryToken handlerOwner = token;

                // When this token's update handler fires, the container is set back to
                // IsLtcSelected = true and the token is dropped from Origin's OpeningTokens and
                // from ownedTokens.
                if (zoneHandler == null) zoneHandler =
                    (QueryToken removed) =>
                    {
                        (ContainingNode as TimeEntry).IsLtcSelected = true;
                        this.Origin.OpeningTokens.Remove(removed);
                        this.RemoveTokenFrom(removed);
                    };

                handlerOwner.SetUpdateHandler(zoneHandler);



                // The zone token is visible only when parsed in Unit mode. When it is picked up in
                // Prefix or Number mode it is hidden.
                token.IsHidden = (Mode != PageMode.Unit);

                tokens.Add(token);
                // consumed counts the matched name and then any whitespace skipped after it. For
                // "Utc  " that is 3 plus the skipped spaces.
                consumed += matches.First().Length;

                // Whitespace after the name is skipped, and IsExpanded is passed to the helper.
                // The container's flag is then set from the match: true for "Ltc", false for
                // "Utc".
                QueryParser.SkipWhitespace(position, text, tokens, this.IsExpanded, ref consumed);

                (ContainingNode as TimeEntry).IsLtcSelected = matches.First() == "Ltc";

                // With no SecondaryText the zone belongs one level up. It is attached through
                // Origin at Depth, the container is marked active, and SecondaryBrush is called
                // with the zone text.
                if (this.SecondaryText == null)
                {
                    this.Origin.AttachToken(token, this, Depth, previous);
                    this.IsActive = true; // let's also invoke the function because now the value is written
                    // The handler may be missing; the call is skipped then, and the parse still
                    // succeeds.
                    if (this.SecondaryBrush != null)
                        this.SecondaryBrush(token.Text, false, tokens);
                }
                else
                {
                    // With SecondaryText present the zone token stays on this node, with level
                    // argument 4.
                    this.AttachToken(token, this, 4, previous);
                }

                return true;
            }
            else
            {

                // No zone name at position, so what the mode allows is tried next. Unit mode has
                // no case here and falls through to the rejection at the end.
                switch (this.Mode)
                {
                    case PageMode.Prefix:
                        {
                            // Only a single "." is accepted, and consumed grows by exactly 1
                            // before whitespace. position must index a character within text.
                            if (text[position] == '.')
                            {
                                tokens = new List<QueryToken>();
                                QueryToken token = QueryParser.DefaultNode.CreateNode();

                                token.Offset = position;
                                token.Text = ".";
                                // AllowsMatch is false on the separator, as it is on the number
                                // tokens below.
                                token.AllowsMatch = false;
                                token.Kind = QueryToken.NodeKind.Literal;

                                QueryToken handlerOwner = token;

                                // Firing this token's handler returns the node to Prefix and drops
                                // the token from this node's own OpeningTokens, not from Origin's.
                                if (separatorHandler == null) separatorHandler = 
                                    (QueryToken removed) =>
                                    {
                                        this.Mode = PageMode.Prefix;
                                        this.OpeningTokens.Remove(removed);
                                        this.RemoveTokenFrom(removed);
                                    };

                                handlerOwner.SetUpdateHandler(separatorHandler);

                                tokens.Add(token);
                                // After the dot and any following whitespace, the token is
                                // attached to this node with level argument 2 and the result is
                                // marked Link.
                                consumed += 1;

                                QueryParser.SkipWhitespace(position, text, tokens, ref consumed);
                                this.AttachToken(token, this, 2, previous);
                                this.ParseResult = NodeKind.Link;

                                return true;
                            }
                            else
                            {
                                // Any other character is an error at that exact position.
                                this.ParseResult = NodeKind.Item;
                                errorPosition = position;
                                return false;
                            }
                        }

                    case PageMode.Number:
                        {
                            tokens = new List<QueryToken>();

                            // The number runs from position up to the next separator. Unlike
                            // FindHits, the search starts at position.
                            if (QueryParser.FindNextSeparator(position, text, out int separatorIndex, out string separator))
                            {
                                QueryToken token = QueryParser.DefaultNode.CreateNode();

                                // Length is separatorIndex - position, so a separator directly at
                                // position gives an empty string, which fails to parse.
                                token.Text = text.Substring(position, separatorIndex - position); // Millisec

                                // The parsed value goes straight into parsedNumber, even when the
                                // range check below then rejects it.
                                bool parsed = int.TryParse(token.Text, out this.parsedNumber);

                                // Accepted range is 0 through 999. "abc" shows MillisecValHint,
                                // "1000" shows MillisecRangeSpec, and both give Section and false.
                                if (!parsed || this.parsedNumber < 0 || this.parsedNumber >= 1000)
                                {
                                    errorPosition = position;

                                    if (!parsed)
                                        this.DisplayText = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MillisecValHint;
                                    else
                                        this.DisplayText = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MillisecRangeSpec;

                                    this.ParseResult = NodeKind.Section;
                                    return false;
                                }

                                token.Offset = position;
                                token.Kind = QueryToken.NodeKind.Value;
                                token.AllowsMatch = false;

                                QueryToken handlerOwner = token;

                                // This handler resets parsedNumber to 0 and Mode to Prefix, then
                                // drops the token from this node's OpeningTokens and ownedTokens.
                                if (numberHandler == null) numberHandler =
                                    (QueryToken removed) =>
                                    {
                                        this.parsedNumber = 0;
                                        this.Mode = PageMode.Prefix;
                                        this.OpeningTokens.Remove(removed);
                                        this.RemoveTokenFrom(removed);
                                    };

                                handlerOwner.SetUpdateHandler(numberHandler);

                                tokens.Add(token);
                                // consumed uses the token's Size rather than the raw substring
                                // length. The token is then attached with level argument 3.
                                consumed += token.Size;

                                QueryParser.SkipWhitespace(position, text, tokens, this.IsExpanded, ref consumed);
                                this.AttachToken(token, this, 3, previous);
                                this.ParseResult = NodeKind.Link;

                                return true;
                            }
                            else
                            {
                                // Without a separator, a number is accepted only in Strict parse
                                // mode, where the rest of the text is taken as the final number.
                                if (QueryToken.Mode == QueryToken.ParseMode.Strict)
                                {
                                    QueryToken token = QueryParser.DefaultNode.CreateNode();

                                    // Trailing whitespace is trimmed off the rest of the text. For
                                    // example, "42  " gives "42" and parsedNumber 42.
                                    token.Text = position > 0
                                                                ? text.Substring(position).TrimEnd()
                                                                : text.TrimEnd();

                                    bool parsed = int.TryParse(token.Text, out this.parsedNumber);

                                    if (!parsed || this.parsedNumber < 0 || this.parsedNumber >= 1000)
                                    {
                                        errorPosition = position;

                                        if (!parsed)
                                            this.DisplayText = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MillisecValHint;
                                        else
                                            this.DisplayText = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MillisecRangeSpec;

                                        this.ParseResult = NodeKind.Section;
                                        return false;
                                    }

                                    token.Offset = position;
                                    token.Kind = QueryToken.NodeKind.Value;
                                    token.AllowsMatch = false;

                                    QueryToken handlerOwner = token;

                                    // Does the same as the number handler above, for a number that
                                    // ended the text.
                                    if (trailingNumberHandler == null) trailingNumberHandler =
                                        (QueryToken removed) =>
                                        {
                                            this.parsedNumber = 0;
                                            this.Mode = PageMode.Prefix;
                                            this.OpeningTokens.Remove(removed);
                                            this.RemoveTokenFrom(removed);
                                        };

                                    handlerOwner.SetUpdateHandler(trailingNumberHandler);

                                    tokens.Add(token);
                                    consumed += token.Size;

                                    QueryParser.SkipWhitespace(position, text, tokens, ref consumed);
                                    this.AttachToken(token, this, 3, previous);
                                    this.ParseResult = NodeKind.Link;

                                    return true;
                                }

                                // Outside Strict mode, a number with no separator after it is an
                                // error at position.
                                errorPosition = position;
                                this.ParseResult = NodeKind.Item;
                                return false;
                            }
                        }
                }
            }

            // Reached when the mode has no matching branch, such as Unit mode without a zone name.
            this.ParseResult = NodeKind.Item;
            return false;
        }

        /// <summary>
        /// Always throws, so this node is never turned into a LINQ expression directly.
        /// </summary>
        public override System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression source, System.Linq.Expressions.Expression ParameterExpr, bool isNegated, out string error)
        {
            throw new Exception("One should not invoke TimeEntry Output method");
        }
    }
}
