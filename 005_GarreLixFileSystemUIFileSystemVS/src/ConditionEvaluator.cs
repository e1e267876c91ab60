using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The value stage of a FieldCondition: reads the date text after the chosen operator, attaches
	/// its token to TargetNode at Priority, and turns the text into a constant of FieldType whose
	/// DateTime is of the condition's kind.
	/// </summary>
	public class ConditionEvaluator : FieldMeta
	{
		private readonly DateTimeKind kind = DateTimeKind.Unspecified;
		private string valueText = "";

		public ConditionEvaluator() { }

		public ConditionEvaluator(DateTimeKind kind)
		{
			this.kind = kind;
		}

		public string PropertyName { get => FieldName; set => FieldName = value; }

		/// <summary>The node the value token is attached to (the condition's container, or its root).</summary>
		public FilterExpression TargetNode { get; set; }

		public override FieldMeta Clone()
		{
			return new ConditionEvaluator(kind) { PropertyName = PropertyName, FieldType = FieldType, Context = Context };
		}

		public override void ResetToken()
		{
			base.ResetToken();
			valueText = "";
		}

		/// <summary>
		/// The value runs from offset to the next separator, or to the end of the text at end of
		/// input or in strict mode; otherwise the value is still being typed and nothing is taken.
		/// </summary>
		public override bool TryComplete(int offset, string text, QueryToken previous, out int length, out List<QueryToken> tokens, out int errorPos)
		{
			length = 0;
			tokens = new List<QueryToken>();
			errorPos = -1;
			int end;
			string separator;
			string value;
			if (FindNextSeparator(offset, text, out end, out separator))
				value = text.Substring(offset, end - offset);
			else if (FieldMeta.EndOfStream || QueryToken.Mode == QueryToken.ParseMode.Strict)
				value = text.Substring(offset).TrimEnd();
			else
			{
				errorPos = offset;
				ParseResult = NodeKind.Item;
				return false;
			}
			QueryToken token = QueryParser.DefaultNode.CreateNode();
			token.Text = value;
			token.Offset = offset;
			token.Kind = QueryToken.NodeKind.Value;
			token.SetUpdateHandler(t =>
			{
				valueText = "";
				if (TargetNode != null) TargetNode.OpeningTokens.Remove(t);
				RemoveTokenFrom(t);
				if (Style != null) Style(t);
			});
			tokens.Add(token);
			valueText = value;
			length = value.Length;
			QueryParser.SkipWhitespace(offset, text, tokens, IsExpanded, ref length);
			(TargetNode ?? ContainingNode).AttachToken(token, this, Priority, previous);
			ParseResult = NodeKind.Link;
			DateTime parsed;
			bool valid = TryParse(out parsed);
			if (PrimaryBrush != null) PrimaryBrush(valueText, valid, tokens);
			if (SecondaryBrush != null) SecondaryBrush(valueText, valid, tokens);
			return true;
		}

		private bool TryParse(out DateTime value)
		{
			string text = valueText.Trim("[]\" ".ToCharArray());
			DateTimeStyles styles = kind == DateTimeKind.Utc ? DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal : DateTimeStyles.None;
			bool ok = DateTime.TryParse(text, CultureInfo.CurrentCulture, styles, out value);
			if (ok) value = DateTime.SpecifyKind(value, kind);
			return ok;
		}

		/// <summary>
		/// The typed date as a constant of FieldType; text that is no date throws, like a missing
		/// value in the other terms.
		/// </summary>
		public override Expression ToExpression(Expression d, Expression parameter, bool describe, out string message)
		{
			DateTime value;
			if (!TryParse(out value))
				throw new FormatException(valueText);
			message = describe ? valueText.Trim("[] ".ToCharArray()) : "";
			return Expression.Constant(value, FieldType ?? typeof(DateTime));
		}
	}
}
