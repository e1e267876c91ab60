/*
 * Implements a value criterion that puts a list of predefined choices and an optional converter on
 * top of another FieldMeta held in Wrapped. Its modes, brushes, style, Context, LevelLimit,
 * ChildNode and Items all forward to Wrapped, so Wrapped must be set before they are used.
 * FindHits offers completions and ParseToken consumes text, and both switch on MatchMode. Literal
 * mode matches comparison operators from Items; Value mode matches Choices, longest first, or a
 * reference pattern built from FieldName. When nothing matches, a non-strict criterion hands the
 * text to Wrapped. ToExpression pushes the assigned Value, or failing that the pending reference
 * text, into Wrapped, which builds the expression.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;


    public class ValueCriterion<TValue> : FieldMeta
    {


        public ValueCriterion()
        {
        }


        /// <summary>
        /// allowFreeValue is stored inverted as IsStrict; Wrapped is not set here, so the caller
        /// must assign it before any forwarded member is touched.
        /// </summary>
        public ValueCriterion(Type dataType, Type fieldType, string fieldName, string name, bool isKey, bool isNullable, string[] choices, bool allowFreeValue)
        {
            this.dataType = dataType;
            this.FieldType = fieldType;
            this.FieldName = fieldName;
            this.Label = name;
            this.IsKey = isKey;
            this.IsNullable = isNullable;
            this.Choices = choices;
            this.IsStrict = !allowFreeValue;
        }


        /// <summary>
        /// The converter, when given, turns a matched choice's text into the TValue stored in
        /// Value.
        /// </summary>
        public ValueCriterion(Type dataType, Type fieldType, string fieldName, string name, bool isKey, bool isNullable, ValueResolver converter, string[] choices, bool allowFreeValue)
        {
            this.dataType = dataType;
            this.FieldType = fieldType;
            this.FieldName = fieldName;
            this.Label = name;
            this.IsKey = isKey;
            this.IsNullable = isNullable;
            this.Converter = converter;
            this.Choices = choices;
            this.IsStrict = !allowFreeValue;
        }


        /// <summary>
        /// These accessors dereference Wrapped directly, so with Wrapped null they throw
        /// NullReferenceException.
        /// </summary>
        public override QueryToken.NodeKind MatchMode
        {
            get { return this.Wrapped.MatchMode; }
            set { this.Wrapped.MatchMode = value; }
        }

        public override QueryToken.NodeKind WrappedMode
        {
            get { return this.Wrapped.WrappedMode; }
            set { this.Wrapped.WrappedMode = value; }
        }

        public override ValueAssignedHandler PrimaryBrush
        {
            get { return this.Wrapped.PrimaryBrush; }
            set { this.Wrapped.PrimaryBrush = value; }
        }

        public override ValueAssignedHandler SecondaryBrush
        {
            get { return this.Wrapped.SecondaryBrush; }
            set { this.Wrapped.SecondaryBrush = value; }
        }

        public override TokenHandler Style
        {
            get { return this.Wrapped.Style; }
            set { this.Wrapped.Style = value; }
        }

        public override bool IsHighlighted
        {
            get { return this.Wrapped.IsHighlighted; }
            set { this.Wrapped.IsHighlighted = value; }
        }

        public override bool IsSelected
        {
            get { return this.Wrapped.IsSelected; }
            set { this.Wrapped.IsSelected = value; }
        }

        public override RootToken Context
        {
            get { return this.Wrapped.Context; }
            set { this.Wrapped.Context = value; }
        }

        public override int LevelLimit
        {
            get { return this.Wrapped.LevelLimit; }
            set { this.Wrapped.LevelLimit = value; }
        }

        public override FilterExpression ChildNode
        {
            get { return this.Wrapped.ChildNode; }
            set { this.Wrapped.ChildNode = value; }
        }


        public override FieldMeta Clone()
        {
            // Passing !IsStrict back as allowFreeValue keeps strictness unchanged, and cloning
            // Wrapped keeps the copy's modes separate; Value and PendingText are not copied.
            return new ValueCriterion<TValue>(this.dataType, this.FieldType, this.FieldName, this.Label, this.IsKey, this.IsNullable, this.Converter, this.Choices, !this.IsStrict) { Wrapped = this.Wrapped.Clone() };
        }
        /// <summary>
        /// The new node gets a clone of Wrapped before Context is set, because Context is
        /// forwarded to it.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            // FieldName, Choices, Converter and strictness are left at their defaults on the new
            // node.
            return new ValueCriterion<TValue>() { Wrapped = this.Wrapped.Clone(), Context = this.Context };
        }

        public override System.Collections.ObjectModel.ObservableCollection<FilterOperator> Items
        {
            get { return this.Wrapped.Items; }
            // Assignments are ignored; the list always comes from Wrapped.
            set { }
        }

        private bool isStrict = false;
        public bool IsStrict { get { return this.isStrict; } set { this.isStrict = value; } }

        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(ValueCriterion<TValue>), new UIPropertyMetadata(""));
        public override string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ValueCriterion<TValue>), new UIPropertyMetadata(""));
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public static readonly DependencyProperty IsKeyProperty =
            DependencyProperty.Register("IsKey", typeof(bool), typeof(ValueCriterion<TValue>), new UIPropertyMetadata(false));
        public override bool IsKey
        {
            get { return (bool)GetValue(IsKeyProperty); }
            set { SetValue(IsKeyProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(TValue), typeof(ValueCriterion<TValue>), new UIPropertyMetadata(default(TValue)));
        public TValue Value
        {
            get { return (TValue)GetValue(ValueProperty); }
            // Setting the flag lets ToExpression tell an explicit value from the default(TValue)
            // the property starts with.
            set { valueAssigned = true; SetValue(ValueProperty, value); }
        }
        private bool valueAssigned = false;


        public override FilterExpression ContainingNode
        {
            get
            {
                return base.ContainingNode;
            }
            set
            {
                // Wrapped follows this node's container; the Wrapped setter does the same in the
                // other order, so either assignment order leaves both in step.
                base.ContainingNode = value;
                if (this.Wrapped != null)
                    this.Wrapped.ContainingNode = this.ContainingNode;
            }
        }
        private FieldMeta wrapped;
        public FieldMeta Wrapped
        {
            get
            {
                return this.wrapped;
            }
            set
            {
                this.wrapped = value;
                if (this.wrapped != null)
                {
                    this.wrapped.ContainingNode = this.ContainingNode;
                }
            }
        }


        /// <summary>
        /// Holds the text of a matched reference until ToExpression hands it to Wrapped; the
        /// removal handler clears it.
        /// </summary>
        public string PendingText = null;
        public ValueResolver Converter = null;

        /// <summary>
        /// Built lazily on first use from the FieldName of that moment; later FieldName changes do
        /// not rebuild it.
        /// </summary>
        private Regex valuePattern = null;

        private string[] choices;
        public string[] Choices
        {
            get => choices;
            set => choices = value;
        }

        public override void SetValue(object value)
        {
            this.Value = (TValue)value;
        }


        public override void ResetToken()
        {
            base.ResetToken();
            this.Wrapped.ResetToken();
        }

        /// <summary>
        /// Returns whether the text can continue here and lists candidate tokens in Hits;
        /// ParseResult records the kind of result for the caller.
        /// </summary>
        public override bool FindHits(int position, string text, out List<QueryToken> Hits, out string hint)
        {
            this.DisplayText = "";
            hint = "";
            // In bracket mode no completion is offered, but the text is still accepted.
            if (QueryToken.Mode == QueryToken.ParseMode.Bracket)
            {
                Hits = null;
                return true;
            }
            switch (this.MatchMode)
            {
                case QueryToken.NodeKind.Operator:
                    {
                        // Operator mode asks the containing node; a single hit switches to Literal
                        // so the next call looks up comparison operators.
                        bool found = this.ContainingNode.FindHits(position, text, out Hits, out hint);

                        if (found && Hits.Count == 1)
                            this.MatchMode = QueryToken.NodeKind.Literal;

                        this.ParseResult = NodeKind.Group;

                        return found;
                    }
                case QueryToken.NodeKind.Literal:
                    {
                        bool stripped;
                        string searchText;
                        // A stripped form is kept only if it is not a reserved word; when
                        // stripping leaves nothing, the whole text is checked instead.
                        stripped = QueryParser.TryStripSuffix(text, out searchText);
                        if (stripped)
                        {
                            if (searchText == "") stripped = !ReservedWords.Contains(text);
                            else stripped = !ReservedWords.Contains(searchText);
                        }

                        searchText = stripped ? searchText : text;

                        // Each operator is told whether the suffix was stripped, so it can match
                        // the text either way.
                        IEnumerable<FilterOperator> matches = this.Items.Where(candidate => candidate.Matches(searchText, stripped));
                        if (matches.Count() == 0)
                        {
                            Hits = null;
                            this.ParseResult = NodeKind.Item; return false;
                        }
                        else
                        {
                            Hits = new List<QueryToken>();

                            foreach (var op in matches)
                            {
                                QueryToken token = QueryParser.DefaultNode.CreateNode();

                                token.Text = op.Symbol;
                                token.Arguments = op.Aliases;

                                token.Offset = position;
                                token.Kind = QueryToken.NodeKind.Literal;
                                // Successor points back here so the next input is handled by this
                                // criterion.
                                token.Successor = this;

                                Hits.Add(token);
                            }

                            // Several hits, or a single hit in quote mode, are reported as Folder;
                            // a single hit otherwise is File.
                            if (
                                Hits.Count() > 1 ||
                                Hits.Count() == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote
                                )
                                this.ParseResult = NodeKind.Folder;
                            else
                                this.ParseResult = NodeKind.File;

                            return true;
                        }
                    }
                case QueryToken.NodeKind.Value:
                    {
                        IEnumerable<string> matches;
                        // Prefix matching is case-sensitive: with the encoding choices, "" gives
                        // three hits, "C" gives only Compressed, and "c" gives none, which a
                        // non-strict criterion passes on to Wrapped.
                        matches = this.Choices.Where(choice => choice.StartsWith(text));

                        Hits = new List<QueryToken>();

                        if (matches.Count() == 0)
                        {
                            if (this.IsStrict) { this.ParseResult = NodeKind.Item; return false; }
                            return this.Wrapped.FindHits(position, text, out Hits, out hint);
                        }

                        foreach (var item in matches)
                        {
                            QueryToken token = QueryParser.DefaultNode.CreateNode();

                            token.Text = item;

                            token.Offset = position;
                            token.Kind = QueryToken.NodeKind.Value;
                            // After a value the next input returns to the containing node.
                            token.Successor = this.ContainingNode;

                            Hits.Add(token);
                        }

                        if (Hits.Count() == 1)
                            this.ParseResult = NodeKind.File;
                        else
                        {
                            // The free-value hint appears only for non-strict criteria with blank
                            // text, numeric or string by TValue.
                            if (!this.IsStrict && text.Trim() == "")
                            {
                                if (typeof(TValue) != typeof(string))
                                    hint = Resources.StringResources.NumValNumExtHint;
                                else
                                    hint = Resources.StringResources.StrValNumExtHint;
                            }
                            this.ParseResult = NodeKind.Folder;
                        }

                        return true;
                    }
            }

            // Any other MatchMode yields no hits.
            this.ParseResult = NodeKind.Item;
            Hits = null;
            return false;
        }

        /// <summary>
        /// Consumes a token at position in text, reports the number of characters in consumed, and
        /// attaches the resulting token to the node tree.
        /// </summary>
        public override bool ParseToken(int position, string text, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPosition)
        {
            tokens = null;

            consumed = 0;
            DisplayText = "";
            errorPosition = -1;

            TokenHandler operatorRemoved = null;
            TokenHandler patternRemoved = null;
            TokenHandler choiceRemoved = null;
            switch (this.MatchMode)
            {
                case QueryToken.NodeKind.Operator:
                    {
                        // Operator mode is resolved through FindHits and the containing node;
                        // calling ParseToken in that mode throws.
                        throw new Exception("shouldn't call this branch.");
                    }
                case QueryToken.NodeKind.Literal:
                    {
                        // Keyed by symbol length so Last gives the longest match: with "<" and
                        // "<=" both matching "<=5", keys 1 and 2 are added and "<=" wins with 2
                        // characters consumed. Two matching symbols of equal length make Add throw
                        // ArgumentException.
                        var candidates = new SortedDictionary<int, FilterOperator>();

                        foreach (var op in this.Items)
                        {
                            if (QueryParser.MatchAt(op.Symbol, position, text))
                                candidates.Add(op.Symbol.Length, op);
                        }

                        if (candidates.Count > 0)
                        {
                            KeyValuePair<int, FilterOperator> longest = candidates.Last();

                            tokens = new List<QueryToken>();
                            QueryToken token = QueryParser.DefaultNode.CreateNode();

                            token.Offset = position;
                            token.Text = longest.Value.Symbol;
                            token.Kind = QueryToken.NodeKind.Literal;

                            // Removing the operator token clears the selected operator and
                            // restyles the token when Wrapped expects a literal.
                            if (operatorRemoved == null) operatorRemoved = (removed) =>
                          {
                              this.SelectedOperator = null;
                              OpeningTokens.Remove(removed);
                              RemoveTokenFrom(removed);

                              if (Style != null && this.WrappedMode == QueryToken.NodeKind.Literal)
                              {
                                  Style(removed);
                              }
                          };
                            token.SetUpdateHandler(operatorRemoved);

                            tokens.Add(token);

                            consumed = consumed + longest.Key;

                            QueryParser.SkipWhitespace(position, text, tokens, ref consumed);

                            this.SelectedOperator = longest.Value;

                            // Wrapped gets the same operator so the expression it builds uses it.
                            this.Wrapped.SelectedOperator = this.SelectedOperator;
                            // Symbols ending in "null" take no value, so their token attaches to
                            // the containing node, or to the root if that node is detached, at
                            // LevelLimit (1 when it is -1); others attach here at level 5.
                            if (!SelectedOperator.Symbol.EndsWith("null"))
                                AttachToken(token, this, 5, previous);
                            else
                            {
                                if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                    (ContainingNode as SearchNode).RootNode.AttachToken(token, this, LevelLimit == -1 ? 1 : LevelLimit, previous);
                                else
                                    ContainingNode.AttachToken(token, this, LevelLimit == -1 ? 1 : LevelLimit, previous);
                            }

                            this.ParseResult = NodeKind.Link;

                            return true;
                        }
                        // No full match: the text up to the next token becomes a prefix, and
                        // ParseResult is Folder if some symbol starts with it and Item if none
                        // does; the call always fails at position.
                        string prefix = QueryParser.ReadUntilToken(position, text, ref consumed);
                        var partialMatches = from item in this.Items where item.Symbol.StartsWith(prefix) select item;

                        if (partialMatches.Count() == 0)
                            this.ParseResult = NodeKind.Item;
                        else
                            this.ParseResult = NodeKind.Folder;

                        errorPosition = position; return false;
                    }
                case QueryToken.NodeKind.Value:
                    {
                        tokens = new List<QueryToken>();

                        // Longest choices are tried first, so a choice that is a prefix of a
                        // longer one cannot take its place.
                        var ordered = from choice in this.Choices orderby choice.Length descending select choice;
                        string matchedChoice = null;
                        if ((matchedChoice = (ordered.Where(candidate => QueryParser.MatchAt(candidate, position, text))).FirstOrDefault()) == null)
                        {
                            // With FieldName F, words such as "Rec.Other.F" or "Rec.F.Value"
                            // match: one or more dotted names, then F, then an optional ".Value".
                            if (this.valuePattern == null) this.valuePattern = new Regex(@"\b(?<n>\w+(?:\.\w+)*)\." + FieldName + @"(?<v>\.Value)?\b", RegexOptions.Compiled);

                            var word = QueryParser.ReadUntilToken(position, text, ref consumed);

                            var match = this.valuePattern.Match(word);

                            // The reference path is used only when the pattern matches and
                            // consumed exceeds word.Length − position; otherwise a strict
                            // criterion fails and a non-strict one lets Wrapped parse the text.
                            if (consumed <= (word.Length - position) || !match.Success)
                            {
                                if (this.IsStrict)
                                {
                                    this.ParseResult = NodeKind.Item; errorPosition = position;
                                    return false;
                                }
                                return this.Wrapped.ParseToken(position, text, previous, out consumed, out tokens, out errorPosition);
                            }
                            else
                            {
                                var token = QueryParser.DefaultNode.CreateNode();

                                token.Text = word; token.Offset = position;
                                token.Kind = QueryToken.NodeKind.Value;

                                // Removing the token undoes the reference: the pending text and
                                // value flag are cleared and MatchMode returns to Literal so an
                                // operator is expected again.
                                if (patternRemoved == null) patternRemoved = (removed) =>
                                {
                                    PendingText = null;
                                    valueAssigned = false;
                                    this.MatchMode = QueryToken.NodeKind.Literal;

                                    this.ContainingNode.OpeningTokens.Remove(removed); RemoveTokenFrom(removed);

                                    if (this.Style != null && this.WrappedMode == QueryToken.NodeKind.Value)
                                    {
                                        this.Style(removed);
                                    }
                                };
                                token.SetUpdateHandler(patternRemoved);
                                tokens.Add(token);

                                // ToExpression uses this text only when no Value has been
                                // assigned.
                                this.PendingText = word;

                                QueryParser.SkipWhitespace(position, text, tokens, IsExpanded, ref consumed);

                                if (this.ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                    (ContainingNode as SearchNode).RootNode.AttachToken(token, this, LevelLimit == -1 ? 1 : LevelLimit, previous);
                                else
                                    ContainingNode.AttachToken(token, this, LevelLimit == -1 ? 1 : LevelLimit, previous);

                                this.ParseResult = NodeKind.Link;

                                // Value is not updated on this path, so the brushes receive
                                // whatever Value already holds; the true argument marks the
                                // reference path, false is used for choices.
                                if (this.WrappedMode == this.MatchMode && PrimaryBrush != null)
                                    PrimaryBrush((object)this.Value, true, tokens);

                                if (SecondaryBrush != null)
                                    SecondaryBrush(this.Value, true, tokens);

                                return true;
                            }
                        }
                        else
                        {
                            var token = QueryParser.DefaultNode.CreateNode();

                            token.Text = matchedChoice;
                            token.Offset = position;
                            token.Kind = QueryToken.NodeKind.Value;

                            if (choiceRemoved == null) choiceRemoved = (removed) =>
                            {
                                this.Value = default(TValue);
                                valueAssigned = false;
                                this.MatchMode = QueryToken.NodeKind.Literal;

                                this.ContainingNode.OpeningTokens.Remove(removed); RemoveTokenFrom(removed);

                                if (this.Style != null && this.WrappedMode == QueryToken.NodeKind.Value)
                                {
                                    this.Style(removed);
                                }
                            };
                            token.SetUpdateHandler(choiceRemoved);

                            tokens.Add(token);

                            // The converter takes priority, then DateTime parsing; the final cast
                            // from the string succeeds only when TValue is string or object,
                            // otherwise it throws InvalidCastException.
                            if (this.Converter != null)
                                this.Value = (TValue)this.Converter(token.Text);
                            else if (typeof(TValue) == typeof(DateTime))
                                this.Value = (TValue)(object)DateTime.Parse(token.Text);
                            else
                                this.Value = (TValue)((object)token.Text);

                            // Consumed grows by the choice length, for example 10 for
                            // "Compressed", before trailing whitespace is skipped.
                            consumed = consumed + token.Text.Length;

                            QueryParser.SkipWhitespace(position, text, tokens, IsExpanded, ref consumed);

                            if (this.ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                (ContainingNode as SearchNode).RootNode.AttachToken(token, this, LevelLimit == -1 ? 1 : LevelLimit, previous);
                            else
                                ContainingNode.AttachToken(token, this, LevelLimit == -1 ? 1 : LevelLimit, previous);

                            this.ParseResult = NodeKind.Link;

                            // Both brushes run after the token is attached and Value has been set
                            // from the choice.
                            if (this.WrappedMode == this.MatchMode && PrimaryBrush != null)
                                PrimaryBrush((object)this.Value, false, tokens);

                            if (SecondaryBrush != null)
                                SecondaryBrush(this.Value, false, tokens);

                            return true;
                        }
                    }
            }

            this.ParseResult = NodeKind.Item;

            return false;
        }


        /// <summary>
        /// The shorter overloads default parameterExpr to null and withText to true.
        /// </summary>
        public override System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression source, out string description)
        {
            return this.ToExpression(source, null, true, out description);
        }


        public override System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression source, bool withText, out string description)
        {
            return this.ToExpression(source, null, withText, out description);
        }


        public override System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression source, System.Linq.Expressions.Expression parameterExpr, out string description)
        {
            return this.ToExpression(source, parameterExpr, true, out description);
        }


        public override System.Linq.Expressions.Expression ToExpression(System.Linq.Expressions.Expression source, System.Linq.Expressions.Expression parameterExpr, bool withText, out string description)
        {
            // An assigned Value takes priority over pending reference text; when neither is
            // present, Wrapped builds its expression from whatever value it already holds.
            if (this.valueAssigned)
                this.Wrapped.SetValue(this.Value);
            else if (this.PendingText != null)
                this.Wrapped.SetValue(this.PendingText);
            return this.Wrapped.ToExpression(source, parameterExpr, withText, out description);
        }

    }
}
