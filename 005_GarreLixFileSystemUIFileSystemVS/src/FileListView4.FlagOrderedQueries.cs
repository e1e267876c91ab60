/*
 * Builds the row sequence for a file list page. It orders a source of file entries on one
 * flag-like property, then layers further sorts, appends and a filter on top. Each Execute reads
 * shared settings from QueryContext: SortAscending picks the direction, PrimaryNode adds its sort,
 * and AllNodes and SortedNodes decide which named nodes still need their sort appended. The filter
 * from BuildFilter is joined with any ExtraFilterExpression and kept both as an expression tree
 * for IQueryable sources and as a delegate for in-memory ones. Any step that reports failure
 * through ok makes Execute return null at once, so callers must test ok before using the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region Folders

	public partial class FileListView4 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class FlagOrderedQueryA<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsCompressed (__1149270320).
			protected override string[] SortFields { get { return new[] { "IsCompressed" }; } }
			/// <summary>
			/// Orders Source by CompressedProperty, read by casting each item to FileEntry5 and
			/// back to IFileEntry. It then applies the primary sort, the appends for FileNames and
			/// the filter, in that order, because each step rewrites returnEnumerable.
			/// </summary>
			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean ok)
			{
				IEnumerable<ItemType> returnEnumerable;

				if (this.QueryContext.SortAscending)
				{
					// An IQueryable source keeps the ordering as an expression tree so its
					// provider can translate it; any other sequence is ordered in memory by LINQ
					// to Objects.
					if (Source is IQueryable<ItemType>)
					{
						returnEnumerable = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy
							(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).CompressedProperty);
					}
					else returnEnumerable = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).CompressedProperty);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						returnEnumerable = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending
							(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).CompressedProperty);
					}
					else returnEnumerable = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).CompressedProperty);
				}

				// With no primary node the property ordering stands alone; otherwise its sorter
				// gets the sequence by ref and may replace it.
				if (this.QueryContext.PrimaryNode != null)
				{
					this.QueryContext.PrimaryNode.Sorter.ApplySort<ItemType>(ref returnEnumerable, out ok);
					// A failed sort ends the query with null, and ok carries the failure to the
					// caller.
					if (!ok)
					{
						return null;
					}
				}
				if (FileNames != null && FileNames.Length > 0)
				{
					// Picks every node whose name appears in FileNames; a node listed twice in
					// AllNodes under one name is visited twice.
					var nodes = this.QueryContext.AllNodes.Where(d => FileNames.Contains(d.Name));
					var sortedNodes = this.QueryContext.SortedNodes;
					foreach (var node in nodes)
					{
						// Nodes that are excluded, or whose direct parent is excluded, are passed
						// over; only one level of ancestry is checked.
						if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						{
						}
						else
						{
							Boolean found = false;
							// A linear scan by name: a node already in SortedNodes has its sort in
							// place and is not appended again. For example, with FileNames
							// {"a","b"} and SortedNodes holding "a", only the sorter of b appends.
							foreach (var sortedNode in sortedNodes)
							{
								if (sortedNode.Name == node.Name)
								{
									found = true; break;
								}
							}
							if (found == false)
							{
								AppendResult appendResult;
								// Append also takes the current direction, so appended sorts
								// follow the same ascending or descending choice as the first
								// ordering.
								node.Sorter.Append<ItemType>(ref returnEnumerable, this.QueryContext.SortAscending, out appendResult, out ok);
								if (!ok)
								{
									return null;
								}
							}
						}
					}
				}

				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = null;
				global::System.Func<ItemType, bool> predicate = null;
				global::System.Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameter;
				// When an extra filter exists its own parameter is reused. The body BuildFilter
				// makes and the extra body then refer to one ParameterExpression and can be joined
				// into a single lambda; with two different parameters the joined lambda would hold
				// an unbound one.
				if (ExtraFilterExpression != null) parameter = ExtraFilterExpression.Parameters[0];
				else
				{
					// The fallback parameter is made once and cached in DefaultParameter, so later
					// runs build filters over the same parameter.
					if (DefaultParameter == null) DefaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = DefaultParameter;
				}
				// BuildFilter returns the filter twice, as an expression for query providers and
				// as a delegate for in-memory use; filterExpression may come back null.
				BuildFilter(entry, FileNames, parameter, out filterExpression, out predicate, out ok);
				if (!ok)
					{
						return null;
					}
					if (ExtraFilterExpression != null) {
						if (filterExpression != null) {
							// Both filters must hold, so their bodies are joined with AndAlso
							// under the shared parameter.
							var body = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body , ExtraFilterExpression.Body);
							var parameters = new ParameterExpression[1];
							parameters[0] = parameter;
							filterExpression = global::System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body,  parameters);
							// The in-memory twin of the joined expression, so both paths keep the
							// same rows.
							combinedPredicate = new global::System.Func<ItemType, bool>(d => predicate(d) && ExtraFilterFunc(d));
						} else {
							// With no filter of its own, the extra filter is used alone, for both
							// the expression and the delegate.
							filterExpression = ExtraFilterExpression;
							predicate = ExtraFilterFunc;
						}
					}
					// When filterExpression is null the sequence is returned unfiltered.
					if (filterExpression != null) {
						// Choosing by runtime type keeps query sources on the expression path.
						// In-memory sequences use the joined delegate if one was made, else the
						// single predicate.
						if (returnEnumerable is IQueryable<ItemType>) returnEnumerable = ((IQueryable<ItemType>)returnEnumerable).AsQueryable().Where(filterExpression);
						else returnEnumerable = returnEnumerable.Where((combinedPredicate != null ? combinedPredicate : predicate));
					}

				return returnEnumerable;
			}
		}
		
		/// <summary>
		/// Same pipeline as FlagOrderedQueryA, ordered on DeviceProperty and driven by the Names
		/// array given to the constructor.
		/// </summary>
		public class FlagOrderedQueryB<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsDevice (_1906627346).
			protected override string[] SortFields { get { return new[] { "IsDevice" }; } }
			/// <summary>
			/// Names whose nodes may need their sort appended, also passed to BuildFilter; null or
			/// empty skips the append step.
			/// </summary>
			protected System.String[] Names = null;
			
			public 
				FlagOrderedQueryB(System.String[] names) {
				Names = names; }
			
			/// <summary>
			/// The copy gets the same Names array, shared rather than copied, and the same
			/// ParameterExpr; the initializer sets no other member.
			/// </summary>
			public override IQueryCopy Clone()
			{
				var f = new FileListView4.FlagOrderedQueryB<ItemType>(this.Names) { ParameterExpr = this.ParameterExpr };
				return f;
			}
			/// <summary>
			/// Runs the same steps as FlagOrderedQueryA.Execute, but orders on DeviceProperty and
			/// uses Names in place of FileNames.
			/// </summary>
			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean ok)
			{
				IEnumerable<ItemType> returnEnumerable;

				if (this.QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						returnEnumerable = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy
							(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).DeviceProperty);
					}
					else returnEnumerable = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).DeviceProperty);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						returnEnumerable = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending
							(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).DeviceProperty);
					}
					else returnEnumerable = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).DeviceProperty);
				}

				if (this.QueryContext.PrimaryNode != null)
				{
					this.QueryContext.PrimaryNode.Sorter.ApplySort<ItemType>(ref returnEnumerable, out ok);
					if (!ok)
					{
						return null;
					}
				}
				// Names from the constructor choose which nodes can have their sorts appended
				// after the primary sort.
				if (Names != null && Names.Length > 0)
				{
					var nodes = this.QueryContext.AllNodes.Where(d => Names.Contains(d.Name));
					var sortedNodes = this.QueryContext.SortedNodes;
					foreach (var node in nodes)
					{
						if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						{
						}
						else
						{
							Boolean found = false;
							foreach (var sortedNode in sortedNodes)
							{
								if (sortedNode.Name == node.Name)
								{
									found = true; break;
								}
							}
							if (found == false)
							{
								AppendResult appendResult;
								node.Sorter.Append<ItemType>(ref returnEnumerable, this.QueryContext.SortAscending, out appendResult, out ok);
								if (!ok)
								{
									return null;
								}
							}
						}
					}
				}

				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = null;
				global::System.Func<ItemType, bool> predicate = null;
				global::System.Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameter;
				if (ExtraFilterExpression != null) parameter = ExtraFilterExpression.Parameters[0];
				else
				{
					if (DefaultParameter == null) DefaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = DefaultParameter;
				}
				// Names goes to BuildFilter as well, so one array feeds both the appended sorts
				// and the filter.
				BuildFilter(entry, Names, parameter, out filterExpression, out predicate, out ok);
				if (!ok)
					{
						return null;
					}
					if (ExtraFilterExpression != null) {
						if (filterExpression != null) {
							var body = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body , ExtraFilterExpression.Body);
							var parameters = new ParameterExpression[1];
							parameters[0] = parameter;
							filterExpression = global::System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body,  parameters);
							combinedPredicate = new global::System.Func<ItemType, bool>(d => predicate(d) && ExtraFilterFunc(d));
						} else {
							filterExpression = ExtraFilterExpression;
							predicate = ExtraFilterFunc;
						}
					}
					if (filterExpression != null) {
						// The expression goes to query providers; the delegate serves in-memory
						// sequences, so the two must describe the same test.
						if (returnEnumerable is IQueryable<ItemType>) returnEnumerable = ((IQueryable<ItemType>)returnEnumerable).AsQueryable().Where(filterExpression);
						else returnEnumerable = returnEnumerable.Where((combinedPredicate != null ? combinedPredicate : predicate));
					}

				return returnEnumerable;
			}
		}
		
		/// <summary>
		/// Same pipeline again, ordered on FlagProperty and driven by its own Names array.
		/// </summary>
		public class FlagOrderedQueryC<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Set only by the constructor and shared with clones.
			/// </summary>
			protected System.String[] Names = null;
			
			public 
				FlagOrderedQueryC(System.String[] names) {
				Names = names; }
			
			/// <summary>
			/// Builds a FlagOrderedQueryC over the same Names and ParameterExpr, so both instances
			/// see any later change to the array's elements.
			/// </summary>
			public override IQueryCopy Clone()
			{
				var f = new FileListView4.FlagOrderedQueryC<ItemType>(this.Names) { ParameterExpr = this.ParameterExpr };
				return f;
			}
			/// <summary>
			/// Orders on FlagProperty, then applies the primary sort, appends for Names not yet in
			/// SortedNodes, and the joined filter.
			/// </summary>
			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out Boolean ok)
			{
				IEnumerable<ItemType> returnEnumerable;

				if (this.QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						returnEnumerable = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy
							(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).FlagProperty);
					}
					else returnEnumerable = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).FlagProperty);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						returnEnumerable = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending
							(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).FlagProperty);
					}
					else returnEnumerable = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).FlagProperty);
				}

				if (this.QueryContext.PrimaryNode != null)
				{
					this.QueryContext.PrimaryNode.Sorter.ApplySort<ItemType>(ref returnEnumerable, out ok);
					if (!ok)
					{
						return null;
					}
				}
				if (Names != null && Names.Length > 0)
				{
					var nodes = this.QueryContext.AllNodes.Where(d => Names.Contains(d.Name));
					var sortedNodes = this.QueryContext.SortedNodes;
					foreach (var node in nodes)
					{
						// The same exclusion rule as the other queries: a node is skipped if it,
						// or its direct parent, is excluded.
						if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
						{
						}
						else
						{
							Boolean found = false;
							foreach (var sortedNode in sortedNodes)
							{
								if (sortedNode.Name == node.Name)
								{
									found = true; break;
								}
							}
							if (found == false)
							{
								AppendResult appendResult;
								node.Sorter.Append<ItemType>(ref returnEnumerable, this.QueryContext.SortAscending, out appendResult, out ok);
								if (!ok)
								{
									return null;
								}
							}
						}
					}
				}

				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = null;
				global::System.Func<ItemType, bool> predicate = null;
				global::System.Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameter;
				if (ExtraFilterExpression != null) parameter = ExtraFilterExpression.Parameters[0];
				else
				{
					if (DefaultParameter == null) DefaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = DefaultParameter;
				}
				// A false ok here returns null before any filter is joined or applied.
				BuildFilter(entry, Names, parameter, out filterExpression, out predicate, out ok);
				if (!ok)
					{
						return null;
					}
					if (ExtraFilterExpression != null) {
						if (filterExpression != null) {
							var body = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body , ExtraFilterExpression.Body);
							var parameters = new ParameterExpression[1];
							parameters[0] = parameter;
							filterExpression = global::System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body,  parameters);
							combinedPredicate = new global::System.Func<ItemType, bool>(d => predicate(d) && ExtraFilterFunc(d));
						} else {
							filterExpression = ExtraFilterExpression;
							predicate = ExtraFilterFunc;
						}
					}
					if (filterExpression != null) {
						// Only the expression reaches an IQueryable, so a test that exists only in
						// the delegate would not apply there.
						if (returnEnumerable is IQueryable<ItemType>) returnEnumerable = ((IQueryable<ItemType>)returnEnumerable).AsQueryable().Where(filterExpression);
						else returnEnumerable = returnEnumerable.Where((combinedPredicate != null ? combinedPredicate : predicate));
					}

				return returnEnumerable;
			}
		}
		
		public partial class FlagOrderedQueryD<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names for this query, stored by the constructor as given; null is accepted.
			/// </summary>
			protected System.String[] Names = null;
			
			public 
				FlagOrderedQueryD(System.String[] names) {
				Names = names; }
			
			/// <summary>
			/// Clone passes on Names and ParameterExpr only, as the other named-query types do.
			/// </summary>
			public override IQueryCopy Clone()
			{
				var f = new FileListView4.FlagOrderedQueryD<ItemType>(this.Names) { ParameterExpr = this.ParameterExpr };
				return f;
			}
		}
	}

	#endregion
}
