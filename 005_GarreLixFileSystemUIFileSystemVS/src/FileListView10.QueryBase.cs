namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Data.Linq;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileListView10
	{
		/// <summary>
		/// The caches and the combined filter that FileListView10.cs and FileListView10.2.cs read, the record
		/// lookup that ColumnFilter asks for, and the key-text parse of BuildPredicate.
		/// </summary>
		public abstract partial class FileQueryBase<ItemType>
		{
			/// <summary>
			/// ApplyFilter caches a null filter under this node, since a dictionary key cannot be null.
			/// </summary>
			private static FilterExpression defaultKey = new FileFilterGroup();

			/// <summary>
			/// ApplyFilter's cache, per filter node: the expression, the member path and the compiled predicate.
			/// BuildCombinedFilter empties it when the combined filter changes.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> CachedFilters = new Dictionary<FilterExpression, ArrayList>();

			/// <summary>
			/// BuildPredicate's cache, per entity label and key text: the expression, the predicate and the
			/// parameter it was built on.
			/// </summary>
			protected static Dictionary<string, ArrayList> compiledCache = new Dictionary<string, ArrayList>();

			/// <summary>
			/// The filter that BuildCombinedFilter ANDs together for every query of this ItemType, and its
			/// compiled form.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> CombinedExpression = null;

			protected static Func<ItemType, bool> CombinedPredicate = null;

			/// <summary>
			/// The record of Source with the given label that passes the applied filter: the expression for a
			/// query source, the compiled predicate in memory. SingleOrDefault throws when two records share
			/// the label.
			/// </summary>
			public override IFileEntry FindRecord(string label)
			{
				if (Source == null)
					return null;
				if (FilterExpression == null)
					return Source.Where(d => d.Label == label).SingleOrDefault();
				if (Source is IQueryable<ItemType>)
					return Source.AsQueryable().Where(d => d.Label == label).Where(FilterExpression).SingleOrDefault();
				return Source.Where(d => d.Label == label).Where(FilterPredicate).SingleOrDefault();
			}

			/// <summary>
			/// Parses the key text into the filter tree that starts at root, token by token as the views parse
			/// their filter text. Hands back the node the parse ended on (root itself for a complete filter),
			/// or null when a token fails.
			/// </summary>
			protected FilterExpression ResolveNode(FilterExpression root, string keyText)
			{
				FilterExpression current = root;
				List<QueryToken> parsed;
				QueryToken rootToken = new RootToken();
				int position = 0, consumed = 0, errorPosition;
				QueryParser.SkipWhitespace(0, keyText, null, true, ref consumed);
				position += consumed;
				while (position < keyText.Length && current != null)
				{
					if (!current.ParseToken(position, keyText, rootToken, out consumed, out parsed, out errorPosition))
						return null;
					position = parsed[parsed.Count - 1].Offset + consumed;
					current = parsed[0].Successor;
				}
				return current;
			}

			/// <summary>
			/// AddIfLoaded and RemoveIfLoaded touch Source only when it is an EntitySet that has loaded or
			/// assigned values, so that they never force the set to load.
			/// </summary>
			private static bool IsLoadedEntitySet(object source)
			{
				if (source == null || !source.GetType().IsGenericType || source.GetType().GetGenericTypeDefinition() != typeof(EntitySet<>))
					return false;
				return (bool)source.GetType().GetProperty("HasLoadedOrAssignedValues").GetValue(source, null);
			}
		}
	}
}
