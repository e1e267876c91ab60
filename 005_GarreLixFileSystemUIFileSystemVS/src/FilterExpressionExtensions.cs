using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The members the filter editor (007 FilterEditor) reads on a filter: a copy of its template, and the
	/// expression tree of a parsed filter over a parameter of a record type, with its pseudo-code text.
	/// </summary>
	public static class FilterExpressionExtensions
	{
		/// <summary>
		/// A new node of the filter's kind on the same context (the template the editor parses its text
		/// into). A node keeps no text of its own, so the terms parsed into the source are not carried: the
		/// editor parses its own text into the copy (our choice).
		/// </summary>
		public static FilterExpression CreateCopy(this FilterExpression source)
		{
			FilterExpression copy = source.CreateNode();
			copy.Context = source.Context;
			return copy;
		}

		/// <summary>
		/// The filter as a lambda over parameter (null when the filter has no term), and in text its
		/// description (ToExpression's pseudo-code). When parameter's type is not the record type the
		/// filter's fields are over (another generation of the same record), the tree is built over that
		/// record type and each member is then read by its name on parameter.
		/// </summary>
		public static Expression GetExpressionTree(this FilterExpression filter, ParameterExpression parameter, out string text)
		{
			Type recordType = RecordTypeOf(filter);
			Expression body;
			if (recordType == null || recordType.IsAssignableFrom(parameter.Type))
				body = filter.ToExpression(parameter, out text);
			else
			{
				ParameterExpression own = Expression.Parameter(recordType, parameter.Name);
				body = filter.ToExpression(own, out text);
				if (body != null) body = new MemberRebinder(own, parameter).Visit(body);
			}
			return body == null ? null : Expression.Lambda(body, parameter);
		}

		/// <summary>
		/// The record type of the first field found under the filter, not looking into detached roots (the
		/// reference sub-filters over other records).
		/// </summary>
		private static Type RecordTypeOf(FilterExpression filter)
		{
			Queue<FilterExpression> nodes = new Queue<FilterExpression>();
			HashSet<FilterExpression> seen = new HashSet<FilterExpression>();
			nodes.Enqueue(filter);
			while (nodes.Count > 0)
			{
				FilterExpression node = nodes.Dequeue();
				if (!seen.Add(node)) continue;
				FilterBase field = node as FilterBase;
				if (field != null && field.EntityType != null) return field.EntityType;
				SearchNode search = node as SearchNode;
				if (search != null && search != filter && search.IsDetached) continue;
				if (search != null && search.First != null) nodes.Enqueue(search.First);
				if (search != null && search.Groups != null)
					foreach (SearchGroup group in search.Groups)
						if (group.Node != null) nodes.Enqueue(group.Node);
				if (node.Children != null)
					foreach (FilterExpression child in node.Children) nodes.Enqueue(child);
			}
			return null;
		}

		/// <summary>
		/// Reads every member of one parameter by name on another.
		/// </summary>
		private class MemberRebinder : ExpressionVisitor
		{
			private readonly ParameterExpression from;
			private readonly ParameterExpression to;

			public MemberRebinder(ParameterExpression from, ParameterExpression to)
			{
				this.from = from;
				this.to = to;
			}

			protected override Expression VisitMember(MemberExpression node)
			{
				if (node.Expression == from) return Expression.PropertyOrField(to, node.Member.Name);
				return base.VisitMember(node);
			}
		}
	}
}
