/*
 * Represents one typed field in the query language: a comparison between a record property and a
 * value, kept in WPF dependency properties so it can be bound. TryMatch and TryComplete parse in
 * three modes set from outside. The operator mode defers to the containing node. The literal mode
 * matches a comparison symbol and sets SelectedOperator. The value mode hands parsing to a
 * ConditionEvaluator. ToExpression then reads SelectedOperator and the evaluator's value to build
 * a binary or null-test expression, plus display text from the operator's format. TryComplete must
 * have chosen an operator before ToExpression is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Each instance holds its own operator list, value parser and selected operator, so the
    /// grammar copies them with Clone or CreateNode rather than sharing them.
    /// </summary>
    public class FieldCondition : FieldMeta
    {
        // Using a DependencyProperty as the backing store for FieldName.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(FieldCondition), new UIPropertyMetadata(""));

        public override string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Label.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(FieldCondition), new UIPropertyMetadata(""));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HasOptions.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HasOptionsProperty =
            DependencyProperty.Register("HasOptions", typeof(bool), typeof(FieldCondition), new UIPropertyMetadata(false));

        public override bool HasOptions
        {
            get { return (bool)GetValue(HasOptionsProperty); }
            set { SetValue(HasOptionsProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ValueText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ValueTextProperty =
            DependencyProperty.Register("ValueText", typeof(string), typeof(FieldCondition), new UIPropertyMetadata(null));

        public string ValueText
        {
            get { return (string)GetValue(ValueTextProperty); }
            set { SetValue(ValueTextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DateValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DateValueProperty =
            DependencyProperty.Register("DateValue", typeof(DateTime), typeof(FieldCondition), new UIPropertyMetadata(new DateTime()));

        /// <summary>
        /// Created in both constructors, so the value stage and ToExpression can rely on it
        /// being set.
        /// </summary>
        private ConditionEvaluator filterControl;

        // indicates what the format of timestamps will be.
        private System.DateTimeKind dateTimeKind = System.DateTimeKind.Unspecified;

        /// <summary>
        /// The six comparison symbols every instance starts with. The constructor appends
        /// OptionalOperators when HasOptions is true.
        /// </summary>
        private ObservableCollection<FilterOperator> _expressions = new ObservableCollection<FilterOperator>(new FilterOperator[]
        {
            FilterOperator.Create(">"),
            FilterOperator.Create(">="),
            FilterOperator.Create("<"),
            FilterOperator.Create("<="),
            FilterOperator.Create("=="),
            FilterOperator.Create("!=")
        });

        /// <summary>
        /// Right-hand side used by the operators whose symbol ends in "null". It stays null, and
        /// ToExpression types it as FieldType.
        /// </summary>
        private object nullValue = null;

        /// <summary>
        /// Cached from the last ToExpression call. It is rebuilt on every call, so it always
        /// refers to the most recent parameter.
        /// </summary>
        private MemberExpression memberAccess = null;

        public DateTime DateValue
        {
            get { return (DateTime)GetValue(DateValueProperty); }
            set { SetValue(DateValueProperty, value); }
        }

        /// <summary>
        /// Unboxes to DateTime, so any other boxed type throws InvalidCastException and a null
        /// argument throws NullReferenceException.
        /// </summary>
        public override void SetValue(object val)
        {
            DateValue = (DateTime)val;            
        }

        /// <summary>
        /// Setting this replaces the list that TryMatch, TryComplete and the constructor's optional
        /// additions work on.
        /// </summary>
        public override ObservableCollection<FilterOperator> Options
        {
            get { return _expressions; }
            set { _expressions = value; }
        }

        /// <summary>
        /// Used by CreateNode. DataContextType, FieldName and FieldType stay unset, so
        /// ToExpression cannot run on this instance until they are filled in.
        /// </summary>
        public FieldCondition()
        {
            filterControl = new ConditionEvaluator();
        }

        /// <summary>
        /// Stores the binding data and gives the value parser the same DateTimeKind, so parsed
        /// timestamps and the field agree on kind.
        /// </summary>
        public FieldCondition(Type dataContextType, Type fieldType,
            string fieldName, string fieldDisplayName, bool hasOptions, bool isEnumeration, DateTimeKind dateTimeKind)
        {            
            DataContextType = dataContextType;
            FieldType = fieldType;
            FieldName = fieldName;
            Label = fieldDisplayName;
            HasOptions = hasOptions;
            IsEnumeration = isEnumeration;
            this.dateTimeKind = dateTimeKind;
            filterControl = new ConditionEvaluator(dateTimeKind);
            // Optional operators are appended after the six defaults, so they come later in
            // TryMatch's candidate order.
            if (HasOptions)
            {                
                foreach (FilterOperator e in OptionalOperators)
                {
                    _expressions.Add(e);
                }
                nullValue = null;
            }
        }

        /// <summary>
        /// Copies only configuration and Context. SelectedOperator, DateValue and ValueText are not
        /// carried over, so the clone starts unparsed.
        /// </summary>
        public override FieldMeta Clone()
        {
            FieldCondition c = new FieldCondition(this.DataContextType, this.FieldType,
                this.FieldName, this.Label, this.HasOptions,
                this.IsEnumeration, dateTimeKind)
            {
                Context = this.Context
            };

            return c;
        }

        /// <summary>
        /// Unlike Clone, this uses the empty constructor, so the result has no field binding.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new FieldCondition() { Context = this.Context };
        }

        /// <summary>
        /// Returns candidate tokens for text at offset without consuming input. ParseResult reports
        /// how the match went, for example Folder when the match is ambiguous. Bracket parse mode
        /// short-circuits to success with null hits.
        /// </summary>
        public override bool TryMatch(int offset, string text, out List<QueryToken> hits, out string errMsg)
        {
            DisplayText = "";
            errMsg = "";
            if (QueryToken.Mode == QueryToken.ParseMode.Bracket)
            {
                hits = null;
                return true;
            }
            switch (Mode)
            {
                case QueryToken.NodeKind.Operator:
                    {
                        // The field name is resolved by the containing node. A single unambiguous
                        // hit moves this node on to literal mode, so the next call looks for an
                        // operator.
                        bool found = ContainingNode.FindHits(offset, text, out hits, out errMsg);
                        if (found && hits.Count == 1)
                            Mode = QueryToken.NodeKind.Literal;
                        ParseResult = NodeKind.Group;
                        return found;
                    }
                case QueryToken.NodeKind.Literal:
                    {
                        string stripped;
                        // A successfully stripped text is kept only if the stripped form is not a
                        // reserved word. When stripping leaves an empty string, the original text
                        // is checked instead.
                        bool matched = QueryParser.TryStripSuffix(text, out stripped);
                        if (matched)
                        {
                            if (stripped == "")
                                matched = !ReservedWords.Contains(text);
                            else
                                matched = !ReservedWords.Contains(stripped);
                        }
                        // searchText is the stripped text only when that check passed. matched
                        // also tells Matches which kind of comparison to apply.
                        string searchText = matched ? stripped : text;
                        IEnumerable<FilterOperator> candidates = _expressions.Where(s => s.Matches(searchText, matched));
                        if (candidates.Count() == 0)
                        {
                            hits = null;
                            ParseResult = NodeKind.Item;
                            return false;
                        }
                        // One literal token per matching operator, each carrying the operator's
                        // aliases and pointing back to this node as its successor.
                        hits = new List<QueryToken>();
                        foreach (FilterOperator op in candidates)
                        {
                            QueryToken token = QueryParser.DefaultNode.CreateNode();
                            token.Text = op.Symbol;
                            token.Arguments = op.Aliases;
                            token.Offset = offset;
                            token.Kind = QueryToken.NodeKind.Literal;
                            token.Successor = this;
                            hits.Add(token);
                        }
                        // More than one candidate, or a single candidate while quoting, counts as
                        // still open (Folder). Exactly one candidate outside quotes is File.
                        if (hits.Count > 1 || hits.Count == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote)
                            ParseResult = NodeKind.Folder;
                        else
                            ParseResult = NodeKind.File;
                        return true;
                    }
                case QueryToken.NodeKind.Value:
                    // The evaluator is reset before each lookup so hits from an earlier value
                    // attempt do not leak in.
                    filterControl.ResetToken();
                    return filterControl.FindHits(offset, text, out hits, out errMsg);
            }
            ParseResult = NodeKind.Item;
            hits = null;
            return false;
        }

        /// <summary>
        /// Consumes text at offset and attaches the resulting tokens. length gives the characters
        /// consumed, including trailing whitespace in literal mode. errorPos stays -1 unless the
        /// text at offset does not complete an operator.
        /// </summary>
        public override bool TryComplete(int offset, string text, QueryToken previous, out int length, out List<QueryToken> tokens, out int errorPos)
        {
            DisplayText = "";
            length = 0;
            errorPos = -1;
            tokens = null;
            bool result;
            switch (Mode)
            {
                case QueryToken.NodeKind.Operator:
                    // Operator mode is resolved by TryMatch and the containing node, never here.
                    throw new Exception("shouldn't call this branch.");
                case QueryToken.NodeKind.Literal:
                    {
                        // Keyed by symbol length, so Last yields the longest symbol that matches
                        // at offset.
                        SortedDictionary<int, FilterOperator> matches = new SortedDictionary<int, FilterOperator>();
                        foreach (FilterOperator op in _expressions)
                        {
                            if (QueryParser.MatchAt(op.Symbol, offset, text))
                                matches.Add(op.Symbol.Length, op);
                        }
                        if (matches.Count > 0)
                        {
                            // For example, for text ">=5" at offset 0, both ">" (length 1) and
                            // ">=" (length 2) match. Last picks ">=", consumes 2 characters and
                            // leaves "5" for the value stage.
                            KeyValuePair<int, FilterOperator> best = matches.Last();
                            tokens = new List<QueryToken>();
                            QueryToken token = QueryParser.DefaultNode.CreateNode();
                            token.Offset = offset;
                            token.Text = best.Value.Symbol;
                            token.Kind = QueryToken.NodeKind.Literal;
                            // If the operator token is edited later, this clears the selection and
                            // detaches the token, so ToExpression cannot use a stale operator. The
                            // token is restyled only while literal mode is active.
                            token.SetUpdateHandler(t =>
                            {
                                SelectedOperator = null;
                                OpeningTokens.Remove(t);
                                RemoveTokenFrom(t);
                                if (Style != null && ActiveKind == QueryToken.NodeKind.Literal)
                                    Style.Invoke(t);
                            });
                            tokens.Add(token);
                            length = length + best.Key;
                            QueryParser.SkipWhitespace(offset, text, tokens, ref length);
                            SelectedOperator = best.Value;
                            // Comparisons attach the operator to this node at priority 5 because a
                            // value follows. Null tests take no value, so they attach to the
                            // containing node, or to its root when that container is detached, at
                            // the node's priority with -1 mapped to 1.
                            if (!SelectedOperator.Symbol.EndsWith("null"))
                            {
                                AttachToken(token, this, 5, previous);
                            }
                            else
                            {
                                SearchNode container = ContainingNode as SearchNode;
                                if (container != null && container.IsDetached)
                                    container.RootNode.AttachToken(token, this, Priority == -1 ? 1 : Priority, previous);
                                else
                                    ContainingNode.AttachToken(token, this, Priority == -1 ? 1 : Priority, previous);
                            }
                            ParseResult = NodeKind.Link;
                            result = true;
                            break;
                        }
                        // No operator matched fully. The text up to the next token is checked as a
                        // prefix: for example "!" starts "!=", giving Folder (incomplete), while
                        // text no symbol starts with gives Item.
                        string prefix = QueryParser.ReadUntilToken(offset, text, ref length);
                        IEnumerable<FilterOperator> candidates = _expressions.Where(s => s.Symbol.StartsWith(prefix));
                        if (candidates.Count() == 0)
                            ParseResult = NodeKind.Item;
                        else
                            ParseResult = NodeKind.Folder;
                        // The error points at the start of the unmatched operator text, and the
                        // method reports failure.
                        errorPos = offset;
                        result = false;
                        break;
                    }
                case QueryToken.NodeKind.Value:
                    {
                        // The evaluator is reconfigured on every call, so changes to this node's
                        // expansion, priority, style or container after construction are passed
                        // on.
                        filterControl.ResetToken();
                        filterControl.PropertyName = FieldName;
                        filterControl.ContainingNode = this;
                        filterControl.IsExpanded = IsExpanded;
                        SearchNode container = ContainingNode as SearchNode;
                        // A detached container cannot hold the value token itself, so the token
                        // goes to its root, matching the routing used for null-test operators.
                        if (container != null && container.IsDetached)
                            filterControl.TargetNode = container.RootNode;
                        else
                            filterControl.TargetNode = ContainingNode;
                        // A Priority of -1 means unset and is treated as 1, the same mapping used
                        // for null-test operators.
                        filterControl.Priority = Priority == -1 ? 1 : Priority;
                        filterControl.Style = Style;
                        // Forces the first token's StartPosition to 5 before forwarding. The outer
                        // brush runs only while value mode is active, while the secondary brush
                        // always forwards when set.
                        filterControl.PrimaryBrush = (v, e, tks) =>
                        {
                            tks[0].StartPosition = 5;
                            if (ActiveKind == QueryToken.NodeKind.Value && PrimaryBrush != null)
                                PrimaryBrush.Invoke(v, e, tks);
                        };
                        filterControl.SecondaryBrush = (v, e, tks) =>
                        {
                            if (SecondaryBrush != null)
                                SecondaryBrush.Invoke(v, e, tks);
                        };
                        // The evaluator sets length, tokens and errorPos directly.
                        result = filterControl.ParseToken(offset, text, previous, out length, out tokens, out errorPos);
                        break;
                    }
                default:
                    ParseResult = NodeKind.Item;
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Defaults: no association expression and display text included.
        /// </summary>
        public override Expression ToExpression(Expression p, out string expText)
        {
            return ToExpression(p, null, true, out expText);
        }

        /// <summary>
        /// No association expression; includeText is passed through.
        /// </summary>
        public override Expression ToExpression(Expression p, bool includeText, out string expText)
        {
            return ToExpression(p, null, includeText, out expText);
        }

        /// <summary>
        /// Display text included; asso is passed through.
        /// </summary>
        public override Expression ToExpression(Expression p, Expression asso, out string expText)
        {
            return ToExpression(p, asso, true, out expText);
        }

        /// <summary>
        /// Builds memberAccess from DataContextType.FieldName, and throws if the property does not
        /// exist. Requires SelectedOperator to be set by TryComplete, otherwise the access throws
        /// NullReferenceException. An unknown symbol leaves the result null.
        /// </summary>
        public override Expression ToExpression(Expression p, Expression asso, bool includeText, out string expText)
        {
            System.Reflection.PropertyInfo pInfo = DataContextType.GetProperty(FieldName);
            memberAccess = Expression.MakeMemberAccess(p, pInfo);
            string valueText = "";
            Expression result = null;
            Expression value;
            // Comparisons compile the evaluator's parsed value after giving it FieldType so it
            // builds a matching constant. Null tests skip the evaluator and use nullValue as a
            // constant of FieldType instead.
            if (!SelectedOperator.Symbol.EndsWith("null"))
            {
                filterControl.FieldType = FieldType;
                value = filterControl.ToExpression(p, asso, out valueText);
            }
            else
                value = Expression.Constant(nullValue, FieldType);
            // The switch is on the exact symbol, so any symbol not listed, including optional
            // operators other than the two null tests, leaves result null.
            switch (SelectedOperator.Symbol)
            {
                case ">":
                    result = Expression.GreaterThan(memberAccess, value);
                    break;
                case ">=":
                    result = Expression.GreaterThanOrEqual(memberAccess, value);
                    break;
                case "<":
                    result = Expression.LessThan(memberAccess, value);
                    break;
                case "<=":
                    result = Expression.LessThanOrEqual(memberAccess, value);
                    break;
                case "==":
                    result = Expression.Equal(memberAccess, value);
                    break;
                case "!=":
                    result = Expression.NotEqual(memberAccess, value);
                    break;
                // For a Nullable<T> field, "is null" becomes !member.HasValue. For other types it
                // is an equality test against the null constant, and "is not null" mirrors this
                // with HasValue or NotEqual.
                case "is null":
                    if (FieldType.IsGenericType && FieldType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        result = Expression.Not(Expression.PropertyOrField(memberAccess, "HasValue"));
                    else
                        result = Expression.Equal(memberAccess, value);
                    break;
                case "is not null":
                    if (FieldType.IsGenericType && FieldType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        result = Expression.PropertyOrField(memberAccess, "HasValue");
                    else
                        result = Expression.NotEqual(memberAccess, value);
                    break;
            }
            // Comparison formats take two arguments, the field's resource label and the value
            // text, while null-test formats take only the label. When includeText is false,
            // expText is "".
            if (!SelectedOperator.Symbol.EndsWith("null"))
                expText = includeText ? string.Format(SelectedOperator.Format, QueryParser.GetResourceString(FieldName, null), valueText) : "";
            else
                expText = includeText ? string.Format(SelectedOperator.Format, QueryParser.GetResourceString(FieldName, null)) : "";
            return result;
        }
    }
}
