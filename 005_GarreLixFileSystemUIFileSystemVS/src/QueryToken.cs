using System;
using System.Collections.Generic;
using System.Windows;

using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region 文本片段
	/// <summary>
	/// 文本片段。用于显示文本
	/// </summary>
	public class QueryToken : DependencyObject, IComparable<QueryToken>
	{
		#region 枚举类型定义

		/// <summary>
		/// 文本域类型枚举类型
		/// </summary>
		public enum NodeKind
		{
			Blank = 0,

			Empty = 1,

			Operator = 2,

			Literal = 3,

			Range = 4,

			Value = 5,

			Group = 6,

			Bracket = 7,

			Delimiter = 8,

			Comment = 9,

			Error = 10,
		}

		/// <summary>
		/// 语法类型枚举类型
		/// </summary>
		public enum ParseMode
		{
			Default = 0,

			Word = 1,

			Operator = 2,

			Group = 3,

			Quote = 4,

			Bracket = 5,

			Strict = 6,

			/// <summary>
			/// The mode the filter parsers (FileListPanel, FileListView9, FileNodeDataStream) set before a
			/// parse, under their name: the same mode as Strict, which the other parsers set there.
			/// </summary>
			End = Strict,
		}

		#endregion

		#region 构造

		/// <summary>
		/// 构造
		/// </summary>
		public QueryToken()
		{
		}

		#endregion

		#region 域的依赖属性定义

		/// <summary>
		/// 表示Text保存到DependencyProperty中的类来保证UI能随数据改变而改变
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(QueryToken),
				new UIPropertyMetadata(""));

		/// <summary>
		/// 表示CommentText保存到DependencyProperty中的类来保证UI能随数据改变而改变
		/// </summary>
		public static readonly DependencyProperty CommentTextProperty =
			DependencyProperty.Register("CommentText", typeof(string), typeof(QueryToken),
				new UIPropertyMetadata(null));

		/// <summary>
		/// 域的类型
		/// </summary>
		public NodeKind Kind
		{
			get => kind;
			set => kind = value;
		}

		private NodeKind kind = NodeKind.Value;

		/// <summary>
		/// 全局辅助语法类型
		/// </summary>
		public static ParseMode Mode
		{
			get => mode;
			set => mode = value;
		}

		//储存辅助语法类型的私有变量
		private static ParseMode mode = ParseMode.Default;

		/// <summary>
		/// 数据段文本
		/// </summary>
		public string Text
		{
			// When AppendTrailingSpace is set, the returned text is one character longer than the
			// stored value, and Size and the text edits below see that extra space.
			get => AppendTrailingSpace ? (string)GetValue(TextProperty) + " " : (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		/// <summary>
		/// The same text under the names that the query nodes (SearchNode, ComparisonNode) use.
		/// </summary>
		public string Value { get => Text; set => Text = value; }

		public string __1154901450 { get => Text; set => Text = value; }

		public bool __287199663 = false;

		public static bool IsTracing = false;

		private bool showComment = false;

		/// <summary>
		/// 注释文本
		/// </summary>
		public string CommentText
		{
			get => (string)GetValue(CommentTextProperty);
			set => SetValue(CommentTextProperty, value);
		}

		public string Comment { get => CommentText; set => CommentText = value; }

		/// <summary>
		/// 是否在显示文本中附带注释文本
		/// </summary>
		public bool ShowComment
		{
			get => showComment;
			set => showComment = value;
		}

		/// <summary>
		/// 显示文本：附带参数列表或注释文本
		/// </summary>
		public string DisplayText
		{
			get
			{
				// Arguments take priority, so when any are set the comment is never shown, even if
				// ShowComment is true.
				string display = Text;
				if (arguments != null && arguments.Length > 0)
				{
					//参数以逗号连起来
					display += ", ";
					// Arguments follow the text, each after ", ", for example "size, 1, 2".
					for (int i = 0; i < arguments.Length; i++)
					{
						display += arguments[i];
						if (i < arguments.Length - 1) display += ", ";
					}
				}
				else if (showComment && !string.IsNullOrEmpty(CommentText))
				{
					//附带注释文本
					display = display + " (" + CommentText + ")";
				}

				return display;
			}
		}

		private string[] arguments = null;

		/// <summary>
		/// 参数列表
		/// </summary>
		public string[] Arguments
		{
			get => arguments;
			set => arguments = value;
		}

		//域在子表达式中的开始位置（用于标识域的位置）
		private int offset;

		/// <summary>
		/// 在子表达式中的开始位置
		/// </summary>
		public virtual int Offset
		{
			get => offset;
			set => offset = value;
		}

		/// <summary>
		/// 当前域的大小
		/// </summary>
		public int Size => Kind == NodeKind.Empty ? 0 : Text.Length + ExtraSize;

		/// <summary>
		/// 父子表达式
		/// </summary>
		public virtual FilterExpression Successor
		{
			get => successor;
			set => successor = value;
		}

		private FilterExpression successor = null;

		/// <summary>
		/// 已保存的用户数据（弱引用）
		/// </summary>
		public object WeakOwner
		{
			get => weakOwner == null ? null : weakOwner.Target;
			// Assigning null still makes a new WeakReference, so the getter returns null in that
			// case too.
			set => weakOwner = new WeakReference(value);
		}

		private WeakReference weakOwner = null;

		#endregion

		#region 公共方法管理片段的子表达式信息

		/// <summary>
		/// 创建一个新的片段
		/// </summary>
		public virtual QueryToken CreateNode()
		{
			var bit = new QueryToken();
			return bit;
		}

		/// <summary>
		/// 将本片段加入到指定的子表达式中，并返回该子表达式。
		/// </summary>
		/// <returns>返回指定的子表达式</returns>
		public FilterExpression LinkTo(FilterExpression expression)
		{
			expression?.ApplyToken(this);
			return expression;
		}

		#endregion

		#region 公共方法管理片段信息

		public int ExtraSize = 0;

		public bool IsRequired = false;

		public bool AllowsMatch = true;

		//分隔符
		public string Separator = null;

		//开始位置
		public int StartPosition = -1;

		//结束位置
		public int EndPosition = -1;

		public global::GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind Precedence = global::GarreLix.FileSystem.UI.FileSystemVShellDB.NodeKind.Root;

		public int TokenIndex = -1;

		public int ParentIndex = -1;

		public bool AllowsEmpty = true;

		public bool IsHidden = false;

		public bool NeedsReparse = false;

		/// <summary>
		/// 为真时，文本末尾附加一个空格
		/// </summary>
		public bool AppendTrailingSpace = false;

		#endregion

		#region 事件实现及辅助方法管理片段信息

		//片段被替换时调用的委托
		private TokenHandler updateHandler = null;

		/// <summary>
		/// 设置片段被替换时调用的处理方法
		/// </summary>
		/// <param name="handler">处理方法</param>
		public void SetUpdateHandler(TokenHandler handler)
		{
			updateHandler = handler;
		}

		/// <summary>
		/// 用目标片段替换本片段：从所属子表达式中移除本片段，并将位置信息和用户数据传给目标片段。
		/// </summary>
		/// <param name="target">替换本片段的目标片段</param>
		public void ReplaceWith(QueryToken target)
		{
			// The token leaves its owning expression before the handler runs, so the handler sees
			// it already removed.
			if (successor != null) successor.OpeningTokens.Remove(this);

			if (target != null)
			{
				target.StartPosition = StartPosition;
				target.EndPosition = EndPosition;
				target.Precedence = Precedence;
				// A RootToken target keeps its NeedsReparse flag, and every other target is marked
				// for reparsing.
				if (!(target is RootToken)) target.NeedsReparse = true;
			}

			if (target != null) target.WeakOwner = WeakOwner;

			updateHandler?.Invoke(this);
		}

		/// <summary>
		/// 在指定位置插入文本
		/// </summary>
		public void InsertText(int startIndex, string value)
		{
			if (startIndex < 0) startIndex = 0;
			// An index at or past the end appends after the last character.
			if (startIndex >= Text.Length)
				Text += value;
			else
				Text = Text.Insert(startIndex, value);
		}

		/// <summary>
		/// 删除指定范围的文本
		/// </summary>
		public void RemoveText(int startIndex, int length)
		{
			if (startIndex < 0) startIndex = 0;
			// A range that reaches or passes the end cuts the text at startIndex, and from index 0
			// it clears the text.
			if (startIndex + length < Text.Length)
				Text = Text.Remove(startIndex, length);
			else if (startIndex > 0)
				Text = Text.Substring(0, startIndex);
			else
				Text = "";
		}

		/// <summary>
		/// 从参数直接复制内容
		/// </summary>
		public void CopyFrom(QueryToken source)
		{
			Kind = source.Kind;
			// Arguments is shared with the source, not copied, and IsHidden, NeedsReparse and the
			// update handler are not copied.
			Text = source.Text;
			Arguments = source.Arguments;
			Offset = source.Offset;
			Successor = source.Successor;
			ExtraSize = source.ExtraSize;
			Separator = source.Separator;
			StartPosition = source.StartPosition;
			EndPosition = source.EndPosition;
			Precedence = source.Precedence;
			TokenIndex = source.TokenIndex;
			ParentIndex = source.ParentIndex;
			IsRequired = source.IsRequired;
			AllowsMatch = source.AllowsMatch;
			AllowsEmpty = source.AllowsEmpty;
			WeakOwner = source.WeakOwner;
		}

		#endregion

		#region 实现IComparable<QueryToken>

		/// <summary>
		/// IComparable<QueryToken>实现：按域开始位置排序
		/// </summary>
		public int CompareTo(QueryToken other)
		{
			// A null other throws here.
			return Offset.CompareTo(other.Offset);
		} //按照域的开始位置进行从小到大排序

		#endregion
	}

	#endregion
}

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// 终结片段：没有所属的子表达式
	/// </summary>
	public class TerminalToken : QueryToken
	{
		/// <summary>
		/// A terminal token never reports an owning expression, and assignments to it are ignored.
		/// </summary>
		public override FilterExpression Successor { get => null; set { } }

		public QueryToken Next = null;
	}
}
