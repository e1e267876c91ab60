/*
 * A criterion for one column that is compared with relational operators, covering both parsing and
 * compilation. It keeps the property name, display name and allowNull flag as dependency
 * properties. Its operator list starts with six symbols and is extended from __651688714 when
 * nulls are allowed. During parsing, TryMatch proposes completions and TryMatchNext consumes the
 * operator and then the value. Both switch on the stage held in __664371117, and the chosen
 * operator is stored in __1909498472. ToExpression reflects the property on the entity type and
 * builds the right side from Value, either through Converter or from the same member of other. It
 * combines the two sides according to the operator symbol and also formats a description.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
#pragma warning disable 0168
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB 
{
	public  class ComparisonNode : FieldMeta
	{
		/// <summary>
		/// Both callbacks are empty and the coerce callback returns its input, so values are stored
		/// exactly as set; the other dependency properties here follow the same pattern.
		/// </summary>
		public static readonly DependencyProperty _661471647Property =
			DependencyProperty.Register("_661471647", typeof(string), typeof(ComparisonNode),
				new UIPropertyMetadata("",
					delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
					{
						;
					}
					, 
					delegate(DependencyObject sender, object v)
					{
						;
						return v;
					}));

		public override string _661471647
		{
			get
			{
				return (string)GetValue(_661471647Property);
			}
			set
			{
				SetValue(_661471647Property, value);
			}
		}

		/// <summary>
		/// Turns value text into a typed object; ToExpression needs it for constants, and the
		/// constructor calls it with "" when nulls are allowed.
		/// </summary>
		public ValueResolver Converter = null;
		public static readonly DependencyProperty DisplayNameProperty =
			DependencyProperty.Register("DisplayName", typeof(string), typeof(ComparisonNode),
				new UIPropertyMetadata("",
					delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
					{
						;
					}
					, 
					delegate(DependencyObject sender, object v)
					{
						;
						return v;
					}));

		public string DisplayName
		{
			get
			{
				return (string)GetValue(DisplayNameProperty);
			}
			set
			{
				SetValue(DisplayNameProperty, value);
			}
		}

		/// <summary>
		/// An instance field, so operators appended by one constructor call stay on that node only;
		/// the Tokens setter replaces the whole list.
		/// </summary>
		private ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator> operatorList = new ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator>(new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator[] { FilterOperator.Create(">"), FilterOperator.Create(">="), FilterOperator.Create("<"), FilterOperator.Create("<="), FilterOperator.Create("=="), FilterOperator.Create("!=") });
		public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator> Tokens
		{
			get
			{
				return operatorList;
			}
			set
			{
				operatorList = value;
			}
		}

		public static readonly DependencyProperty _1659957604Property =
			DependencyProperty.Register("_1659957604", typeof(bool), typeof(ComparisonNode),
				new UIPropertyMetadata(false,
					delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
					{
						;
					}
					, 
					delegate(DependencyObject sender, object v)
					{
						;
						return v;
					}));

		public override bool _1659957604
		{
			get
			{
				return (bool)GetValue(_1659957604Property);
			}
			set
			{
				SetValue(_1659957604Property, value);
			}
		}

		/// <summary>
		/// Holds converter("") when nulls are allowed and stays null otherwise; it is the
		/// right-hand constant for the operators ending in "null".
		/// </summary>
		object nullValue = null;
		/// <summary>
		/// Leaves the entity type, value type and Converter unset, all of which ToExpression reads,
		/// so they must be assigned before compiling.
		/// </summary>
		public ComparisonNode()
		{
		}

		public ComparisonNode(Type entityType, Type valueType, string propertyName, string name, bool allowNull, bool isNullableType, ValueResolver converter)
		{
			__709042917 = entityType;
			__1302903020 = valueType;
			_661471647 = propertyName;
			DisplayName = name;
			_1659957604 = allowNull;
			__4439084 = isNullableType;
			Converter = converter;
			// The extra operators are appended after the six basic ones, and the converter must
			// accept an empty string here.
			if(_1659957604)
			{
				foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator s in __651688714)
				{
					operatorList.Add(s);
				}

				nullValue = converter("");
			}
		}

		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(string), typeof(ComparisonNode),
				new UIPropertyMetadata(null,
					delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
					{
						;
					}
					, 
					delegate(DependencyObject sender, object v)
					{
						;
						return v;
					}));

		public string Value
		{
			get
			{
				return (string)GetValue(ValueProperty);
			}
			set
			{
				SetValue(ValueProperty, value);
			}
		}

		/// <summary>
		/// Goes through the full constructor, so the null operators and nullValue are rebuilt;
		/// Value and the chosen operator are not copied.
		/// </summary>
		public override FieldMeta Clone()
		{
			ComparisonNode node = new ComparisonNode(__709042917, __1302903020, _661471647, DisplayName, _1659957604, __4439084, Converter);
			node.Context = Context;
			return node;
		}

		public override FilterExpression CreateNode()
		{
			ComparisonNode node = new ComparisonNode();
			node.Context = Context;
			return node;
		}

		/// <summary>
		/// Stores the text form; a null argument throws NullReferenceException at ToString.
		/// </summary>
		public override void SetValue(object value)
		{
			Value = value.ToString();
		}

		public override bool TryMatch(int position, string text, out System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken> Hits, out string hint)
		{
			DisplayText = "";
			hint = "";
			// In Bracket mode this reports success with null Hits, so callers must allow Hits to
			// be null.
			if(QueryToken.Mode == QueryToken.ParseMode.Bracket)
			{
				Hits = null;
				return true;
			}

			bool bres;
			string prefix;
			switch(__664371117)
			{
				case QueryToken.NodeKind.Operator:
					// Operator stage: the containing node supplies the hits, and exactly one hit
					// moves this node on to the Literal stage.
					bres = ContainingNode.FindHits(position, text, out Hits, out hint);
					if(bres && Hits.Count == 1)
						__664371117 = QueryToken.NodeKind.Literal;
					ParseResult = NodeKind.Group;
					return bres;
				case QueryToken.NodeKind.Literal:
					// The stripped prefix is used for matching, with isMatched true, unless the
					// prefix is in _1826693005. When the prefix is empty, the whole text is
					// checked against _1826693005 instead. In every other case the whole text is
					// matched as typed.
					bool isMatched = QueryParser.TryStripSuffix(text, out prefix);
					if(isMatched)
					{
						if(prefix == "")
							isMatched = !_1826693005.Contains(text);
						else
							isMatched = !_1826693005.Contains(prefix);
					}

					string searchText = isMatched ? prefix : text;
					IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator> matches =
						from s in operatorList
						where s.Matches(searchText, isMatched)
						select s;
					// With no operator matching, the result is failure with ParseResult Item.
					if(matches.Count() == 0)
					{
						Hits = null;
						ParseResult = NodeKind.Item;
						return false;
					}

					// Each matching operator becomes a Literal suggestion whose Successor is this
					// node, so accepting it continues parsing here.
					Hits = new List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken>();
					foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator op in matches)
					{
						QueryToken frm = QueryParser.DefaultNode.CreateNode();
						frm.__1154901450 = op.Symbol;
						frm.Arguments = op.Aliases;
						frm.Offset = position;
						frm.Kind = QueryToken.NodeKind.Literal;
						frm.Successor = this;
						Hits.Add(frm);
					}

					// Folder signals that the choice is still open, either because several
					// operators match or because one matches in Quote mode; a single unique match
					// gives File.
					if(Hits.Count > 1 || (Hits.Count == 1 && QueryToken.Mode == QueryToken.ParseMode.Quote))
						ParseResult = NodeKind.Folder;
					else
						ParseResult = NodeKind.File;
					return true;
				case QueryToken.NodeKind.Value:
					Hits = new List<QueryToken>();
					int separatorIndex;
					string separator;
					// Value stage: scanning starts at offset 0. The token text is the whole text
					// when the separator is "]", otherwise the text before the separator, and
					// Value is updated at once. Without a separator the result is still true, but
					// with a numeric hint and ParseResult Folder.
					if(__1931509113(0, text, out separatorIndex, out separator))
					{
						QueryToken frm = QueryParser.DefaultNode.CreateNode();
						frm.__1154901450 = separator == "]" ? text : text.Substring(0, separatorIndex);
						frm.Offset = position;
						frm.__287199663 = true;
						frm.Kind = QueryToken.NodeKind.Value;
						frm.Successor = ContainingNode;
						if(separator != null && separator != "]")
							frm.Separator = separator;
						Hits.Add(frm);
						Value = frm.__1154901450;
						ParseResult = NodeKind.File;
						return true;
					}

					hint = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.NumValHint;
					ParseResult = NodeKind.Folder;
					return true;
			}

			// Any other stage fails with null Hits.
			ParseResult = NodeKind.Item;
			Hits = null;
			return false;
		}

		public override bool TryMatchNext(int position, string text, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken previous, out int consumed, out System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken> tokens, out int errorPos)
		{
			SortedDictionary<int, FilterOperator> Hits;
			QueryToken frm;
			// These handlers are locals reset to null on each call, so every token created below
			// gets its own fresh lambda.
			TokenHandler handler = null;
			TokenHandler handler_1 = null;
			TokenHandler handler_2 = null;
			DisplayText = "";
			consumed = 0;
			errorPos = -1;
			tokens = null;
			bool bres;
			switch(__664371117)
			{
				case QueryToken.NodeKind.Operator:
					// TryMatch must have moved the stage past Operator before this method is
					// called.
					throw new System.Exception("shouldn't call this branch.");
				case QueryToken.NodeKind.Literal:
					// Keys are symbol lengths and SortedDictionary orders them, so Last() yields
					// the longest match. For example, if ">" and ">=" both match, the keys are 1
					// and 2 and ">=" wins. Add throws if two matching symbols share a length.
					Hits = new SortedDictionary<int, FilterOperator>();
					foreach(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterOperator s in operatorList)
					{
						if(QueryParser.MatchAt(s.Symbol, position, text))
							Hits.Add(s.Symbol.Length, s);
					}

					if(Hits.Count > 0)
					{
						KeyValuePair<int, FilterOperator> best = Hits.Last();
						tokens = new List<QueryToken>();
						frm = QueryParser.DefaultNode.CreateNode();
						frm.Offset = position;
						frm.__1154901450 = best.Value.Symbol;
						frm.Kind = QueryToken.NodeKind.Literal;
						QueryToken operatorToken = frm;
						if(handler == null)
							handler = (t) => {  this.__1909498472 = null; OpeningTokens.Remove(t); RemoveTokenFrom(t); if(this.Style != null && this._1360417693 == QueryToken.NodeKind.Literal) this.Style(t);};
						operatorToken.SetUpdateHandler(handler);
						tokens.Add(frm);
						// Advances past the symbol, then SkipWhitespace also counts any trailing
						// whitespace.
						consumed = consumed + best.Key;
						QueryParser.SkipWhitespace(position, text, tokens, ref consumed);
						__1909498472 = best.Value;
						// Operators that take a value attach with 5 to this node so the value is
						// parsed next. Operators ending in "null" take no value and attach to the
						// containing node, or to its root when detached. In that case the position
						// is __528019420, or 1 when that is -1.
						if(!__1909498472.Symbol.EndsWith("null"))
							this.AttachToken(frm, this, 5, previous);
						else
						{
							if(this.ContainingNode is SearchNode && (this.ContainingNode as SearchNode).IsDetached)
								(this.ContainingNode as SearchNode).RootNode.AttachToken(frm, this, __528019420 == -1 ? 1 : this.__528019420, previous);
							else
								this.ContainingNode.AttachToken(frm, this, __528019420 == -1 ? 1 : this.__528019420, previous);
						}

						ParseResult = NodeKind.Link;
						bres = true;
					}
					else
					{
						// No operator matches here. ParseResult is Folder when some operator
						// starts with the text read so far, meaning the input is still incomplete;
						// an empty prefix matches every operator. Otherwise it is Item, and the
						// result is false in both cases.
						errorPos = position;
						string prefix = QueryParser.ReadUntilToken(position, text, ref consumed);
						IEnumerable<FilterOperator> candidates =
							from op in operatorList
							where op.Symbol.StartsWith(prefix)
							select op;
						if(candidates.Count() == 0)
							ParseResult = NodeKind.Item;
						else
							ParseResult = NodeKind.Folder;
						bres = false;
					}
					break;
				case QueryToken.NodeKind.Value:
					tokens = new List<QueryToken>();
					int separatorIndex;
					string separator;
					// Value stage: the token spans from position up to the separator, e.g.
					// position 3 and separatorIndex 7 give 4 characters. A "]" separator is
					// appended to the token text.
					if(__1931509113(position, text, out separatorIndex, out separator))
					{
						frm = QueryParser.DefaultNode.CreateNode();
						frm.__1154901450 = text.Substring(position, separatorIndex - position);
						if(separator != null && separator == "]")
							frm.__1154901450 += separator;
						frm.Offset = position;
						frm.Kind = QueryToken.NodeKind.Value;
						QueryToken valueToken = frm;
						if(handler_1 == null)
							handler_1 = (t) => {  this.Value = ""; this.__664371117 = QueryToken.NodeKind.Literal; this.ContainingNode.OpeningTokens.Remove(t); RemoveTokenFrom(t); if(this.Style != null && this._1360417693 == QueryToken.NodeKind.Value) this.Style(t);};
						valueToken.SetUpdateHandler(handler_1);
						tokens.Add(frm);
						Value = frm.__1154901450;
						consumed = consumed + frm.__1154901450.Length;
						QueryParser.SkipWhitespace(position, text, tokens, IsExpanded, ref consumed);
						if(this.ContainingNode is SearchNode && (this.ContainingNode as SearchNode).IsDetached)
							(this.ContainingNode as SearchNode).RootNode.AttachToken(frm, this, __528019420 == -1 ? 1 : this.__528019420, previous);
						else
							this.ContainingNode.AttachToken(frm, this, __528019420 == -1 ? 1 : this.__528019420, previous);
						ParseResult = NodeKind.Link;
						// The primary brush runs only when this stage is the styled one; the
						// secondary brush runs whenever it is set.
						if(this._1360417693 == __664371117 && this.PrimaryBrush != null)
							this.PrimaryBrush(Value, false, tokens);
						if(this.SecondaryBrush != null)
							this.SecondaryBrush(Value, false, tokens);
						bres = true;
					}
					else
					{
						// With no separator, the rest of the text is taken as the value at end of
						// input or in Strict mode. TrimEnd with an empty array strips trailing
						// whitespace, and both branches give the same text when position is 0.
						if(FieldMeta.EndOfStream || QueryToken.Mode == QueryToken.ParseMode.Strict)
						{
							frm = QueryParser.DefaultNode.CreateNode();
							frm.__1154901450 = position > 0 ? text.Substring(position).TrimEnd(new char[] {}) : text.TrimEnd(new char[] {});
							frm.Offset = position;
							frm.Kind = QueryToken.NodeKind.Value;
							QueryToken valueToken = frm;
							if(handler_2 == null)
								handler_2 = (t) => {  this.Value = ""; this.__664371117 = QueryToken.NodeKind.Literal; this.ContainingNode.OpeningTokens.Remove(t); RemoveTokenFrom(t); if(this.Style != null && this._1360417693 == QueryToken.NodeKind.Value) this.Style(t);};
							valueToken.SetUpdateHandler(handler_2);
							tokens.Add(frm);
							Value = frm.__1154901450;
							consumed = consumed + frm.__1154901450.Length;
							if(this.ContainingNode is SearchNode && (this.ContainingNode as SearchNode).IsDetached)
								(this.ContainingNode as SearchNode).RootNode.AttachToken(frm, this, __528019420 == -1 ? 1 : this.__528019420, previous);
							else
								this.ContainingNode.AttachToken(frm, this, __528019420 == -1 ? 1 : this.__528019420, previous);
							ParseResult = NodeKind.Link;
							if(this._1360417693 == __664371117 && this.PrimaryBrush != null)
								this.PrimaryBrush(Value, false, tokens);
							if(this.SecondaryBrush != null)
								this.SecondaryBrush(Value, false, tokens);
							bres = true;
						}
						else
						{
							// Outside those cases the value is incomplete, so the error is
							// reported at position.
							errorPos = position;
							ParseResult = NodeKind.Item;
							bres = false;
						}
					}
					break;
				default:
					ParseResult = NodeKind.Item;
					bres = false;
					break;
			}

			return bres;
		}

		public override Expression ToExpression(Expression d, out string description)
		{
			// The overloads fill in a null other and describe true wherever the caller leaves them
			// out.
			return ToExpression(d, null, true, out description);
		}

		public override Expression ToExpression(Expression d, bool describe, out string description)
		{
			return ToExpression(d, null, describe, out description);
		}

		public override Expression ToExpression(Expression d, Expression other, out string description)
		{
			return ToExpression(d, other, true, out description);
		}

		/// <summary>
		/// Overwritten on every ToExpression call with the member access for d.
		/// </summary>
		MemberExpression memberAccess = null;
		public override Expression ToExpression(Expression d, Expression other, bool describe, out string description)
		{
			// Looks the property up by name on the entity type, so the name must match a public
			// property of FileNode or FolderNode.
			System.Reflection.PropertyInfo property = __709042917.GetProperty(_661471647);
			memberAccess = System.Linq.Expressions.Expression.MakeMemberAccess(d, property);
			Expression rhs1 = null;
			Expression rhs2;
			if(!__1909498472.Symbol.EndsWith("null"))
			{
				// The pattern is unanchored, so a dotted path containing ".P" for property P
				// compares against the same member of other. A trailing ".Value" steps into Value,
				// so "r.P.Value" compiles to other.P.Value, while "42" fails the match and becomes
				// a constant.
				Match m = Regex.Match(Value, @"(?<n>\w+(?:\.\w+)*)\." + _661471647 + @"(?<v>\.Value)?");
				if(!m.Success)
				{
					// Brackets and spaces are trimmed before conversion, e.g. "[500]" becomes
					// "500" and then 500L. Text the converter rejects becomes a null constant of
					// the value type.
					object value = Converter(Value.Trim("[] ".ToCharArray()));
					rhs2 = Expression.Constant(value, __1302903020);
				}
				else
				{
					rhs2 = Expression.PropertyOrField(other, _661471647);
					if(m.Groups["v"] != null && m.Groups["v"].Captures.Count > 0)
						rhs2 = Expression.PropertyOrField(rhs2, "Value");
				}
			}
			else
			{
				// Operators ending in "null" compare against the constant computed by the
				// constructor.
				rhs2 = System.Linq.Expressions.Expression.Constant(nullValue, __1302903020);
			}

			// Any symbol not listed here leaves rhs1 null, and that null is returned.
			switch(__1909498472.Symbol)
			{
				case ">":
					rhs1 = System.Linq.Expressions.Expression.GreaterThan(memberAccess, rhs2);
					break;
				case ">=":
					rhs1 = System.Linq.Expressions.Expression.GreaterThanOrEqual(memberAccess, rhs2);
					break;
				case "<":
					rhs1 = System.Linq.Expressions.Expression.LessThan(memberAccess, rhs2);
					break;
				case "<=":
					rhs1 = System.Linq.Expressions.Expression.LessThanOrEqual(memberAccess, rhs2);
					break;
				case "==":
					rhs1 = System.Linq.Expressions.Expression.Equal(memberAccess, rhs2);
					break;
				case "is null":
					bool isNullable = false;
					// For Nullable<T> values the test is !HasValue; for other types it is equality
					// with the null constant.
					if(__1302903020.IsGenericType)
					{
						bool res = __1302903020.GetGenericTypeDefinition() == typeof(Nullable<>);
						isNullable = res;
					}

					if(isNullable)
						rhs1 = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(memberAccess, "HasValue"));
					else
						rhs1 = System.Linq.Expressions.Expression.Equal(memberAccess, rhs2);
					break;
				case "!=":
					rhs1 = System.Linq.Expressions.Expression.NotEqual(memberAccess, rhs2);
					break;
				case "is not null":
					bool isNullableType = false;
					if(__1302903020.IsGenericType)
					{
						bool res = __1302903020.GetGenericTypeDefinition() == typeof(Nullable<>);
						isNullableType = res;
					}

					// For Nullable<T> values the test is HasValue; for other types it is
					// inequality with the null constant.
					if(isNullableType)
						rhs1 = System.Linq.Expressions.Expression.PropertyOrField(memberAccess, "HasValue");
					else
						rhs1 = System.Linq.Expressions.Expression.NotEqual(memberAccess, rhs2);
					break;
			}

			// Value operators format the property's resource name together with the trimmed value,
			// while operators ending in "null" format the name alone.
			if(!__1909498472.Symbol.EndsWith("null"))
				description = describe ? string.Format((__1909498472.Format), QueryParser.GetResourceString(_661471647, null), Value.Trim("[] ".ToCharArray())) : "";
			else
				description = describe ? string.Format((__1909498472.Format), QueryParser.GetResourceString(_661471647, null)) : "";
			return rhs1;
		}
	}
}
