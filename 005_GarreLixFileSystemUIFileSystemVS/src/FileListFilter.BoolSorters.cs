/*
 * Orders a sequence of file entries by one boolean key, then applies the query context's primary
 * sort, then any named secondary sorts, then a filter. Each Enumerate picks ascending or
 * descending from QueryContext.IsAscending. When Source is an IQueryable, it builds expression
 * trees; otherwise it uses in-memory delegates. The result keeps passing through the same steps in
 * order. Any step that reports ok as false makes Enumerate return null at once. CreateCopy
 * produces a new instance that carries over the names array and ParameterExpr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter : System.Windows.DependencyObject, IPagedDocument
	{
		#region NullableBoolSorter
		public partial class NullableBoolSorter <ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Runs the pipeline: key ordering, then PrimarySort.ApplySort, then unapplied
			/// name-matched sort nodes, then BuildPredicate combined with FilterExpression. A null
			/// return signals failure through ok and is not an empty result.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> result;
				ok = true;
				// Only the direction differs between the two branches; the key and the Source type
				// test are the same.
				if (QueryContext.IsAscending)
				{
					// For a queryable source, the key is built as an expression tree so the
					// provider receives the ordering itself. The getter is found by reflection
					// with public and non-public instance flags and an empty parameter list.
					if (this.Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)this.Source).AsQueryable();
						var sortParam = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(sortParam, typeof(FileEntry2)), typeof(IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new System.Type[] {}, null));
						result = System.Linq.Queryable.OrderBy<ItemType,bool?>(query, Expression.Lambda<System.Func<ItemType,bool?>>(property, new ParameterExpression[] {sortParam}));
					}
					else
					{
						// The in-memory branch reads the same key through a delegate. With a bool?
						// key, the default comparer puts null first. So ascending gives null,
						// false, true, and descending gives true, false, null.
						result = System.Linq.Enumerable.OrderBy<ItemType,bool?>(this.Source, new System.Func<ItemType,bool?>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as FileEntry2)).__1539410377));
					}
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)this.Source).AsQueryable();
						var sortParam = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(sortParam, typeof(FileEntry2)), typeof(IFileEntry).GetMethod("get___1539410377", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new System.Type[] {}, null));
						result = System.Linq.Queryable.OrderByDescending<ItemType,bool?>(query, Expression.Lambda<System.Func<ItemType,bool?>>(property, new ParameterExpression[] {sortParam}));
					}
					else
					{
						result = System.Linq.Enumerable.OrderByDescending<ItemType,bool?>(this.Source, new System.Func<ItemType,bool?>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as FileEntry2)).__1539410377));
					}
				}
				// The primary sort is applied after this class's own ordering and works on the
				// result by ref. It may replace the sequence.
				if (QueryContext.PrimarySort != null)
				{
					QueryContext.PrimarySort.Sorter.ApplySort<ItemType>(ref result, out ok);
					if (!ok)
					{
						return null;
					}
				}
				if (this.NameFilter != null && this.NameFilter.Length > 0)
				{
					// Only sort nodes whose Name appears in NameFilter are considered. With names
					// {"A"} and nodes A, B, C, only A is visited.
					foreach (var node in QueryContext.SortNodes.Where(d => this.NameFilter.Contains(d.Name)))
					{
						// The && binds tighter than ||. So a node is skipped when it is itself
						// skipped, or when it has a parent that is skipped.
						if (node.IsSkipped || node.Parent != null && node.Parent.IsSkipped) continue;
						bool applied = false;
						// A linear scan by name keeps a node from being appended twice when a node
						// with the same name is already in AppliedNodes.
						foreach (var appliedNode in QueryContext.AppliedNodes)
						{
							if (appliedNode.Name == node.Name)
							{
								applied = true;
								break;
							}
						}
						if (!applied)
						{
							AppendResult appendResult;
							// Each appended sort keeps the shared direction. The first failing
							// append ends Enumerate with null.
							node.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out ok);
							if (!ok)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType,bool>> filter = null;
				Func<ItemType,bool> combinedPredicate = null;
				Func<ItemType,bool> predicate = null;
				// The filter lambda and FilterExpression must share one ParameterExpression, or
				// the AndAlso body below would reference an unbound parameter. Either the
				// parameter of FilterExpression is used, or one is created once and cached in
				// this.parameter.
				ParameterExpression filterParam = this.FilterExpression!=null?this.FilterExpression.Parameters[0]:(this.parameter ?? (this.parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, this.NameFilter, filterParam, out filter, out predicate, out ok);
				if (!ok) return null;
				if (this.FilterExpression != null)
				{
					if (filter != null)
					{
						// Both bodies are joined under the shared parameter, so the provider sees
						// a single Where condition.
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
						filter = (Expression<Func<ItemType, bool>>)System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { filterParam});
						// This is the delegate twin of the joined expression, used when the result
						// is not queryable. Short-circuiting skips FilterPredicate for items that
						// predicate already rejects.
						combinedPredicate = d => predicate(d) && this.FilterPredicate(d);
					}
					else
					{
						// When BuildPredicate yields no filter, the stored expression and delegate
						// pair is used on its own.
						filter = this.FilterExpression;
						predicate = this.FilterPredicate;
					}
				}
				if (filter != null)
				{
					// The result is tested again because ApplySort or Append may have changed its
					// type. A queryable result gets the expression, and anything else gets the
					// delegate.
					if (result is System.Linq.IQueryable<ItemType>)
					{
						result = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)result).AsQueryable(), filter);
					}
					else
					{
						// combinedPredicate is set only when both filters exist. Otherwise
						// predicate holds whichever single filter applies.
						result = System.Linq.Enumerable.Where<ItemType>(result, combinedPredicate ?? predicate);
					}
				}
				// The ordering and Where calls built in this method are deferred, so the returned
				// sequence is evaluated when the caller enumerates it.
				return result;
			}
		}
		#endregion NullableBoolSorter
		#region BoolSorter
		/// <summary>
		/// Sorts by a non-nullable bool key through the same pipeline as NullableBoolSorter. The
		/// names given to the constructor select the secondary sort nodes and are passed to
		/// BuildPredicate.
		/// </summary>
		public class BoolSorter <ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// This may be null or empty. In either case no secondary sort nodes are appended, but
			/// the array is still handed to BuildPredicate.
			/// </summary>
			protected string[] NameFilter = null;
			public BoolSorter(string[] names)
			{
				NameFilter = names;
			}
			/// <summary>
			/// The copy shares the same names array reference and ParameterExpr. It does not carry
			/// over this instance's cached parameter.
			/// </summary>
			public override IQueryCopy CreateCopy()
			{
				return new FileListFilter.BoolSorter<ItemType>(NameFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}
			/// <summary>
			/// The steps match NullableBoolSorter.Enumerate, but the key type is bool instead of
			/// bool?.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> result;
				ok = true;
				if (QueryContext.IsAscending)
				{
					if (this.Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)this.Source).AsQueryable();
						var sortParam = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(sortParam, typeof(FileEntry2)), typeof(IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new System.Type[] {}, null));
						// For a bool key, ascending order puts false before true. For example,
						// keys true, false, true come out as false, true, true.
						result = System.Linq.Queryable.OrderBy<ItemType,bool>(query, Expression.Lambda<System.Func<ItemType,bool>>(property, new ParameterExpression[] {sortParam}));
					}
					else
					{
						// Items are cast to FileEntry2 with as before the key is read, which
						// mirrors the TypeAs node in the queryable branch.
						result = System.Linq.Enumerable.OrderBy<ItemType,bool>(this.Source, new System.Func<ItemType,bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as FileEntry2))._1278711427));
					}
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)this.Source).AsQueryable();
						var sortParam = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(sortParam, typeof(FileEntry2)), typeof(IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new System.Type[] {}, null));
						result = System.Linq.Queryable.OrderByDescending<ItemType,bool>(query, Expression.Lambda<System.Func<ItemType,bool>>(property, new ParameterExpression[] {sortParam}));
					}
					else
					{
						result = System.Linq.Enumerable.OrderByDescending<ItemType,bool>(this.Source, new System.Func<ItemType,bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as FileEntry2))._1278711427));
					}
				}
				// The primary sort runs after the key ordering here as well, and a failure returns
				// null.
				if (QueryContext.PrimarySort != null)
				{
					QueryContext.PrimarySort.Sorter.ApplySort<ItemType>(ref result, out ok);
					if (!ok)
					{
						return null;
					}
				}
				if (this.NameFilter != null && this.NameFilter.Length > 0)
				{
					foreach (var node in QueryContext.SortNodes.Where(d => this.NameFilter.Contains(d.Name)))
					{
						// A skipped node, or a node whose parent is skipped, is never appended.
						if (node.IsSkipped || node.Parent != null && node.Parent.IsSkipped) continue;
						bool applied = false;
						foreach (var appliedNode in QueryContext.AppliedNodes)
						{
							if (appliedNode.Name == node.Name)
							{
								applied = true;
								break;
							}
						}
						if (!applied)
						{
							AppendResult appendResult;
							// This append runs only for names that are not in AppliedNodes.
							node.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out ok);
							if (!ok)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType,bool>> filter = null;
				Func<ItemType,bool> combinedPredicate = null;
				Func<ItemType,bool> predicate = null;
				// The shared parameter is chosen so the two filter bodies bind to the same
				// ParameterExpression.
				ParameterExpression filterParam = this.FilterExpression!=null?this.FilterExpression.Parameters[0]:(this.parameter ?? (this.parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, this.NameFilter, filterParam, out filter, out predicate, out ok);
				if (!ok) return null;
				if (this.FilterExpression != null)
				{
					if (filter != null)
					{
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
						filter = (Expression<Func<ItemType, bool>>)System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { filterParam});
						combinedPredicate = d => predicate(d) && this.FilterPredicate(d);
					}
					else
					{
						filter = this.FilterExpression;
						predicate = this.FilterPredicate;
					}
				}
				if (filter != null)
				{
					// Queryable results take the combined expression, and in-memory results take
					// the delegate.
					if (result is System.Linq.IQueryable<ItemType>)
					{
						result = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)result).AsQueryable(), filter);
					}
					else
					{
						result = System.Linq.Enumerable.Where<ItemType>(result, combinedPredicate ?? predicate);
					}
				}
				return result;
			}
		}
		#endregion BoolSorter
		#region ReadOnlySorter
		/// <summary>
		/// Sorts by the IsReadOnly getter of IFileEntry and otherwise follows BoolSorter step for
		/// step.
		/// </summary>
		public class ReadOnlySorter <ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] NameFilter = null;
			public ReadOnlySorter(string[] names)
			{
				NameFilter = names;
			}
			/// <summary>
			/// The clone keeps the same names and ParameterExpr, so the copy selects the same
			/// secondary sorts.
			/// </summary>
			public override IQueryCopy CreateCopy()
			{
				return new FileListFilter.ReadOnlySorter<ItemType>(NameFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> result;
				ok = true;
				if (QueryContext.IsAscending)
				{
					if (this.Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)this.Source).AsQueryable();
						var sortParam = Expression.Parameter(typeof(ItemType), "d");
						// IsReadOnly is looked up by getter name, so the expression calls the
						// interface accessor on the FileEntry2-typed node.
						var property = Expression.Property(Expression.TypeAs(sortParam, typeof(FileEntry2)), typeof(IFileEntry).GetMethod("get_IsReadOnly", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new System.Type[] {}, null));
						result = System.Linq.Queryable.OrderBy<ItemType,bool>(query, Expression.Lambda<System.Func<ItemType,bool>>(property, new ParameterExpression[] {sortParam}));
					}
					else
					{
						// Ascending places entries that are not read-only before read-only ones,
						// and descending reverses that.
						result = System.Linq.Enumerable.OrderBy<ItemType,bool>(this.Source, new System.Func<ItemType,bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as FileEntry2)).IsReadOnly));
					}
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						var query = ((IQueryable<ItemType>)this.Source).AsQueryable();
						var sortParam = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(sortParam, typeof(FileEntry2)), typeof(IFileEntry).GetMethod("get_IsReadOnly", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new System.Type[] {}, null));
						result = System.Linq.Queryable.OrderByDescending<ItemType,bool>(query, Expression.Lambda<System.Func<ItemType,bool>>(property, new ParameterExpression[] {sortParam}));
					}
					else
					{
						result = System.Linq.Enumerable.OrderByDescending<ItemType,bool>(this.Source, new System.Func<ItemType,bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as FileEntry2)).IsReadOnly));
					}
				}
				if (QueryContext.PrimarySort != null)
				{
					// A failure reported by the primary sort ends enumeration with null.
					QueryContext.PrimarySort.Sorter.ApplySort<ItemType>(ref result, out ok);
					if (!ok)
					{
						return null;
					}
				}
				if (this.NameFilter != null && this.NameFilter.Length > 0)
				{
					foreach (var node in QueryContext.SortNodes.Where(d => this.NameFilter.Contains(d.Name)))
					{
						// Nodes under a skipped parent are excluded together with skipped nodes.
						if (node.IsSkipped || node.Parent != null && node.Parent.IsSkipped) continue;
						bool applied = false;
						foreach (var appliedNode in QueryContext.AppliedNodes)
						{
							if (appliedNode.Name == node.Name)
							{
								applied = true;
								break;
							}
						}
						if (!applied)
						{
							AppendResult appendResult;
							// The shared direction is passed so that appended sorts follow the key
							// order.
							node.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out ok);
							if (!ok)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType,bool>> filter = null;
				Func<ItemType,bool> combinedPredicate = null;
				Func<ItemType,bool> predicate = null;
				ParameterExpression filterParam = this.FilterExpression!=null?this.FilterExpression.Parameters[0]:(this.parameter ?? (this.parameter = Expression.Parameter(typeof(ItemType), "d")));
				// BuildPredicate receives the entry, the names and the shared parameter. If its ok
				// is false, Enumerate stops.
				BuildPredicate(entry, this.NameFilter, filterParam, out filter, out predicate, out ok);
				if (!ok) return null;
				if (this.FilterExpression != null)
				{
					if (filter != null)
					{
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
						filter = (Expression<Func<ItemType, bool>>)System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, new System.Linq.Expressions.ParameterExpression[] { filterParam});
						combinedPredicate = d => predicate(d) && this.FilterPredicate(d);
					}
					else
					{
						filter = this.FilterExpression;
						predicate = this.FilterPredicate;
					}
				}
				if (filter != null)
				{
					// The type test is repeated because the earlier sort steps may have replaced
					// result.
					if (result is System.Linq.IQueryable<ItemType>)
					{
						result = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)result).AsQueryable(), filter);
					}
					else
					{
						result = System.Linq.Enumerable.Where<ItemType>(result, combinedPredicate ?? predicate);
					}
				}
				return result;
			}
		}
		#endregion ReadOnlySorter
		#region IntKeyFileQuery
		public partial class IntKeyFileQuery <ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// These names are carried into each copy made by CreateCopy.
			/// </summary>
			protected string[] NameFilter = null;
			public IntKeyFileQuery(string[] names)
			{
				NameFilter = names;
			}
			/// <summary>
			/// The copy keeps the names array reference and ParameterExpr, the same as the sorter
			/// copies above.
			/// </summary>
			public override IQueryCopy CreateCopy()
			{
				return new FileListFilter.IntKeyFileQuery<ItemType>(NameFilter)
				{
					ParameterExpr = ParameterExpr
				};
			}
		}
		#endregion IntKeyFileQuery
	}
}
