/*
 * Keeps a named filter query and its parsed FilterExpression, with Name, QueryText and Expression
 * stored as WPF dependency properties (defaults "--", "" and null) and editor state kept in plain
 * fields: caret offset, modified flag, last change time and a weakly held target. EnsureParsed
 * parses the text once through QueryParser.ParseQuery and records the outcome in IsValid and
 * IsParsed.
 */
using System;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// 带名称的查询文本及其解析结果
	/// </summary>
	public class ParsedQuery : DependencyObject
	{
		/// <summary>
		/// Backs Text, a plain property that is separate from the QueryText dependency property.
		/// </summary>
		private string text;

		public string Text
		{
			get => text;
			set => text = value;
		}

		public string Name
		{
			get => (string)GetValue(NameProperty);
			set => SetValue(NameProperty, value);
		}

		/// <summary>
		/// 查询文本
		/// </summary>
		public string QueryText
		{
			get => (string)GetValue(QueryTextProperty);
			set => SetValue(QueryTextProperty, value);
		}

		/// <summary>
		/// 解析得到的子表达式
		/// </summary>
		public FilterExpression Expression
		{
			get => (FilterExpression)GetValue(ExpressionProperty);
			set => SetValue(ExpressionProperty, value);
		}

		public bool IsModified
		{
			get => isModified;
			set => isModified = value;
		}

		/// <summary>
		/// 尚未解析时解析查询文本
		/// </summary>
		public void EnsureParsed(FilterExpression root)
		{
			// Once IsParsed is set, changed QueryText is not parsed again until IsParsed is
			// cleared.
			if (IsParsed) return;
			// Empty text marks the query invalid but leaves IsParsed false and Expression
			// unchanged, so the next call checks the text again.
			if (QueryText == "")
			{
				IsValid = false;
			}
			else
			{
				// IsValid receives the inverse of hasError, so after parsing it is false when the text
				// failed to parse.
				Expression = QueryParser.ParseQuery(root, QueryText, out bool hasError);
				IsValid = !hasError;
				IsParsed = true;
			}
		}

		public int CaretOffset
		{
			get => caretOffset;
			set => caretOffset = value;
		}

		public DateTime LastChanged
		{
			get => lastChanged;
			set => lastChanged = value;
		}

		public object WeakTarget
		{
			get => weakTarget == null ? null : weakTarget.Target;
			// The target is held weakly, so the getter returns null once the object has been
			// collected.
			set => weakTarget = new WeakReference(value);
		}

		protected bool isModified = false;

		public bool IsValid = true;

		public bool IsParsed = false;

		private int caretOffset = 0;

		private DateTime lastChanged = DateTime.MinValue;

		private WeakReference weakTarget = null;

		public ParsedQuery()
		{
		}

		public static readonly DependencyProperty NameProperty =
			DependencyProperty.Register("Name", typeof(string), typeof(ParsedQuery),
				new UIPropertyMetadata("--"));

		public static readonly DependencyProperty QueryTextProperty =
			DependencyProperty.Register("QueryText", typeof(string), typeof(ParsedQuery),
				new UIPropertyMetadata(""));

		public static readonly DependencyProperty ExpressionProperty =
			DependencyProperty.Register("Expression", typeof(FilterExpression), typeof(ParsedQuery),
				new UIPropertyMetadata(null));
	}
}
