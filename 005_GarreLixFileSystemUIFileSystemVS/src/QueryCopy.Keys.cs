using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What every query copy shares with the queries built on it: the member-path prefix (Path) that a
	/// reference column extends before it hands a node on, the query context the queries read their
	/// direction and column nodes from, and the key filter: the filter text that selects the records
	/// after an entity (a page loader's continuation from the last record of the page before) in the
	/// order of the key columns, "Name > member" terms with the member text from the copy's own
	/// member-path form, parsed into the filter root that the copy creates. Each family calls these
	/// under its own names.
	/// </summary>
	public abstract partial class IQueryCopy
	{
		private string path = "";
		private QueryContext queryContext;

		private delegate string MemberPathForm(RecordBase item, string name, ref int depth, ref bool isProperty, out bool isPath, out bool succeeded);

		public string Path
		{
			get { return path; }
			set { path = value ?? ""; }
		}

		/// <summary>
		/// Made on first use, so a query that no view has handed a context runs ascending with no
		/// column nodes.
		/// </summary>
		public QueryContext QueryContext
		{
			get { return queryContext ?? (queryContext = new QueryContext()); }
			set { queryContext = value; }
		}

		public QueryContext Context { get { return QueryContext; } set { QueryContext = value; } }

		/// <summary>
		/// The lambda parameter the copy's filters are built over, under the name most copies hand on.
		/// </summary>
		public System.Linq.Expressions.ParameterExpression Parameter { get { return ParameterExpr; } set { ParameterExpr = value; } }

		/// <summary>
		/// The sort link of the column node this copy resolves (the node sets it when it is made with
		/// both); Parent is that link's column set, which the flat column lists test for a group marker.
		/// </summary>
		public AppendResult ColumnStep { get; set; }

		public AppendResult Parent
		{
			get { return ColumnStep == null ? null : ColumnStep.ColumnSource; }
		}

		/// <summary>
		/// Appends the ordering of the column this copy resolves, through its sort link; a copy that
		/// resolves none leaves items as they are.
		/// </summary>
		public void Append<T>(ref IEnumerable<T> items, bool? ascending, out AppendResult last, out bool succeeded)
		{
			last = null;
			succeeded = true;
			if (ColumnStep != null) ColumnStep.Append<T>(ref items, ascending, out last, out succeeded);
		}

		/// <summary>
		/// Cleared by a view that takes the copy out of its node's resolution.
		/// </summary>
		public bool IsEnabled { get; set; } = true;

		/// <summary>
		/// Applies the copy's own filter to items, as a step of a node's chain; a copy that holds no
		/// filter leaves them as they are. The query bases apply theirs.
		/// </summary>
		public virtual void Apply<T>(ref IEnumerable<T> items, out bool succeeded)
		{
			succeeded = true;
		}

		public void ApplyDesignationFilter<T>(ref IEnumerable<T> items, out bool succeeded) { Apply<T>(ref items, out succeeded); }
		public void OrderMaterializeData<T>(ref IEnumerable<T> items, out bool succeeded) { Apply<T>(ref items, out succeeded); }

		/// <summary>
		/// The member text of item's named column under the first member-path form that this copy's
		/// family overrides (the base forms report failure); isPath is false when the text is the
		/// value itself rather than a member path.
		/// </summary>
		protected string ResolveMemberText(RecordBase item, string name, out bool isPath, out bool succeeded)
		{
			MemberPathForm[] forms = { Match, BuildClause, BuildCondition, BuildExpression, BuildFilterClause, BuildFilterString, BuildMemberPath,
				BuildPath, Describe, Evaluate, Format, FormatColumn, FormatField, FormatMember, GetExpression, GetFieldPath, GetMemberPath, GetMemberText,
				GetPath, GetPropertyPath, GetSqlValue, RenderClause, RenderField, RenderFilter, RenderTerm, Resolve, ResolveFieldPath, ToSqlClause,
				ToSqlText, Translate, TranslateName, BuildFilterPath, GetBindingPath, ResolveField, ResolveWithPrefix };
			foreach (MemberPathForm form in forms)
			{
				int depth = 0;
				bool isProperty = false;
				string text = form(item, name, ref depth, ref isProperty, out isPath, out succeeded);
				if (succeeded) return text;
			}
			isPath = false;
			succeeded = false;
			return null;
		}

		/// <summary>
		/// The filter text that selects the records after entity in the order of the key columns, each
		/// in the direction it is sorted in (ascending, one a key; none: the query context's direction):
		/// "a > va || a == va &amp;&amp; b > vb" ("&lt;" descending), "==" only in the tie part; a key column
		/// this copy can't resolve fails it. A null value (the text "null", or a nullable member of
		/// entity that holds none) ties as "is null"; nulls sort first, so ascending every value after
		/// it "is not null", and descending the nulls follow every value ("is null"). A yes/no member
		/// (false before true), which the filter language compares only by "==" and "!=", has after
		/// false ascending "a == true", after true descending "a == false".
		/// </summary>
		public string GetKeyText(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, null, out succeeded); }

		public string GetKeyText(object entity, string[] keys, bool[] ascending, out bool succeeded)
		{
			succeeded = true;
			List<string> terms = new List<string>();
			if (keys == null) return "";
			string tie = "";
			for (int i = 0; i < keys.Length; i++)
			{
				string key = keys[i];
				bool isPath;
				string text = ResolveMemberText(entity as RecordBase, key, out isPath, out succeeded);
				if (!succeeded) return null;
				bool up = ascending == null ? QueryContext.IsAscending : ascending[i];
				bool nullable = false;
				object value = isPath ? ReadMember(entity, text, out nullable) : null;
				bool isNull = isPath ? value == null && nullable : text == "null";
				if (value is bool ? (bool)value != up : !isNull) terms.Add(tie + key + (value is bool ? (up ? " == true" : " == false") : (up ? " > " : " < ") + text));
				if (isNull ? up : nullable && !up) terms.Add(tie + key + (isNull ? " is not null" : " is null"));
				tie += (isNull ? key + " is null" : key + " == " + text) + " && ";
			}
			return string.Join(" || ", terms);
		}

		/// <summary>
		/// The value of the member path text reads on entity (the names after the entity's own), and
		/// whether the member's type is nullable; each name is its last declaration, as the record reads it.
		/// </summary>
		private static object ReadMember(object entity, string text, out bool nullable)
		{
			object value = entity;
			Type type = entity == null ? null : entity.GetType();
			foreach (string name in text.Split('.').Skip(1))
			{
				PropertyInfo member = FindMember(type, name);
				type = member == null ? null : member.PropertyType;
				value = value == null || member == null ? null : member.GetValue(value, null);
			}
			nullable = type != null && Nullable.GetUnderlyingType(type) != null;
			return value;
		}

		/// <summary>
		/// The last declaration of the property name on type or its bases (a record hides a base's member
		/// of the name with its own), or null.
		/// </summary>
		private static PropertyInfo FindMember(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				PropertyInfo member = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (member != null) return member;
			}
			return null;
		}

		public string BuildKeyText(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public string BuildKeyString(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public string GetKeyString(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public string GetKeyValues(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }
		public string __1691419486(object entity, string[] keys, out bool succeeded) { return GetKeyText(entity, keys, out succeeded); }

		/// <summary>
		/// The filter root this copy's family creates, under whichever factory the family overrides.
		/// </summary>
		protected FilterExpression CreateFilterRoot()
		{
			return CreateNode() ?? CreateQuery() ?? CreateFilter() ?? CreateRoot() ?? CreateRootTerm() ?? CreateKey() ?? CreateCriteria()
				?? CreateRootCondition() ?? CreateBuilder() ?? CreateFilterBuilder() ?? CreateExpression() ?? CreateFilterExpression() ?? CreateFilterSpec()
				?? CreateTemplate() ?? CreateRule() ?? CreateDescriptor() ?? CreateItemCollection() ?? CreateSortKey() ?? NewCollection() ?? GetSource() ?? GetFolder();
		}

		public FilterExpression ParseCriteria(FilterExpression root, string text) { return ParseCriteria(root, text, null); }

		/// <summary>
		/// Parses text into root itself (QueryParser.ParseQuery parses into a new node of root's
		/// kind) and hands root back, or null when the text is empty or doesn't parse; read, when
		/// given, takes the tokens of each step in order (FilterExpressionBuilder shows them).
		/// </summary>
		public static FilterExpression ParseCriteria(FilterExpression root, string text, List<QueryToken> read)
		{
			if (root == null || string.IsNullOrEmpty(text)) return null;
			FilterExpression current = root;
			int position = 0;
			int length = 0;
			QueryParser.SkipWhitespace(position, text, null, ref length);
			position += length;
			QueryToken.Mode = QueryToken.ParseMode.Strict;
			try
			{
				while (position < text.Length)
				{
					List<QueryToken> tokens;
					int consumed;
					if (!current.ParseToken(position, text, null, out length, out tokens, out consumed)) return null;
					if (read != null) read.AddRange(tokens);
					position = tokens[tokens.Count - 1].Offset + length;
					current = tokens[0].Successor;
				}
				return current == root ? root : null;
			}
			catch
			{
				return null;
			}
		}

		public FilterExpression ResolveNode(FilterExpression root, string text) { return ParseCriteria(root, text); }
		public FilterExpression ParseFilter(FilterExpression root, string text) { return ParseCriteria(root, text); }
		public FilterExpression ParseInto(FilterExpression root, string text) { return ParseCriteria(root, text); }
		public FilterExpression __1214604026(FilterExpression root, string text) { return ParseCriteria(root, text); }
	}
}
