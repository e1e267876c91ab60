/*
 * Describes one filterable string property of an entity type for a text query editor, and turns
 * the user's choices into a LINQ predicate plus a readable filter text. TryMatch offers
 * auto-suggestion hits for the current node mode. TryScan consumes operator or value text from the
 * input, records SelectedOperator and Value, and attaches the new tokens to this node or to its
 * containing node. BuildExpression then reads SelectedOperator, Value, EntityType and PropertyName
 * to build the expression, so an operator must already be chosen before it runs. Token update
 * handlers undo a scan by clearing the operator or the value again.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.Linq.SqlClient;
using System;
using System.Text.RegularExpressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System.Linq.Expressions;
using System.Collections.Generic;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Keeps PropertyName, DisplayName, IsNullable and Value as dependency properties, read through
    /// GetValue and written through base.SetValue. The operator list is a plain field, and each
    /// instance has its own copy.
    /// </summary>
    public class FieldDescriptor2 : FilterBase
    {
        /// <summary>
        /// Defaults to the empty string. BuildExpression passes it to EntityType.GetProperty and
        /// also places it inside a regex pattern.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register("PropertyName", typeof(string), typeof(FieldDescriptor2), new UIPropertyMetadata(""));

        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(FieldDescriptor2), new UIPropertyMetadata(""));

        /// <summary>
        /// Defaults to false. Only the full constructor adds the null-test operators, and only when
        /// this is true at construction time.
        /// </summary>
        public static readonly DependencyProperty IsNullableProperty = DependencyProperty.Register("IsNullable", typeof(bool), typeof(FieldDescriptor2), new UIPropertyMetadata(false));

        /// <summary>
        /// Defaults to null. While Value is null, BuildExpression skips the property-path regex and
        /// compares against a null constant.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(FieldDescriptor2), new UIPropertyMetadata(null));

        /// <summary>
        /// These nine operators are always offered. Both TryMatch and TryScan filter this list, so
        /// any change to it changes which operator text is recognised.
        /// </summary>
        private ObservableCollection<FilterOperator> operators = new ObservableCollection<FilterOperator>(new FilterOperator[]
    {
      FilterOperator.Create(">"),
      FilterOperator.Create(">="),
      FilterOperator.Create("<"),
      FilterOperator.Create("<="),
      FilterOperator.Create("=="),
      FilterOperator.Create("!="),
      FilterOperator.Create("contains"),
      FilterOperator.Create("starts with"),
      FilterOperator.Create("ends with")
    }
        );

        /// <summary>
        /// Stays null in this code. It only gives BuildExpression a typed null constant for the
        /// null tests.
        /// </summary>
        private object nullValue = null;

        /// <summary>
        /// Overwritten on every BuildExpression call with the member access on the parameter passed
        /// in, so it describes only the most recent build.
        /// </summary>
        private MemberExpression memberAccess = null;

        public FieldDescriptor2()
        {
        }

        /// <summary>
        /// Assigns every descriptor field, then extends the operator list. IsNullable must be set
        /// before the loop, because the loop reads it back through the dependency property.
        /// </summary>
        public FieldDescriptor2(Type entityType, Type propertyType, string propertyName, string name, bool isNullable, bool isKey)
        {
            EntityType = entityType;
            PropertyType = propertyType;
            PropertyName = propertyName;
            DisplayName = name;
            IsNullable = isNullable;
            IsKey = isKey;
            if (IsNullable)
            {
                // Appends NullOperators after the nine fixed operators. A non-nullable field never
                // offers them.
                foreach (FilterOperator s in NullOperators)
                {
                    operators.Add(s);
                }
            }
        }

        /// <summary>
        /// Rebuilds the descriptor through the full constructor, so the operator list is rebuilt
        /// from IsNullable. Value and SelectedOperator are not carried over; only Context is.
        /// </summary>
        public override FieldMeta Clone()
        {
            return new FieldDescriptor2(EntityType, PropertyType, PropertyName, DisplayName, IsNullable, IsKey)
            {
                Context = Context
            };
        }

        /// <summary>
        /// Uses the parameterless constructor, so the new instance has default dependency property
        /// values and only the nine fixed operators. It shares this instance's Context.
        /// </summary>
        public override FilterExpression CreateEmpty()
        {
            return new FieldDescriptor2
            {
                Context = Context
            };
        }

        /// <summary>
        /// The setter swaps the whole list object. Later matching and scanning use the new list,
        /// because they read the field directly.
        /// </summary>
        public override ObservableCollection<FilterOperator> Operators
        {
            get
            {
                return operators;
            }
            set
            {
                operators = value;
            }
        }

        public override string PropertyName
        {
            get
            {
                return (string)GetValue(FieldDescriptor2.PropertyNameProperty);
            }
            set
            {
                base.SetValue(FieldDescriptor2.PropertyNameProperty, value);
            }
        }

        public string DisplayName
        {
            get
            {
                return (string)GetValue(FieldDescriptor2.DisplayNameProperty);
            }
            set
            {
                base.SetValue(FieldDescriptor2.DisplayNameProperty, value);
            }
        }

        public override bool IsNullable
        {
            get
            {
                return (bool)GetValue(FieldDescriptor2.IsNullableProperty);
            }
            set
            {
                base.SetValue(FieldDescriptor2.IsNullableProperty, value);
            }
        }

        public string Value
        {
            get
            {
                return (string)GetValue(FieldDescriptor2.ValueProperty);
            }
            set
            {
                base.SetValue(FieldDescriptor2.ValueProperty, value);
            }
        }

        /// <summary>
        /// Filter-level setter, separate from the DependencyObject SetValue that the property
        /// setters reach through base. A non-string argument fails the cast; null leaves Value
        /// null.
        /// </summary>
        public override void SetValue(object value)
        {
            Value = (string)value;
        }

        /// <summary>
        /// Produces suggestion hits without consuming input; the node's Mode decides what kind of
        /// suggestion is made. Returns true whenever suggestions or a hint are available, and
        /// ParseResult tells the caller how to present them.
        /// </summary>
        public override bool TryMatch(int position, string text, out List<QueryToken> Hits, out string hint)
        {
            // Clears any earlier message before this node is matched again.
            DisplayText = "";
            hint = "";

            // In bracket parse mode this node offers nothing, yet it still reports success with
            // null Hits.
            if (QueryToken.Mode == QueryToken.ParseMode.Bracket)
            {
                Hits = null;
                return true;
            }
            switch (Mode)
            {
                // In operator mode the containing node finds the hits. A single unambiguous hit
                // advances this node to Literal mode, so the next call suggests operators.
                case QueryToken.NodeKind.Operator:
                    bool ret = ContainingNode.FindHits(position, text, out Hits, out hint);
                    if (ret && Hits.Count == 1)
                    {
                        Mode = QueryToken.NodeKind.Literal;
                    }
                    ParseResult = NodeKind.Group;
                    return ret;

                case QueryToken.NodeKind.Literal:
                    // When a suffix can be stripped, the stripped text is used unless it is a
                    // reserved word. For an empty stripped result, the check is made on the
                    // original text instead.
                    bool isMatch = QueryParser.TryStripSuffix(text, out string searchText);
                    if (isMatch)
                    {
                        if (searchText == "")
                            isMatch = !ReservedWords.Contains(text);
                        else
                            isMatch = !ReservedWords.Contains(searchText);
                    }

                    // If stripping failed or hit a reserved word, the raw text is matched. isMatch
                    // is also passed to each operator's Matches, so that method learns which case
                    // applies.
                    searchText = isMatch ? searchText : text;
                    var matches = operators.Where(s => s.Matches(searchText, isMatch));

                    // No operator fits the typed text, so the node reports Item with null Hits and
                    // returns false.
                    if (matches.Count() == 0)
                    {
                        Hits = null;
                        ParseResult = NodeKind.Item;
                        return false;
                    }

                    // Creates one literal hit per matching operator at the same offset. Successor
                    // points back here, so choosing a hit continues with this descriptor.
                    Hits = new List<QueryToken>();
                    foreach (FilterOperator item in matches)
                    {
                        QueryToken hit = QueryParser.DefaultNode.CreateNode();
                        hit.Text = item.Symbol;
                        hit.Arguments = item.Aliases;
                        hit.Offset = position;
                        hit.Kind = QueryToken.NodeKind.Literal;
                        hit.Successor = this;
                        Hits.Add(hit);
                    }

                    // Several hits, or a single hit typed inside quotes, mean the choice is still
                    // open, giving Folder. One definite hit otherwise gives File.
                    if (Hits.Count > 1 ||
                        (Hits.Count == 1 &&
                        (QueryToken.Mode == QueryToken.ParseMode.Quote)))
                        // In case of input incomplete by Auto Suggestion then the Hits needs to remain theirselves.
                        ParseResult = NodeKind.Folder;
                    else
                        ParseResult = NodeKind.File;

                    return true;

                // In value mode, TryReadValue looks for a complete value from the start of text.
                // If it finds one, a single Value hit whose successor is the containing node is
                // produced.
                case QueryToken.NodeKind.Value:
                    // Used for validation of input.

                    Hits = new List<QueryToken>();

                    int end;
                    string separator;

                    if (TryReadValue(0, text, out end, out separator))
                    {
                        // end is an index into text. If it falls inside text, only the leading
                        // value part is kept; otherwise the whole text is the value.
                        var valueText = end < text.Length ? text.Substring(0, end) : text;
                        var val = QueryParser.DefaultNode.CreateNode();
                        val.Text = valueText;
                        val.Offset = position;
                        val.Kind = QueryToken.NodeKind.Value;
                        val.Successor = ContainingNode;
                        val.Separator = separator;
                        Hits.Add(val);
                        ParseResult = NodeKind.File;
                        return true;
                    }

                    // An incomplete value still returns true. It carries a hint and ParseResult
                    // Folder, so the editor can keep prompting instead of reporting failure.
                    hint = StringResources.StrValHint;

                    ParseResult = NodeKind.Folder;
                    return true;
            }
            // Any other mode gives no suggestions.
            ParseResult = NodeKind.Item;

            Hits = null;
            return false;
        }

        /// <summary>
        /// Consumes text starting at position and reports in consumed how many characters were
        /// taken. On success it creates tokens and attaches them to a node; on failure it sets
        /// errorPosition to position.
        /// </summary>
        public override bool TryScan(int position, string input, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPosition)
        {
            DisplayText = "";
            consumed = 0;
            errorPosition = -1;
            tokens = null;

            switch (Mode)
            {
                case QueryToken.NodeKind.Operator:
                    // Operator mode is resolved through TryMatch, so reaching this branch raises
                    // an exception.
                    throw new Exception("shouldn't call this branch.");

                case QueryToken.NodeKind.Literal:

                    // Keys matching operators by symbol length, so Last() returns the longest one.
                    // For input ">=5" at position 0, ">" (1) and ">=" (2) both match, and ">="
                    // wins.
                    SortedDictionary<int, FilterOperator> valuesDict = new SortedDictionary<int, FilterOperator>();
                    foreach (FilterOperator s in operators)
                    {
                        if (QueryParser.MatchAt(s.Symbol, position, input))
                            valuesDict.Add(s.Symbol.Length, s);
                    }
                    if (valuesDict.Count > 0)
                    {
                        KeyValuePair<int, FilterOperator> longest = valuesDict.Last();
                        tokens = new List<QueryToken>();
                        QueryToken hit = QueryParser.DefaultNode.CreateNode();
                        hit.Offset = position;
                        hit.Text = longest.Value.Symbol;
                        hit.Kind = QueryToken.NodeKind.Literal;
                        // When the operator token is later edited, the chosen operator is cleared
                        // and the token removed. The node is then restyled if its callback targets
                        // literals.
                        hit.SetUpdateHandler(t =>
                        {
                            SelectedOperator = null;
                            OpeningTokens.Remove(t);
                            RemoveTokenFrom(t);
                            if (Style != null && CallbackKind == QueryToken.NodeKind.Literal)
                                Style(t);
                        });
                        QueryToken hit2 = hit;
                        tokens.Add(hit);
                        // consumed counts the operator symbol first. SkipWhitespace then adds any
                        // spaces that follow it.
                        consumed += longest.Key;

                        QueryParser.SkipWhitespace(position, input, tokens, ref consumed);

                        SelectedOperator = longest.Value;

                        // A null-test operator takes no value, so its token goes to the containing
                        // node, or to the root when that node is detached. It is placed at
                        // InsertPosition, or at 1 when InsertPosition is -1. Any other operator
                        // attaches to this node at 5.
                        if (!SelectedOperator.Symbol.EndsWith("null"))
                        {
                            AttachToken(
                                // Complete Auto Suggestion Text
                                hit2, this, 5, previous);
                        }
                        else
                        {
                            if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                                (ContainingNode as SearchNode).RootNode.AttachToken(
                                    // Complete Auto Suggestion Text
                                    hit2, this, InsertPosition == -1 ? 1 : InsertPosition, previous);
                            else
                                ContainingNode.AttachToken(
                                    // Complete Auto Suggestion Text
                                    hit2, this, InsertPosition == -1 ? 1 : InsertPosition, previous);
                        }
                        ParseResult = NodeKind.Link;
                        return true;
                    }

                    // With no full operator at position, the text up to the next token is read.
                    // ParseResult becomes Folder when it is still the prefix of some operator (for
                    // example "start"), and Item otherwise. Both cases return false.
                    string prefix = QueryParser.ReadUntilToken(position, input, ref consumed);
                    var candidates = operators.Where(s => s.Symbol.StartsWith(prefix));

                    if (candidates.Count() == 0)
                        ParseResult = NodeKind.Item;
                    else
                        ParseResult = NodeKind.Folder;

                    errorPosition = position;
                    return false;

                case QueryToken.NodeKind.Value:
                    // Used for validation of input.

                    tokens = new List<QueryToken>();

                    int end;
                    string separator;
                    // TryReadValue returns end as an absolute index in input. The value is
                    // therefore the slice from position to end, or everything from position when
                    // end reaches the input length.
                    if (TryReadValue(position, input, out end, out separator))
                    {
                        var valueText = end < input.Length ?
                            input.Substring(position, end - position) :
                            input.Substring(position);

                        QueryToken hit = QueryParser.DefaultNode.CreateNode();
                        hit.Text = valueText;
                        hit.Offset = position;
                        hit.Kind = QueryToken.NodeKind.Value;
                        // Editing the value token clears Value and returns this node to Literal
                        // mode. It also drops the token from the containing node's opening tokens,
                        // so the value is scanned again.
                        hit.SetUpdateHandler(t =>
                        {
                            Value = "";
                            Mode = QueryToken.NodeKind.Literal;
                            ContainingNode.OpeningTokens.Remove(t);
                            RemoveTokenFrom(t);
                            if (Style != null && CallbackKind == QueryToken.NodeKind.Value)
                                Style(t);
                        });
                        QueryToken val3 = hit;
                        tokens.Add(hit);
                        // Value may store a normalized form, while consumed advances by the raw
                        // text length. This keeps input positions aligned with what the user
                        // typed.
                        Value = this.UseNormalization ? NormalizeValue(valueText) : valueText;
                        consumed += valueText.Length;

                        QueryParser.SkipWhitespace(position, input, tokens, IsExpanded, ref consumed);

                        if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                            (ContainingNode as SearchNode).RootNode.AttachToken(
                                // Complete Auto Suggestion Text
                                val3, this, InsertPosition == -1 ? 1 : InsertPosition, previous);
                        else
                            ContainingNode.AttachToken(
                                // Complete Auto Suggestion Text
                                val3, this, InsertPosition == -1 ? 1 : InsertPosition, previous);
                        ParseResult = NodeKind.Link;

                        // PrimaryBrush runs only when the callback kind matches the current mode.
                        // SecondaryBrush runs whenever it is set, and both receive the stored
                        // Value.
                        if (CallbackKind == Mode && PrimaryBrush != null)
                            PrimaryBrush(Value, false, tokens);

                        if (SecondaryBrush != null)
                            SecondaryBrush(Value, false, tokens);

                        return true;
                    }

                    // When no complete value can be read, end of stream or strict mode still
                    // accepts the rest of the input, with trailing whitespace trimmed, as the
                    // value. This fallback stores it without normalization.
                    if (FieldMeta.EndOfStream || QueryToken.Mode == QueryToken.ParseMode.Strict)
                    {
                        // Both branches take the remaining input. For position 0, Substring(0) and
                        // the whole input give the same text.
                        var trailing = position > 0 ?
                            input.Substring(position).TrimEnd() :
                            input.TrimEnd();

                        QueryToken hit = QueryParser.DefaultNode.CreateNode();
                        hit.Text = trailing;
                        hit.Offset = position;
                        hit.Kind = QueryToken.NodeKind.Value;
                        hit.SetUpdateHandler(t =>
                        {
                            Value = "";
                            Mode = QueryToken.NodeKind.Literal;
                            ContainingNode.OpeningTokens.Remove(t);
                            RemoveTokenFrom(t);
                            if (Style != null && CallbackKind == QueryToken.NodeKind.Value)
                                Style(t);
                        });
                        QueryToken val2 = hit;
                        tokens.Add(hit);
                        Value = val2.Text;
                        consumed += trailing.Length;

                        if (ContainingNode is SearchNode && (ContainingNode as SearchNode).IsDetached)
                            (ContainingNode as SearchNode).RootNode.AttachToken(
                                // Complete Auto Suggestion Text
                                val2, this, InsertPosition == -1 ? 1 : InsertPosition, previous);
                        else
                            ContainingNode.AttachToken(
                                // Complete Auto Suggestion Text
                                val2, this, InsertPosition == -1 ? 1 : InsertPosition, previous);
                        ParseResult = NodeKind.Link;

                        if (CallbackKind == Mode && PrimaryBrush != null)
                            PrimaryBrush(Value, false, tokens);

                        if (SecondaryBrush != null)
                            SecondaryBrush(Value, false, tokens);

                        return true;
                    }

                    // Any other incomplete value is rejected. Value is cleared, DisplayText
                    // carries the message, and the error is placed at the value's start.
                    Value = "";
                    DisplayText = "The input date-time data does not complete to a recognizable pattern.";
                    errorPosition = position;

                    ParseResult = NodeKind.Item;

                    return false;
            }
            // Any other mode consumes nothing.
            ParseResult = NodeKind.Item;
            return false;
        }

        /// <summary>
        /// Defaults to no second parameter and builds the filter text.
        /// </summary>
        public override Expression BuildExpression(Expression d, out string sqlText)
        {
            return BuildExpression(d, null, true, out sqlText);
        }

        /// <summary>
        /// Defaults to no second parameter. buildSql decides whether sqlText is filled.
        /// </summary>
        public override Expression BuildExpression(Expression d, bool buildSql, out string sqlText)
        {
            return BuildExpression(d, null, buildSql, out sqlText);
        }

        /// <summary>
        /// Defaults to building the filter text. parameterExpr is only read when Value names a
        /// property path.
        /// </summary>
        public override Expression BuildExpression(Expression d, Expression parameterExpr, out string sqlText)
        {
            return BuildExpression(d, parameterExpr, true, out sqlText);
        }

        /// <summary>
        /// Converts the filter expression to LINQ
        /// </summary>
        /// <param name="parameterExpr">Under some conditions we need to enforce the source to be on the right side of the expression instead of its default left side (i.e. side a)</param>
        /// <param name="buildSql">Indicates whether to form the SQL code or not. We need to set this flag to false e.g. when the caller creates its own lambda. In that case we need back only result expression NOT the SQL code.</param>
        /// <returns></returns>
        public override Expression BuildExpression(Expression d, Expression parameterExpr, bool buildSql, out string sqlText)
        {
            // Reflection finds the property on EntityType by PropertyName, and the member access
            // is built on d. SelectedOperator must be set before this call, because the switch
            // below reads its Symbol.
            PropertyInfo propertyInfo = EntityType.GetProperty(PropertyName);
            memberAccess = Expression.MakeMemberAccess(d, propertyInfo);
            Expression sc = null;

            // The pattern is not anchored, so Value only needs to contain a dotted path ending in
            // ".PropertyName", optionally followed by ".Value". For PropertyName "Name", the Value
            // "o.Name" matches with an empty v group.
            Match match = Value == null ? null : Regex.Match(Value, @"(?<n>\w+(?:\.\w+)*)\." + PropertyName + @"(?<v>\.Value)?");
            Expression right;
            string quoteOpen, quoteClose;
            ConstantExpression zero, nullConstant;
            Expression[] args;
            Expression compareCall;

            // A matched path compares against the same-named property of parameterExpr instead of
            // a constant, so parameterExpr must not be null here. The filter text then shows the
            // path without quotes.
            if (match != null && match.Success)
            {
                quoteOpen = "";
                quoteClose = "";

                right = Expression.PropertyOrField(parameterExpr, PropertyName);

                // A captured ".Value" adds one more member access. For "o.Age.Value", the right
                // side becomes parameterExpr.Age.Value.
                if (match.Groups["v"] != null && match.Groups["v"].Captures.Count > 0)
                {
                    right = Expression.PropertyOrField(right, "Value");
                }
            }
            else
            {
                quoteOpen = "\"";
                quoteClose = "\"";

                // A literal Value becomes a constant typed as PropertyType, so PropertyType must
                // accept a string or null.
                right = Expression.Constant(Value, PropertyType);
            }

            zero = Expression.Constant(0, typeof(int));
            // Typed null used by the null tests. It also guards the three string-method operators.
            nullConstant = Expression.Constant(nullValue, PropertyType);

            switch (SelectedOperator.Symbol)
            {
                case "==":
                    sc = Expression.Equal(memberAccess, right);
                    // The filter text fills SelectedOperator.Format with the property's resource
                    // name and the quoted or unquoted value. Without buildSql it stays empty.
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                case "is null":
                    sc = Expression.Equal(memberAccess, nullConstant);
                    // The null tests pass only the property name to Format, because they take no
                    // value.
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null)) : "";
                    break;

                case "!=":
                    sc = Expression.NotEqual(memberAccess, right);
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                case "is not null":
                    sc = Expression.NotEqual(memberAccess, nullConstant);
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null)) : "";
                    break;

                // Ordering uses string.Compare against zero, so comparisons are lexical. "10" >
                // "9" is false because '1' sorts before '9'.
                case ">":
                    args = new Expression[] { memberAccess, right };
                    sc = Expression.GreaterThan(compareCall = Expression.Call(typeof(string), "Compare", null, args), zero);
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                case ">=":
                    args = new Expression[] { memberAccess, right };
                    sc = Expression.GreaterThanOrEqual(compareCall = Expression.Call(typeof(string), "Compare", null, args), zero);
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                case "<":
                    args = new Expression[] { memberAccess, right };
                    sc = Expression.LessThan(compareCall = Expression.Call(typeof(string), "Compare", null, args), zero);
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                case "<=":
                    args = new Expression[] { memberAccess, right };
                    sc = Expression.LessThanOrEqual(compareCall = Expression.Call(typeof(string), "Compare", null, args), zero);
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                // AndAlso checks for null first, so on in-memory evaluation Contains is never
                // called on a null property value. StartsWith and EndsWith below follow the same
                // pattern.
                case "contains":
                    Expression notNullContains = Expression.NotEqual(memberAccess, nullConstant);
                    args = new Expression[] { right };
                    sc = Expression.AndAlso(notNullContains, Expression.Call(memberAccess, "Contains", null, args));
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                case "starts with":
                    Expression notNullStarts = Expression.NotEqual(memberAccess, nullConstant);
                    args = new Expression[] { right };
                    sc = Expression.AndAlso(notNullStarts, Expression.Call(memberAccess, "StartsWith", null, args));
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                case "ends with":
                    Expression ew = Expression.NotEqual(memberAccess, nullConstant);
                    args = new Expression[] { right };
                    sc = Expression.AndAlso(ew, Expression.Call(memberAccess, "EndsWith", null, args));
                    sqlText = buildSql ? String.Format(SelectedOperator.Format, QueryParser.GetResourceString(PropertyName, null), string.Concat(quoteOpen, Value, quoteClose)) : "";
                    break;

                // An operator outside this switch, such as an extra null operator with another
                // symbol, yields a null expression and empty filter text.
                default:
                    sqlText = "";
                    break;
            }

            return sc;
        }
    }
}
