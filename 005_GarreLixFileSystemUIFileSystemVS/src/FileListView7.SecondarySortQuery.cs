/*
 * Builds a sequence for a file entry ordered first by a string key read through a FileEntry9
 * getter, the secondary key in this class. The context's primary node, then each selected, enabled
 * and not-yet-applied sort node, refine that order. The predicate from BuildPredicate, ANDed with
 * FilterExpression when present, then narrows the result. Expression trees serve IQueryable
 * sources and delegates serve in-memory ones. Clone copies the selection so the query can be
 * reused.
 */
#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	
	public partial class FileListView7 : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
	
		public class SecondarySortQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Names of the sort nodes this query may append; null or empty means only the primary
			/// node refines the order.
			/// </summary>
			protected global::System.String[] SelectedNames = null;

			public SecondarySortQuery(global::System.String[] names)
			{
				SelectedNames = names;
			}

			/// <summary>
			/// The clone shares the names array and copies ParameterExpr; other state is not
			/// carried over.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() 
			{
				return new FileListView7.SecondarySortQuery<ItemType>(SelectedNames){
				ParameterExpr            =  ParameterExpr            
				};
			}

			/// <summary>
			/// Returns a deferred LINQ pipeline, or null with success false when the primary
			/// sorter, an appended sorter or BuildPredicate fails.
			/// </summary>
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out global::System.Boolean success) 
			{
				global::System.Collections.Generic.IEnumerable<ItemType> source;
				
				// Begins true so a run where no step reports failure ends with success.
				success = true;
				
				if (QueryContext.IsAscending)
				{
					if (Source is global::System.Linq.IQueryable<ItemType>)
					{
						var queryable = ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						var parameterExpression = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The key selector is assembled by hand: a TypeAs to FileEntry3 feeding
						// the FileEntry9 getter found by reflection, non-public included, so a
						// query provider can translate it.
						var memberExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameterExpression, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)),typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).GetMethod("get___2032496829",global::System.Reflection.BindingFlags.Instance| global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic,null,new global::System.Type[] {},null));
						source = global::System.Linq.Queryable.OrderBy(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType,string>>(memberExpression,parameterExpression));
					}
					else
					source = global::System.Linq.Enumerable.OrderBy(Source, d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__2032496829);
				}
				
				else
				{
					// Same shape as the ascending branch, but with OrderByDescending.
					if (Source is global::System.Linq.IQueryable<ItemType>)
					{
						var queryable = ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable();
						var parameterExpression = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var memberExpression = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(parameterExpression, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)),typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).GetMethod("get___2032496829",global::System.Reflection.BindingFlags.Instance| global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic,null,new global::System.Type[] {},null));
						source = global::System.Linq.Queryable.OrderByDescending(queryable, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType,string>>(memberExpression,parameterExpression));
					}
					else
					source = global::System.Linq.Enumerable.OrderByDescending(Source, d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__2032496829);
				}

				if (QueryContext.PrimaryNode != null)
				{
					// Source goes in by ref, so the primary sorter can hand back a different
					// sequence; failure here returns before any selected node is considered.
					QueryContext.PrimaryNode.Sorter.Apply(ref source, out success);
					
					if (!success)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					// The order comes from SortNodes, not from SelectedNames, so reordering the
					// names array does not change which sorter is appended first.
					foreach (var node in QueryContext.SortNodes.Where(d => global::System.Linq.Enumerable.Contains(SelectedNames, d.Name)))
					{
						if (node.IsDisabled)
							continue;
						
						// A disabled parent suppresses its child even when the child is enabled.
						if (node.Parent != null && node.Parent.IsDisabled)
							continue;
							
						bool alreadyApplied = false;
							
						// Nodes are compared by Name against those already applied: with
						// SelectedNames {X,Y} and AppliedNodes holding Y, only X's sorter is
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
							// The ascending flag is wrapped in a nullable and passed so the
							// appended key sorts in the same direction as the base key.
							node.Sorter.Append(ref source, new System.Nullable<System.Boolean>(QueryContext.IsAscending), out AppendResult appendResult, out success);
							
							if (!success)
								return null;
						}
					}
				}

				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> predicateExpression = null;
				global::System.Func<ItemType, bool> 	predicate = null;
				global::System.Func<ItemType, bool> 	combinedPredicate = null;
				
				// Reusing FilterExpression's own parameter keeps the merged lambda bound to one
				// parameter; otherwise a parameter is created on first use and kept in the
				// parameter field.
				var lambdaParameter = FilterExpression != null
					? FilterExpression.Parameters[0]
					: (parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));

				// The predicate is built over the same parameter in both expression and delegate
				// form.
				BuildPredicate(entry, SelectedNames, lambdaParameter, out predicateExpression, out predicate, out success);
				
				if(!success)
					return null;
				
				if (FilterExpression != null)
				{
					if (predicateExpression != null)
					{
						// Short-circuit AND of both bodies; combinedPredicate gives the in-memory
						// path the same test.
						var body = global::System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body);
						
						predicateExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(body, lambdaParameter);
						combinedPredicate = (item =>
						predicate(item) && FilterPredicate(item));
					}
					else
					{
						// Without a predicate of its own, the filter stands alone in both forms.
						predicateExpression = FilterExpression;
						predicate = FilterPredicate;
					}
				}

				// The source is checked again because the sorters may have replaced it; with no
				// expression the sequence is returned unfiltered.
				if (predicateExpression != null)
					source = (source is global::System.Linq.IQueryable<ItemType>)
						? source.AsQueryable().Where(predicateExpression)
						: source.Where(combinedPredicate != null ? combinedPredicate : predicate);

				return source;
			}
		}
	}
}
