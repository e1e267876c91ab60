/*
 * Produces the sorted and filtered item sequence for a file entry. It first orders Source by a
 * string key read through a FileEntry9 getter. The context's primary sort node, then each
 * selected, enabled sort node not yet applied, refine that order. The result is narrowed by the
 * predicate from BuildPredicate, joined with FilterExpression. Queryable sources get expression
 * trees their provider can translate, while other sources get in-memory delegates, and any failing
 * step ends the run with null and success false.
 */
#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	public partial class FileListView7 : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
	
		public partial class DefaultFilter<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The OrderBy and Where calls made here are deferred LINQ, so they run only when the
			/// caller enumerates the returned sequence.
			/// </summary>
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out global::System.Boolean success) 
			{
				global::System.Collections.Generic.IEnumerable<ItemType> source;
				
				// Starts true so that a run where no step reports failure ends with success; each
				// failing step returns null right after its out value is set false.
				success = true;
				
				if (QueryContext.IsAscending)
				{
					if (Source is global::System.Linq.IQueryable<ItemType>)
					{
						var queryable = ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						// For an IQueryable source the sort key is built as an expression tree (d
						// as FileEntry3, then the FileEntry9 getter found by reflection,
						// non-public included) so the provider receives an expression rather than
						// a compiled delegate.
						var parameterExpression = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var memberExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameterExpression, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)),typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).GetMethod("get___1473732534",global::System.Reflection.BindingFlags.Instance| global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic,null,new global::System.Type[] {},null));
						source = global::System.Linq.Queryable.OrderBy(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType,string>>(memberExpression,parameterExpression));
					}
					else
					source = global::System.Linq.Enumerable.OrderBy(Source, d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__1473732534);
				}
				
				else
				{
					// Mirrors the ascending branch with OrderByDescending on the same getter.
					if (Source is global::System.Linq.IQueryable<ItemType>)
					{
						var queryable = ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						var parameterExpression = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var memberExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameterExpression, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)),typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).GetMethod("get___1473732534",global::System.Reflection.BindingFlags.Instance| global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic,null,new global::System.Type[] {},null));
						source = global::System.Linq.Queryable.OrderByDescending(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType,string>>(memberExpression,parameterExpression));
					}
					else
					source = global::System.Linq.Enumerable.OrderByDescending(Source, d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__1473732534);
				}

				if (QueryContext.PrimaryNode != null)
				{
					// The primary node's sorter receives the ordered source by ref so it can
					// replace it; on failure the method returns at once, skipping selected nodes
					// and filtering.
					QueryContext.PrimaryNode.Sorter.Apply(ref source, out success);
					
					if (!success)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					// Nodes are visited in SortNodes order, not SelectedNames order: with
					// SelectedNames {"B","A"} and SortNodes A, B, A's sorter is appended before
					// B's.
					foreach (var node in QueryContext.SortNodes.Where(d => global::System.Linq.Enumerable.Contains(SelectedNames, d.Name)))
					{
						if (node.IsDisabled)
							continue;
						
						// A node under a disabled parent is skipped even when the node itself is
						// enabled.
						if (node.Parent != null && node.Parent.IsDisabled)
							continue;
							
						bool alreadyApplied = false;
							
						// Matching is by Name, so an applied node with the same name blocks this
						// one: with SelectedNames {A,B} and AppliedNodes holding A, only B is
						// appended.
						foreach (var appliedNode in QueryContext.AppliedNodes)
						{
							if (appliedNode.Name == node.Name)
							{
								alreadyApplied = true;
										
								break;
							}
						}
								
						if (!alreadyApplied)
						{
							// The current direction is passed so the added sort key follows
							// IsAscending like the base ordering.
							node.Sorter.Append(ref source, new System.Nullable<System.Boolean>(QueryContext.IsAscending), out AppendResult appendResult, out success);
							
							if (!success)
								return null;
						}
					}
				}

				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> predicateExpression = null;
				global::System.Func<ItemType, bool> 	predicate = null;
				global::System.Func<ItemType, bool> 	combinedPredicate = null;
				
				// The parameter must be the one FilterExpression already uses, because AndAlso
				// below merges both bodies into one lambda over a single parameter; without a
				// filter a parameter is created once and cached in the parameter field.
				var lambdaParameter = FilterExpression != null
					? FilterExpression.Parameters[0]
					: (parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));

				// BuildPredicate yields an expression form and a delegate form of the selection
				// test, both over lambdaParameter.
				BuildPredicate(entry, SelectedNames, lambdaParameter, out predicateExpression, out predicate, out success);
				
				if(!success)
					return null;
				
				if (FilterExpression != null)
				{
					if (predicateExpression != null)
					{
						// Joins the two bodies with short-circuit AND, and builds the matching
						// combinedPredicate so queryable and in-memory sources filter alike.
						var body = global::System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
						
						predicateExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(body, lambdaParameter);
						combinedPredicate = (item =>
						predicate(item) && FilterPredicate(item));
					}
					else
					{
						// With no predicate of its own, the filter alone is used in both forms.
						predicateExpression = FilterExpression;
						predicate = FilterPredicate;
					}
				}

				// The current source is tested again, since the sorters may have replaced it
				// through ref; no expression at all means no filtering.
				if (predicateExpression != null)
					source = (source is global::System.Linq.IQueryable<ItemType>)
						? source.AsQueryable().Where(predicateExpression)
						: source.Where(combinedPredicate != null ? combinedPredicate : predicate);

				return source;
			}
		}
	}
}
