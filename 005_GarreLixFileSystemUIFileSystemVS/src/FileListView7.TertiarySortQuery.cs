/*
 * Builds a sequence for a file entry ordered first by a string key read through a FileEntry9
 * getter, the tertiary key in this class. The context's primary node, then each selected sort node
 * that is enabled and not yet applied, refine that order. The predicate from BuildPredicate, ANDed
 * with FilterExpression when one is set, then filters the result. IQueryable sources receive
 * expression trees, and other sources receive delegates. Clone copies the selection for reuse.
 */
#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	public partial class FileListView7 : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
	
		public class TertiarySortQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Names of the sort nodes this query may append after the primary node; null or empty
			/// skips that stage.
			/// </summary>
			protected global::System.String[] SelectedNames = null;

			public TertiarySortQuery(global::System.String[] names)
			{
				SelectedNames = names;
			}

			/// <summary>
			/// The copy shares the names array and takes ParameterExpr; nothing else is copied.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() 
			{
				return new FileListView7.TertiarySortQuery<ItemType>(SelectedNames){
				ParameterExpr            =  ParameterExpr            
				};
			}

			/// <summary>
			/// Produces a lazy LINQ sequence, or null with success false as soon as a sorter or
			/// BuildPredicate reports failure.
			/// </summary>
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out global::System.Boolean success) 
			{
				global::System.Collections.Generic.IEnumerable<ItemType> source;
				
				// Set true up front so a run where no step fails reports success.
				success = true;
				
				if (QueryContext.IsAscending)
				{
					if (Source is global::System.Linq.IQueryable<ItemType>)
					{
						var queryable = ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						var parameterExpression = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The selector is built as an expression tree, TypeAs to FileEntry3
						// feeding the FileEntry9 getter found by reflection with non-public
						// members included, so a query provider can translate it.
						var memberExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameterExpression, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)),typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).GetMethod("get__1588596689",global::System.Reflection.BindingFlags.Instance| global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic,null,new global::System.Type[] {},null));
						source = global::System.Linq.Queryable.OrderBy(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType,string>>(memberExpression,parameterExpression));
					}
					else
					source = global::System.Linq.Enumerable.OrderBy(Source, d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))._1588596689);
				}
				
				else
				{
					// Descending counterpart of the branch above, on the same getter.
					if (Source is global::System.Linq.IQueryable<ItemType>)
					{
						var queryable = ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						var parameterExpression = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var memberExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameterExpression, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)),typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).GetMethod("get__1588596689",global::System.Reflection.BindingFlags.Instance| global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic,null,new global::System.Type[] {},null));
						source = global::System.Linq.Queryable.OrderByDescending(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType,string>>(memberExpression,parameterExpression));
					}
					else
					source = global::System.Linq.Enumerable.OrderByDescending(Source, d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))._1588596689);
				}

				if (QueryContext.PrimaryNode != null)
				{
					// The primary sorter takes source by ref and may replace it; on failure the
					// method stops before selected nodes or filtering.
					QueryContext.PrimaryNode.Sorter.Apply(ref source, out success);
					
					if (!success)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					// SortNodes order decides which sorter is appended first; the order of names
					// in SelectedNames plays no part.
					foreach (var node in QueryContext.SortNodes.Where(d => global::System.Linq.Enumerable.Contains(SelectedNames, d.Name)))
					{
						if (node.IsDisabled)
							continue;
						
						// Skips a node whose parent is disabled, even though the node itself is
						// enabled.
						if (node.Parent != null && node.Parent.IsDisabled)
							continue;
							
						bool alreadyApplied = false;
							
						// Applied nodes are matched by Name: with SelectedNames {P,Q} and
						// AppliedNodes holding P, only Q is appended.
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
							// The appended key receives IsAscending, so it sorts in the same
							// direction as the base key.
							node.Sorter.Append(ref source, new System.Nullable<System.Boolean>(QueryContext.IsAscending), out AppendResult appendResult, out success);
							
							if (!success)
								return null;
						}
					}
				}

				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> predicateExpression = null;
				global::System.Func<ItemType, bool> 	predicate = null;
				global::System.Func<ItemType, bool> 	combinedPredicate = null;
				
				// The merged lambda below needs one shared parameter, so FilterExpression's own
				// parameter is reused; with no filter, one is created once and cached in the
				// parameter field.
				var lambdaParameter = FilterExpression != null
					? FilterExpression.Parameters[0]
					: (parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));

				// Expression and delegate forms of the selection test come back together, both
				// over lambdaParameter.
				BuildPredicate(entry, SelectedNames, lambdaParameter, out predicateExpression, out predicate, out success);
				
				if(!success)
					return null;
				
				if (FilterExpression != null)
				{
					if (predicateExpression != null)
					{
						// Combines both bodies with short-circuit AND; combinedPredicate mirrors
						// it for in-memory sources.
						var body = global::System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
						
						predicateExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(body, lambdaParameter);
						combinedPredicate = (item =>
						predicate(item) && FilterPredicate(item));
					}
					else
					{
						// With no predicate of its own, the filter is used alone in both forms.
						predicateExpression = FilterExpression;
						predicate = FilterPredicate;
					}
				}

				// The current source is tested again, since the sorters may have swapped it; with
				// no expression the sequence passes through unfiltered.
				if (predicateExpression != null)
					source = (source is global::System.Linq.IQueryable<ItemType>)
						? source.AsQueryable().Where(predicateExpression)
						: source.Where(combinedPredicate != null ? combinedPredicate : predicate);

				return source;
			}
		}
	}
}
