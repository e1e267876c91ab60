using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The token that a parse starts from (FilterExpression.Context); it carries no text of its own.
	/// </summary>
	public class RootToken : QueryToken
	{
	}

	/// <summary>
	/// One grammar entry of a SearchNode: the keyword typed in the filter text (Keyword), its
	/// resource key (Key, also Name and FieldName: the comment is GetResourceString(Name, Keyword)),
	/// and the field node that a match clones (Prototype). Link and bracket entries ("Ref.", "(",
	/// "!") have no prototype.
	/// </summary>
	public class FieldDescriptor
	{
		public FieldDescriptor(string key, string keyword) : this(key, keyword, null)
		{
		}

		public FieldDescriptor(string key, string keyword, FieldMeta prototype)
		{
			Key = key;
			Keyword = keyword;
			Prototype = prototype;
		}

		public string Key { get; set; }
		public string Name => Key;
		public string FieldName => Key;
		public string Keyword { get; set; }
		public FieldMeta Prototype { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// The localized name that may be typed instead of the keyword.
		/// </summary>
		public string Alias => string.IsNullOrEmpty(Key) ? Keyword : QueryParser.GetResourceString(Key, Keyword);
	}

	/// <summary>
	/// One "&amp;&amp; term" or "|| term" step of a SearchNode: Operator joins Node to the term on its left
	/// (SearchNode.ToExpression). ParseToken reads the operator and opens Node, a child of the
	/// containing node, which then parses the term.
	/// </summary>
	public class SearchGroup
	{
		private static readonly FilterOperator[] logicOperators = { FilterOperator.Create("&&"), FilterOperator.Create("||") };

		public int Index = -1;
		public FilterOperator Operator = null;
		public FilterExpression Node = null;
		public FilterExpression ContainingNode = null;

		public void ShiftIndex(int delta)
		{
			Index += delta;
			if (Node != null) Node.Index = Index;
		}

		public void ResetToken()
		{
			if (Node != null) Node.ResetToken();
		}

		public void RemoveTokenFrom(QueryToken token)
		{
			if (Node != null) Node.RemoveTokenFrom(token);
		}

		public bool FindHits(int position, string text, out List<QueryToken> hits, out string hint)
		{
			hint = "";
			hits = new List<QueryToken>();
			foreach (FilterOperator op in logicOperators)
			{
				if (!op.Matches(text.Trim(), false)) continue;
				QueryToken token = QueryParser.DefaultNode.CreateNode();
				token.Text = op.Symbol;
				token.Arguments = op.Aliases;
				token.Offset = position;
				token.Kind = QueryToken.NodeKind.Operator;
				token.Successor = ContainingNode;
				hits.Add(token);
			}
			if (hits.Count > 0) return true;
			hits = null;
			return false;
		}

		public bool ParseToken(int position, string query, QueryToken sourceToken, out int consumed, out List<QueryToken> hits, out int errorPosition)
		{
			consumed = 0;
			hits = null;
			errorPosition = -1;
			string matched = null;
			FilterOperator found = null;
			// The longest symbol or alias at the position wins, e.g. "OR" against "||".
			foreach (FilterOperator op in logicOperators)
			{
				List<string> names = new List<string>(op.Aliases);
				names.Insert(0, op.Symbol);
				foreach (string name in names)
				{
					string text;
					if ((matched == null || name.Length > matched.Length) && QueryParser.MatchAt(name, position, query, true, out text))
					{
						matched = name;
						found = op;
					}
				}
			}
			SearchNode owner = ContainingNode as SearchNode;
			if (found == null || owner == null)
			{
				errorPosition = position;
				return false;
			}

			Operator = found;
			QueryToken token = QueryParser.DefaultNode.CreateNode();
			token.Offset = position;
			token.Text = query.Substring(position, matched.Length);
			token.Kind = QueryToken.NodeKind.Operator;
			hits = new List<QueryToken> { token };
			consumed = matched.Length;
			QueryParser.SkipWhitespace(position, query, hits, ref consumed);

			// The term after the operator is a child of the owner, so its own groups and the
			// groups after it stay on the owner.
			SearchNode child = owner.CreateChild(false);
			child.Parent = owner;
			child.ContainingNode = owner;
			child.Index = Index;
			Node = child;
			child.AttachToken(token, owner, 0, sourceToken);
			return true;
		}
	}

	/// <summary>
	/// The group that a design-time node starts with: an "&amp;&amp;" with no term yet.
	/// </summary>
	public class DefaultSearchGroup : SearchGroup
	{
		public DefaultSearchGroup()
		{
			Operator = FilterOperator.Create("&&");
		}
	}

	/// <summary>
	/// Base of the field terms of the filter language (ComparisonNode, FieldDescriptor2 ...): the node
	/// that a grammar keyword clones, which then reads the operator (stage Literal) and the value
	/// (stage Value) and hands the next token back to its containing node. The stage is the node's
	/// TokenMode, set by AttachToken.
	/// </summary>
	public abstract partial class FieldMeta : DependencyObject, FilterExpression
	{
		/// <summary>
		/// When set, a value without a following separator ends at the end of the text even outside
		/// strict parsing.
		/// </summary>
		public static bool EndOfStream = false;

		protected static readonly FilterOperator[] __651688714 = { FilterOperator.Create("is null"), FilterOperator.Create("is not null") };

		/// <summary>
		/// Texts that count as the start of a longer operator rather than a complete one.
		/// </summary>
		protected static readonly string[] _1826693005 = { "!" };

		public virtual string _661471647 { get; set; }
		public virtual bool _1659957604 { get; set; }
		public virtual ObservableCollection<FilterOperator> Tokens { get; set; }
		public Type __709042917 = null;
		public Type __1302903020 = null;
		public bool __4439084 = false;
		public FilterOperator __1909498472 = null;
		public QueryToken.NodeKind __664371117 = QueryToken.NodeKind.Operator;
		public QueryToken.NodeKind _1360417693 = QueryToken.NodeKind.Value;
		public int __528019420 = -1;

		private WeakReference containingNode = null;
		private List<FilterExpression> children = new List<FilterExpression>();
		private readonly List<QueryToken> openingTokens = new List<QueryToken>();
		private readonly List<QueryToken> closingTokens = new List<QueryToken>();
		private NodeKind parseResult = NodeKind.Root;

		public abstract FieldMeta Clone();

		public virtual void SetValue(object value)
		{
		}

		protected bool __1931509113(int startIndex, string text, out int index, out string separator)
		{
			return QueryParser.FindNextSeparator(startIndex, text, out index, out separator);
		}

		public virtual bool TryMatch(int position, string text, out List<QueryToken> Hits, out string hint)
		{
			Hits = null;
			hint = "";
			return false;
		}

		public virtual bool TryMatchNext(int position, string text, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPos)
		{
			return TryComplete(position, text, previous, out consumed, out tokens, out errorPos);
		}

		/// <summary>
		/// The parse step of a term that derives from FieldMeta directly; the base takes nothing.
		/// </summary>
		public virtual bool TryComplete(int position, string text, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPos)
		{
			consumed = 0;
			tokens = null;
			errorPos = position;
			return false;
		}

		public virtual FilterExpression ContainingNode
		{
			get { return containingNode == null ? null : containingNode.Target as FilterExpression; }
			set
			{
				if (ContainingNode == value) return;
				if (ContainingNode != null) ContainingNode.Children.Remove(this);
				containingNode = value == null ? null : new WeakReference(value);
				if (value != null && !value.Children.Contains(this)) value.Children.Add(this);
			}
		}

		public List<FilterExpression> Children
		{
			get { return children; }
			set { children = value; }
		}

		public FilterExpression Anchor { get; set; }
		public object Tag { get; set; }
		public List<QueryToken> OpeningTokens { get { openingTokens.Sort(); return openingTokens; } }
		public List<QueryToken> ClosingTokens { get { closingTokens.Sort(); return closingTokens; } }
		public int Index { get; set; } = -1;

		public virtual int TokenMode
		{
			get { return (int)__664371117; }
			set { __664371117 = (QueryToken.NodeKind)value; }
		}

		public bool IsReadOnly => false;
		public bool IsEnabled => true;
		public bool IsActive { get; set; }

		public NodeKind ParseResult
		{
			get { return parseResult; }
			set
			{
				parseResult = value;
				QueryParser.RaiseChanged(this);
			}
		}

		public string DisplayText { get; set; }
		public virtual bool IsHighlighted { get; set; }
		public virtual bool IsSelected { get; set; }
		public bool IsExpanded { get; set; } = true;
		public virtual RootToken Context { get; set; }

		// The members under the names that the terms deriving from FieldMeta directly (and the
		// wrappers that hand them on to the term they wrap) give them: the parse stage, the stage
		// whose brush marks the value, the token position a term attaches at, the member name, the
		// key flag, the record and value types, the chosen operator, the null flag, the texts that
		// only start an operator, and the operator list.
		public virtual QueryToken.NodeKind MatchMode { get => __664371117; set => __664371117 = value; }
		public virtual QueryToken.NodeKind WrappedMode { get => _1360417693; set => _1360417693 = value; }
		public virtual int LevelLimit { get => __528019420; set => __528019420 = value; }
		public virtual string FieldName { get => _661471647; set => _661471647 = value; }
		public virtual string FieldKey { get => _661471647; set => _661471647 = value; }
		public virtual bool IsKey { get => __4439084; set => __4439084 = value; }
		public Type dataType { get => __709042917; set => __709042917 = value; }
		public Type FieldType { get => __1302903020; set => __1302903020 = value; }
		public FilterOperator SelectedOperator { get => __1909498472; set => __1909498472 = value; }
		public virtual bool IsNullable { get => _1659957604; set => _1659957604 = value; }
		protected static readonly string[] ReservedWords = _1826693005;
		public virtual ObservableCollection<FilterOperator> Items { get => Tokens; set => Tokens = value; }
		public virtual ObservableCollection<FilterOperator> DefaultOptions { get => Tokens; set => Tokens = value; }
		public virtual bool IsUnbound { get; set; }
		public virtual FilterExpression ChildNode { get; set; }
		public virtual ValueAssignedHandler PrimaryBrush { get; set; }
		public virtual ValueAssignedHandler SecondaryBrush { get; set; }
		public virtual TokenHandler Style { get; set; }

		public virtual FilterExpression CreateNode()
		{
			return Clone();
		}

		public void AttachToken(QueryToken token, FilterExpression parent, int position, QueryToken previous)
		{
			if (!openingTokens.Contains(token)) openingTokens.Add(token);
			if (!parent.ClosingTokens.Contains(token)) parent.ClosingTokens.Add(token);
			token.Successor = this;
			token.StartPosition = parent.TokenMode;
			token.EndPosition = parent.Index;
			token.ParentIndex = TokenMode;
			token.TokenIndex = Index;
			token.AllowsEmpty = false;
			if (position > -1) TokenMode = position;
			CopyTokenTo(previous);
		}

		public void ApplyToken(QueryToken token)
		{
			TokenMode = token.StartPosition;
			Index = token.EndPosition;
			parseResult = token.Precedence;
		}

		public void CopyTokenTo(QueryToken token)
		{
			if (token == null) return;
			token.StartPosition = TokenMode;
			token.EndPosition = Index;
			token.Precedence = parseResult;
		}

		public virtual void ResetToken()
		{
			__664371117 = QueryToken.NodeKind.Literal;
			Index = -1;
			parseResult = NodeKind.Root;
			IsActive = false;
		}

		/// <summary>
		/// Marks the closing tokens from the given one on (all of them for null) as to be parsed again
		/// and drops the given one.
		/// </summary>
		public void RemoveTokenFrom(QueryToken token)
		{
			bool found = token == null;
			foreach (QueryToken t in ClosingTokens)
			{
				if (t == token) found = true;
				if (found) t.IsRequired = true;
			}
			closingTokens.Remove(token);
		}

		public bool IsAncestorOf(FilterExpression node)
		{
			return node != null && node.ContainingNode == this;
		}

		public virtual bool FindHits(int position, string text, out List<QueryToken> Hits, out string message)
		{
			return TryMatch(position, text, out Hits, out message);
		}

		public IAsyncResult BeginRender(Dispatcher dispatcher, AsyncCallback callback)
		{
			return null;
		}

		public virtual bool FindLeafHits(int position, string text, out List<QueryToken> Hits, out string message)
		{
			return FindHits(position, text, out Hits, out message);
		}

		public virtual bool ParseToken(int position, string text, QueryToken token, out int end, out List<QueryToken> tokens, out int count)
		{
			return TryMatchNext(position, text, token, out end, out tokens, out count);
		}

		public virtual bool ParseTokenAt(int position, string text, QueryToken token, out int end, out List<QueryToken> tokens, out int count)
		{
			return ParseToken(position, text, token, out end, out tokens, out count);
		}

		public virtual Expression ToExpression(Expression d, out string message)
		{
			return ToExpression(d, null, true, out message);
		}

		public virtual Expression ToExpression(Expression d, bool negate, out string message)
		{
			return ToExpression(d, null, negate, out message);
		}

		public virtual Expression ToExpression(Expression d, Expression parameter, out string message)
		{
			return ToExpression(d, parameter, true, out message);
		}

		public virtual Expression ToExpression(Expression d, Expression parameter, bool negate, out string message)
		{
			message = "";
			return null;
		}

		public void RaiseChanged(FilterExpression node)
		{
			if (ContainingNode != null) ContainingNode.RaiseChanged(node);
		}
	}

	/// <summary>
	/// FieldMeta under the names that FieldDescriptor2 and the query sources override: TryScan reads a
	/// token, BuildExpression compiles the term, Mode is the stage, CreateEmpty a blank copy.
	/// </summary>
	public abstract class FilterBase : FieldMeta
	{
		protected static readonly FilterOperator[] NullOperators = __651688714;

		public Type EntityType { get => __709042917; set => __709042917 = value; }
		public Type PropertyType { get => __1302903020; set => __1302903020 = value; }
		public QueryToken.NodeKind Mode { get => __664371117; set => __664371117 = value; }
		public QueryToken.NodeKind CallbackKind { get => _1360417693; set => _1360417693 = value; }
		public int InsertPosition { get => __528019420; set => __528019420 = value; }
		public bool UseNormalization = false;

		public virtual string PropertyName { get => _661471647; set => _661471647 = value; }
		public virtual ObservableCollection<FilterOperator> Operators { get => Tokens; set => Tokens = value; }

		protected bool TryReadValue(int startIndex, string text, out int index, out string separator)
		{
			return __1931509113(startIndex, text, out index, out separator);
		}

		/// <summary>
		/// The value as typed, without surrounding blanks and quotes.
		/// </summary>
		protected string NormalizeValue(string value)
		{
			return value.Trim().Trim('"');
		}

		public virtual FilterExpression CreateEmpty()
		{
			return Clone();
		}

		public override FilterExpression CreateNode()
		{
			return CreateEmpty();
		}

		public virtual bool TryScan(int position, string input, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPosition)
		{
			return base.TryMatchNext(position, input, previous, out consumed, out tokens, out errorPosition);
		}

		public override bool TryMatchNext(int position, string text, QueryToken previous, out int consumed, out List<QueryToken> tokens, out int errorPos)
		{
			return TryScan(position, text, previous, out consumed, out tokens, out errorPos);
		}

		public virtual Expression BuildExpression(Expression d, out string sqlText)
		{
			return BuildExpression(d, null, true, out sqlText);
		}

		public virtual Expression BuildExpression(Expression d, bool buildSql, out string sqlText)
		{
			return BuildExpression(d, null, buildSql, out sqlText);
		}

		public virtual Expression BuildExpression(Expression d, Expression parameterExpr, out string sqlText)
		{
			return BuildExpression(d, parameterExpr, true, out sqlText);
		}

		public virtual Expression BuildExpression(Expression d, Expression parameterExpr, bool buildSql, out string sqlText)
		{
			return base.ToExpression(d, parameterExpr, buildSql, out sqlText);
		}

		public override Expression ToExpression(Expression d, Expression parameter, bool negate, out string message)
		{
			return BuildExpression(d, parameter, negate, out message);
		}
	}

	/// <summary>
	/// A yes/no field term: a ComparisonNode whose value text reads as a bool.
	/// </summary>
	public class BoolColumnCriterion : ComparisonNode
	{
		public BoolColumnCriterion(Type entityType, Type valueType, string propertyName, string name, bool allowNull, bool isNullableType)
			: base(entityType, valueType, propertyName, name, allowNull, isNullableType, v => { bool b; return bool.TryParse(v, out b) ? (object)b : null; })
		{
		}
	}

	/// <summary>
	/// The value handed to a FilterRule's predicate.
	/// </summary>
	public class FilterValue
	{
	}

	/// <summary>
	/// Base of the filter rows (FilterCriterion): change notification for their bound properties.
	/// </summary>
	public abstract class FilterItemBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The row's condition as filter text, or null when it adds none.
		/// </summary>
		public abstract string FilterExpression { get; }

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// The filter root over web links (FileWebUrl2, as the "fileweburl" kind root _1913659182), the node that the
	/// link views parse their field filters into and that "FileWebUrlRef." / "FileWebUrl_FileID." lead into, detached.
	/// </summary>
	public class FileWebUrlRefNode : __1613773853
	{
		public FileWebUrlRefNode() : this(false) { }
		public FileWebUrlRefNode(bool isDetached) : base(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileWebUrl2), isDetached) { }
	}

	/// <summary>
	/// The filter root over folders (Folder2, as the "folder" kind root __1645261588), the node that the folder
	/// catalogs parse into and that "FolderRef." leads into, detached.
	/// </summary>
	public class FolderRefNode : __1613773853
	{
		public FolderRefNode() : this(false) { }
		public FolderRefNode(bool isDetached) : base(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.Folder2), isDetached) { }
	}

	/// <summary>
	/// The filter root over application entries (AppEntry, the records FileSearchQueries' and FileSystemQuery's
	/// sources take), which their search text is parsed into.
	/// </summary>
	public class DefaultFilterKey : __1613773853
	{
		public DefaultFilterKey() : base(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry)) { }
	}

	/// <summary>
	/// The filter root over image handlers (FileRecord2, the records CustomImageHandler's and PagedFileView2's
	/// sources take), which their filter text is parsed into.
	/// </summary>
	public class FilterParserState : __1613773853
	{
		public FilterParserState() : base(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2)) { }
	}

	/// <summary>
	/// The filter root over folder links (NoteRecord, as the "folderlink" kind root _263399443), the node that
	/// FolderLinkView parses into and that "FolderLinkRef." leads into, detached.
	/// </summary>
	public class LinkFilter : __1613773853
	{
		public LinkFilter() : this(false) { }
		public LinkFilter(bool isDetached) : base(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.NoteRecord), isDetached) { }
	}
}
