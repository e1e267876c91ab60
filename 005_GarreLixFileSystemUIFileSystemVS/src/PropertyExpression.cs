using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
    {
    /// <summary>
    /// Predicate that tests a reference property of an entity against null.
    /// </summary>
	public class PropertyExpression : FieldMeta
		{
        /// <summary>
        /// Parameterless form used by CreateNode; it leaves Items empty and nullValue null, so a
        /// node made this way offers no null-test operators until its fields are set.
        /// </summary>
        public PropertyExpression() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entityType">Type of the entity being filtered (i.e., the type on which the filter is being applied)</param>
        /// <param name="fieldType">The type of the filter field</param>
        /// <param name="fieldName">Name of the field being filtered (by this predicate object)</param>
        /// <param name="name">Field name for user display</param>
        /// <param name="isKey">Indicates whether this field can accept explicit null/empty values. 
        /// User can enter/specify a null/empty value for the search field if true. </param>
        /// <param name="nullable">Indicates whether this filter's field is nullable</param>
        public PropertyExpression(Type entityType, Type fieldType, string fieldName, string name, bool isKey, bool nullable)
            {
            TargetType = entityType;
            FieldType = fieldType;
            FieldName = fieldName;
            DisplayName = name;
            this.IsKey = isKey;
            this.IsNullable = nullable;

            // Only key fields get the null-test operators; for a non-key field Items stays empty,
            // so FindHits and ParseToken in Literal mode find nothing to match.
            if (this.IsKey)
                {
                foreach (var i in NullableOperators) items.Add(i);

                nullValue = null;
                }
            }

        /// <summary>
        /// The copy is rebuilt from the constructor arguments plus Context, so parse state such as
        /// CurrentOperator, Mode and any Items added after construction is not carried over.
        /// </summary>
        public override FieldMeta Clone()
            {
            return new PropertyExpression(TargetType, FieldType, FieldName, DisplayName, IsKey, IsNullable) { Context = Context };
            }

        public override FilterExpression CreateNode()
            {
            return new PropertyExpression() { Context = Context };
            }


        /// <summary>
        /// Filled from NullableOperators in the constructor when IsKey is set; the setter replaces
        /// the whole collection rather than its contents.
        /// </summary>
        ObservableCollection<FilterOperator> items = new ObservableCollection<FilterOperator>();
        /// <summary>
        /// Optional values meant for enumerated fields.
        /// </summary>
        public override ObservableCollection<FilterOperator> Items
            {
            get { return items; }
            set { items = value; }
            }

        /// <summary>
        /// Name of the field in the target entity type that is to be filtered against.
        /// </summary>
        public override string FieldName
            {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
            }

        /// <summary>
        /// User-friendly name meant for display (UI, error messages, etc).
        /// </summary>
        public string DisplayName
            {
            get { return (string)GetValue(DisplayNameProperty); }
            set { SetValue(DisplayNameProperty, value); }
            }

        /// <summary>
        /// Indicates whether the field (or property) may be null/empty
        /// </summary>
        public override bool IsKey
            {
            // IsKey is stored in the dependency property registered under the field name
            // IsExpandedProperty; both names refer to the same value.
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
            }

        /// <summary>
        /// Sets the value of the predicate's target field, the field being filtered.
        /// </summary>
        /// <param name="val">The object value</param>
        public override void SetValue(object val)
            {

            }
        /// <summary>
        /// Indicates whether the value matches this predicate
        /// </summary>
        /// <param name="cursorPosition">The expression's index within the search string.</param>
        /// <param name="val">The string to match against this predicate's target</param>
        /// <param name="Hits">Populated with the key predicates (or fields) that most closly match the specified value</param>
        /// <param name="matchString">Specifies the substring that matches the field.</param>
        /// <returns>True if a match will be found if the field is executed.</returns>
        /// <returns>False, otherwise.</returns>
        public override bool FindHits(int cursorPosition, string val, out List<QueryToken> Hits, out string matchString)
            {
            // FindHits proposes completions for the text at the cursor without consuming it;
            // ParseToken is the method that commits tokens.
            DisplayText = "";

            matchString = "";

            // In bracket mode every input counts as a match and Hits is null, so callers must
            // check Hits before use.
            if(QueryToken.Mode == QueryToken.ParseMode.Bracket)
                {
                Hits = null;
                return true;
                }

            switch(Mode)
                {
                case QueryToken.NodeKind.Operator:
                    // Operator mode hands matching to the containing node; one unique hit switches
                    // this node to Literal so the next call matches the operator symbols here.
                    bool res = ContainingNode.FindHits(cursorPosition, val, out Hits, out matchString);
                    if(res)
                        if(Hits.Count == 1)
                            Mode = QueryToken.NodeKind.Literal;

		            ParseResult = NodeKind.Group;
                    return res;

                case QueryToken.NodeKind.Literal:
                string stripped;
                // A trailing separator such as "ABC." strips to "ABC"; the stripped text (or the
                // raw text when nothing remains) is kept as a suffix match only if TopLevel does
                // not list it.
                bool hasSuffix = QueryParser.TryStripSuffix(val, out stripped);

                if (hasSuffix)
                    if (stripped == "")
                        hasSuffix = !TopLevel.Contains(val);
                    else
                        hasSuffix = !TopLevel.Contains(stripped);

                string searchText = hasSuffix ? stripped : val;

                var matches =
                    from s in items
                    where
                        // if the string had a trailing separator, i.e., "ABC." then don't return any entries here unless there are sub-entries
                        // at a lower level. This is because TopLevel contains all of the entries to be filtered.
                        // whether or not the entry has any subentries is determined elsewhere.
                        s.Matches(searchText, hasSuffix)
                    select s;

                // Count() and the later foreach each run the deferred query over items again.
                if(matches.Count() == 0)
                    {
                    Hits = null;
			        ParseResult = NodeKind.Item;
                    return false;
                    }

                Hits = new List<QueryToken>();
                foreach(var m in matches)
                    {
                    var d = QueryParser.DefaultNode.CreateNode();
                    d.Text = m.Symbol;
                    d.Arguments = m.Aliases;
                    d.Offset = cursorPosition;
                    d.Kind = QueryToken.NodeKind.Literal;
                    d.Successor = this;
                    Hits.Add(d);
                    }

                // Several hits, or one hit while inside quotes, still leave the choice open
                // (Folder); a single unquoted hit is final (File).
                if (Hits.Count > 1 || (Hits.Count == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote))
			        ParseResult = NodeKind.Folder;
                else
			        ParseResult = NodeKind.File;
                return true;

                // Value mode completes against Values, which holds only "null"; input is
                // lower-cased, so "NU" matches while "x" fails.
                case QueryToken.NodeKind.Value:
                Hits = new List<QueryToken>();
				var hits =
					from s in Values
					where
					    s.StartsWith(val.ToLower())
					select s;

                // On this failure Hits is an empty list, not null as in the other failure paths.
                if(hits.Count() == 0)
                    {
			        ParseResult = NodeKind.Item;
                    return false;
                    }

                foreach(var m in hits)
                    {
                    var q = QueryParser.DefaultNode.CreateNode();
                    q.Text = m;
                    q.Offset = cursorPosition;
                    q.Kind = QueryToken.NodeKind.Value;
                    // Value hits chain back to the containing node, whereas literal hits chain to
                    // this node.
                    q.Successor = ContainingNode;
                    Hits.Add(q);
                    }

                if (Hits.Count == 1)
			        ParseResult = NodeKind.File;
                else
			        ParseResult = NodeKind.Folder;

                return true;
                }

		ParseResult = NodeKind.Item;
        Hits = null;
        return false;
        }
        /// <summary>
        /// Indicates whether this predicate matches the string being specified.
        /// </summary>
        /// <param name="cursorPosition">Indicates the position of the end of the field expression within the search string.</param>
        /// <param name="text">The string value.</param>
        /// <param name="tokens">Populated with all of the key predicate operators (or predicates) that were matched by text.</param>
        /// <returns></returns>
        public override bool ParseToken(int cursorPosition, string text, QueryToken pred, out int consumed, out List<QueryToken> tokens, out int unresolvedAt)
            {
			DisplayText = "";

            consumed = 0;
            unresolvedAt = -1;
            tokens = null;

            switch(Mode)
                {
                case QueryToken.NodeKind.Operator:

				throw new Exception("shouldn't call this branch.");

                case QueryToken.NodeKind.Literal:

                // Keyed by symbol length, so two symbols of equal length matching at the cursor
                // make Add throw; Last() picks the longest, e.g. "is not null" wins over "is null"
                // where both match.
                SortedDictionary<int, FilterOperator> result = new SortedDictionary<int, FilterOperator>();
                foreach (var i in items)
                    {
                    if (QueryParser.MatchAt(i.Symbol, cursorPosition, text))
                        result.Add(i.Symbol.Length, i);
                    }

                if (result.Count > 0)
                    {
                    var match = result.Last();
                    tokens = new List<QueryToken>();
                    var rtn = QueryParser.DefaultNode.CreateNode();
                    rtn.Offset = cursorPosition;
                    rtn.Text = match.Value.Symbol;
                    rtn.Kind = QueryToken.NodeKind.Literal;
                    // Runs when the operator token is removed: it clears the chosen operator so
                    // ToExpression cannot be called with a stale one, and detaches the token.
                    rtn.SetUpdateHandler(delegate(QueryToken removed)
                        {
                        CurrentOperator = null;
						OpeningTokens.Remove(removed);
                        RemoveTokenFrom(removed);
                        if (Style != null && WrappedMode == QueryToken.NodeKind.Literal)
                            Style(removed);
                        });
                    tokens.Add(rtn);

                    // consumed starts at 0, so after this it is the symbol length plus any
                    // whitespace SkipWhitespace adds.
                    consumed = consumed + match.Key;

                    QueryParser.SkipWhitespace(cursorPosition, text, tokens, ref consumed);

                    CurrentOperator = match.Value;
                    // Operators ending in "null" attach to the containing node (or the root of a
                    // detached node) at LevelLimit, defaulting to 1 when it is -1; other operators
                    // attach to this node at level 5.
                    if (!CurrentOperator.Symbol.EndsWith("null"))
                        AttachToken(rtn, this, 5, pred);
                    else
                        {
                        if(ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                            (ContainingNode as SearchNode).RootNode.AttachToken(rtn, this, LevelLimit == -1 ? 1 : LevelLimit, pred);
                        else
                            ContainingNode.AttachToken(rtn, this, LevelLimit == -1 ? 1 : LevelLimit, pred);
                        }

                    ParseResult = NodeKind.Link;
                    return true;
                    }

                // No full operator at the cursor: read up to the next token and report Folder if
                // it is a prefix of some operator, so the caller can offer completions;
                // unresolvedAt marks where parsing stopped.
                string prefix = QueryParser.ReadUntilToken(cursorPosition, text, ref consumed);

                var candidates =
                    from s in items
                    where
                        s.Symbol.StartsWith(prefix)
                    select s;

                if (candidates.Count() == 0)
                    ParseResult = NodeKind.Item;
                else
                    ParseResult = NodeKind.Folder;

				unresolvedAt = cursorPosition;

			return false;

                case QueryToken.NodeKind.Value:

                tokens = new List<QueryToken>();

				var enumValues =
					from s in Values
					where
					    QueryParser.MatchAt(s, cursorPosition, text)
					select s;

                if (enumValues.Count() == 0)
                    {
                    // Built once and cached with the FieldName in place at that time; it matches a
                    // dotted path ending in the field name with an optional ".Value", e.g.
                    // "a.b.<FieldName>.Value".
                    if (fieldNameRegex == null)
                        fieldNameRegex = new Regex(@"\b(?<n>\w+(?:\.\w+)*)\."
                        + FieldName + @"(?<v>\.Value)?\b"
                        , RegexOptions.Compiled);

                    string fieldText = QueryParser.ReadUntilToken(cursorPosition, text, ref consumed);

                    var mm = fieldNameRegex.Match(fieldText);

                    // Accepts the field reference only when the read text fits the field pattern
                    // and ReadUntilToken advanced consumed past the stated bound.
                    if (consumed > fieldText.Length - cursorPosition && mm.Success)
                    {
                    var fieldToken = QueryParser.DefaultNode.CreateNode();
                    fieldToken.Text = fieldText;
                    fieldToken.Offset = cursorPosition;
                    fieldToken.Kind = QueryToken.NodeKind.Value;
                    fieldToken.SetUpdateHandler(delegate(QueryToken removed)
                        { 
                        // Removing a value token sends this node back to Literal mode so the
                        // operator can be typed again.
                        Mode = QueryToken.NodeKind.Literal; 
                        ContainingNode.OpeningTokens.Remove(removed);
                        RemoveTokenFrom(removed);
                        if (Style != null && WrappedMode == QueryToken.NodeKind.Value)
                            Style(removed);
                        });
                    tokens.Add(fieldToken);

                    QueryParser.SkipWhitespace(cursorPosition, text, tokens, IsExpanded, ref consumed);

                    if(ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                        (ContainingNode as SearchNode).RootNode.AttachToken(fieldToken, this, LevelLimit == -1 ? 1 : LevelLimit, pred);
                    else
                        ContainingNode.AttachToken(fieldToken, this, LevelLimit == -1 ? 1 : LevelLimit, pred);

                    ParseResult = NodeKind.Link;
                    return true;
                    }
                    else
                        {
                        ParseResult = NodeKind.Item;
                        unresolvedAt = cursorPosition;
                        return false;
                        }
                    }

                // A unique value is taken as typed; Values has one entry, so more than one match
                // cannot occur and the Folder result below is only a fallback.
                if (enumValues.Count() == 1)
                    {
                    var valueToken = QueryParser.DefaultNode.CreateNode();
                    valueToken.Text = enumValues.First();
                    valueToken.Offset = cursorPosition;
                    valueToken.Kind = QueryToken.NodeKind.Value;
                    valueToken.SetUpdateHandler(delegate(QueryToken removed)
                        { 
                        Mode = QueryToken.NodeKind.Literal; 
                        ContainingNode.OpeningTokens.Remove(removed);
                        RemoveTokenFrom(removed);
                        if (Style != null && WrappedMode == QueryToken.NodeKind.Value)
                            Style(removed);
                        });
                    tokens.Add(valueToken);

                    consumed = consumed + valueToken.Text.Length;

                    QueryParser.SkipWhitespace(cursorPosition, text, tokens, IsExpanded, ref consumed);

                    if(ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                        (ContainingNode as SearchNode).RootNode.AttachToken(valueToken, this, LevelLimit == -1 ? 1 : LevelLimit, pred);
                    else
                        ContainingNode.AttachToken(valueToken, this, LevelLimit == -1 ? 1 : LevelLimit, pred);

                    ParseResult = NodeKind.Link;
                    return true;
                    }

				ParseResult = NodeKind.Folder;
                unresolvedAt = cursorPosition;

                    return false;
                }

        ParseResult = NodeKind.Item;
        return false;
        }
        /// <summary>
        /// Gets the current field value, as an Expression.
        /// </summary>
        /// <param name="d">The parameter expression</param>
        /// <param name="p">The participating parameter variable</param>
        /// <param name="description">Specifies the description of the expression for display</param>
        /// <returns>An equality (or inequality) test of the field against null.</returns>
        public override Expression ToExpression(Expression d, out string description)
            {
            return ToExpression(d, null, true, out description);
            }
        public override Expression ToExpression(Expression d, bool describe, out string description)
            {
            return ToExpression(d, null, describe, out description);
            }
        public override Expression ToExpression(Expression d, Expression p, out string description)
            {
            return ToExpression(d, p, true, out description);
            }
        /// <summary>
        /// Needs CurrentOperator set by ParseToken; it throws if it is null. Only the exact symbol
        /// "is null" yields an equality test, and every other operator yields an inequality test
        /// against null. p is ignored.
        /// </summary>
        public override Expression ToExpression(Expression d, Expression p, bool describe, out string description)
            {
            // GetProperty returns null if FieldName is not a public property of TargetType, and
            // MakeMemberAccess then throws; FieldName must be the CLR property name.
            PropertyInfo pi = TargetType.GetProperty(FieldName);

            memberAccess = Expression.MakeMemberAccess(d, pi);

            // Typing the constant as FieldType lets Equal/NotEqual compare a reference property
            // with null without a type mismatch.
            ConstantExpression ce = Expression.Constant(nullValue, FieldType);
            
            Expression tryit;
            if (CurrentOperator.Symbol == "is null")
                tryit = Expression.Equal(memberAccess, ce);
            else
                tryit = Expression.NotEqual(memberAccess, ce);

            description = describe ? string.Format(CurrentOperator.Format, QueryParser.GetResourceString(FieldName, null)) : "";

            return tryit;
            }

        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register("FieldName", typeof(string), typeof(PropertyExpression), new UIPropertyMetadata(""));
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(PropertyExpression), new UIPropertyMetadata(""));
        /// <summary>
        /// Registered under the CLR name "IsKey" and backing the IsKey property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsKey", typeof(bool), typeof(PropertyExpression), new UIPropertyMetadata(false));

        object nullValue = null;

        /// <summary>
        /// The literal set offered in Value mode; entries must be lower case because the input is
        /// lower-cased before the StartsWith test.
        /// </summary>
        string[] Values = { @"null" };

        Regex fieldNameRegex = null;
        MemberExpression memberAccess = null;
		}
    }
