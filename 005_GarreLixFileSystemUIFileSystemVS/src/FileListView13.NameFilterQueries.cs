/*
 * Builds sorted and filtered file-entry queries for a file list view through four nested generic
 * classes derived from FileQueryBase. Each of the three BuildQuery methods runs the same stages in
 * the same order. It orders Source by one property read through FileEntry4, ascending or
 * descending per QueryContext.SortAscending, and lets the FilterNode behavior rewrite the
 * sequence. It then appends nodes named in FilterNames that are absent from ExistingNodes, and
 * finally applies a predicate from BuildPredicate joined with FilterExpression. The query stays an
 * expression tree while the sequence is IQueryable and uses delegates otherwise, and any stage
 * reporting failure through succeeded ends the build with null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Xml.XPath;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
		public partial class NameFilterQuery<ItemType> : FileListView13.FileQueryBase<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			#region 'CreateQuery'
			/// <summary>
			/// Starts with succeeded true; each stage may set it false, and the method then returns
			/// null at once instead of a partially built query, so the caller gets either a
			/// complete query or nothing.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> returnValue = null;
				succeeded = true;
				#region 'Query construct'
				// In the in-memory branch, ascending puts false before true, since LINQ to Objects
				// compares bool with false below true; a queryable provider applies its own
				// ordering.
				if (this.QueryContext.SortAscending)
				{
					// A queryable Source gets the sort as an expression tree so its provider can
					// translate it; AsQueryable on a sequence that is already IQueryable returns
					// it typed.
					if ((Source as IQueryable<ItemType>) != null)
					{
						var queryableSource = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression pe = Expression.Parameter(typeof(ItemType), "d");
						// The key lambda's body is d as FileEntry4 followed by the IsReadOnly
						// getter looked up on IFileEntry; the empty Type array selects the
						// parameterless getter, and the lambda is typed Func<ItemType, bool> to
						// match it.
						IEnumerable<ItemType> orderByExpression = queryableSource.OrderBy(Expression.Lambda<Func<ItemType, bool>>(Expression.Property(Expression.TypeAs(pe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), pe));
						returnValue = orderByExpression;
					}
					else
					{
						// Delegate form of the same key; OrderBy is deferred, so the cast and
						// property read happen per element during enumeration, not here.
						returnValue = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).IsReadOnly);
					}
				}
				else
				{
					// Mirror of the ascending branch; in memory, true comes before false.
					if ((Source as IQueryable<ItemType>) != null)
					{
						var queryableSource = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression pe = Expression.Parameter(typeof(ItemType), "d");
						IEnumerable<ItemType> orderByExpression = queryableSource.OrderByDescending(Expression.Lambda<Func<ItemType, bool>>(Expression.Property(Expression.TypeAs(pe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), pe));
						returnValue = orderByExpression;
					}
					else
					{
						returnValue = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).IsReadOnly);
					}
				}
				#endregion
				
				#region 'Filter'
				// The FilterNode behavior receives returnValue by ref and may replace the ordered
				// sequence, so every later stage works on whatever it leaves there.
				if (this.QueryContext.FilterNode != null)
				{
					this.QueryContext.FilterNode.Behavior.ApplyChain<ItemType>(ref returnValue, out succeeded);
					if (succeeded == false)
					{
						return null;
					}
				}
				#endregion
				#region 'Query'
				// A null or empty FilterNames skips the whole append stage.
				if ((FilterNames != null && (FilterNames).Length > 0))
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] listPropSource;
					IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> asociatedProps;
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] existingNodes;
					bool canCreate;
					AppendResult appendResult;
					
					listPropSource = this.QueryContext.AllNodes;
					// Matches AllNodes by exact, case-sensitive name through the string array's
					// Contains; for example, FilterNames {"A","B"} over nodes A, B and C selects A
					// and B.
					asociatedProps = listPropSource.Where(d => FilterNames.Contains(d.Name));
					existingNodes = this.QueryContext.ExistingNodes;
					foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode prop in asociatedProps)
					{
						// Skips a node that is itself excluded or whose direct parent is excluded;
						// only one parent level is checked.
						if (prop.IsExcluded || (prop.Parent != null && prop.Parent.IsExcluded))
						{
							continue;
						}
						// canCreate ends true when ExistingNodes already holds a node of the same
						// name, and only nodes left false are appended; with ExistingNodes {A},
						// only B from the example above is appended.
						canCreate = false;
						foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fp in existingNodes)
						{
							if (fp.Name == prop.Name)
							{
								canCreate = true;
								break;
							}
						}
						// not exists
						if (canCreate == false)
						{
							// Append may replace returnValue and is given the current sort
							// direction; appendResult is not read after the call.
							prop.Behavior.Append<ItemType>(ref returnValue, this.QueryContext.SortAscending, out appendResult, out succeeded);
							if (succeeded == false)
							{
								return null;
							}
						}
					}
				}
				#endregion
				#region 'Filter'
				// expressionFilter serves queryable sequences and the delegates serve in-memory
				// ones; funcFilter is set only when BuildPredicate and FilterExpression both yield
				// a filter.
				Expression<Func<ItemType, bool>> expressionFilter = null;
				Func<ItemType, bool> funcFilter = null;
				
				ParameterExpression parameter;
				// Taking FilterExpression's own parameter lets BuildPredicate build its body on
				// the same ParameterExpression; AndAlso below joins the two bodies under one
				// lambda, which can bind only that single parameter.
				if (FilterExpression != null)
				{
					parameter = FilterExpression.Parameters[0];
				}
				else
				{
					// Without FilterExpression, a parameter is created on first use and cached on
					// the instance, so later calls reuse the same object.
					parameter = this.CachedParameter ?? (this.CachedParameter = Expression.Parameter(typeof(ItemType), "d"));
				}
				Func<ItemType, bool> addedFunccEditors = null;
				// BuildPredicate returns both an expression form and a delegate form of its
				// predicate for entry and FilterNames, built on the chosen parameter.
				this.BuildPredicate(entry, FilterNames, parameter, out expressionFilter, out addedFunccEditors, out succeeded);
				if (succeeded == false)
				{
					return null;
				}
				#endregion
				
				#region 'Combined Filter'
				
				// combine compilable filters
				if (FilterExpression != null)
				{
					if (expressionFilter != null)
					{
						// The BuildPredicate condition comes first, so under short-circuit
						// evaluation FilterExpression is tested only for items that already passed
						// it.
						var combinedExpression = Expression.AndAlso(expressionFilter.Body, FilterExpression.Body);
						
						expressionFilter = Expression.Lambda<Func<ItemType, bool>>(combinedExpression, parameter);
						// Delegate counterpart with the same order; both delegates are invoked at
						// enumeration time, not when this line runs.
						Func<ItemType, bool> addFilter = d => (addedFunccEditors(d) && FilterFunc(d));
						funcFilter = addFilter;
					}
					else
					{
						// With only FilterExpression present, it and FilterFunc become the active
						// pair.
						expressionFilter = FilterExpression;
						addedFunccEditors = FilterFunc;
					}
				}
				
				#endregion
				#region 'Apply filters'
				// When neither source produced a filter, the sorted and appended sequence is
				// returned unfiltered.
				if (expressionFilter != null)
				{
					// The test is made on the current returnValue rather than on Source, because
					// ApplyChain or Append may have replaced it with a sequence of another kind.
					if (returnValue is IQueryable<ItemType>)
					{
						returnValue = ((IQueryable<ItemType>)returnValue).Where(expressionFilter);
					}
					else
					{
						// Uses funcFilter when both filters exist, otherwise the single delegate
						// that came from BuildPredicate or from FilterFunc.
						returnValue = returnValue.Where(funcFilter ?? addedFunccEditors);
					}
				}
				#endregion
				// The result is still deferred; sorting, appending effects and filtering are
				// evaluated when the caller enumerates it.
				return returnValue;
			}
			#endregion
		}
	}
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Runs the same stages as NameFilterQuery.BuildQuery, but orders by SortKey instead of
		/// IsReadOnly.
		/// </summary>
		public class IndexSortFilter<ItemType> : FileListView13.FileQueryBase<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			#region 'CreateEditor'
			/// <summary>
			/// The name list is passed to BuildPredicate and matched against node names in the
			/// append stage.
			/// </summary>
			protected string[] FilterNames = null;
			public IndexSortFilter(string[] names)
			{
				// Keeps the caller's array itself, so later changes the caller makes to it are
				// seen by this query and by its clones.
				FilterNames = names;
			}
			/// <summary>
			/// The copy shares the same FilterNames array and copies ParameterExpr; no other
			/// base-class state is set in this initializer.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView13.IndexSortFilter<ItemType>(FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
			#endregion
			#region 'CreateQuery'
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> returnValue = null;
				succeeded = true;
				#region 'Query construct'
				if (this.QueryContext.SortAscending)
				{
					if ((Source as IQueryable<ItemType>) != null)
					{
						var queryableSource = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression pe = Expression.Parameter(typeof(ItemType), "d");
						// The lambda is typed Func<ItemType, int>; its generic result has to match
						// the getter's return type, or Expression.Lambda throws.
						IEnumerable<ItemType> orderByExpression = queryableSource.OrderBy(Expression.Lambda<Func<ItemType, int>>(Expression.Property(Expression.TypeAs(pe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), pe));
						returnValue = orderByExpression;
					}
					else
					{
						// In memory, integer keys sort numerically; keys 3, 1, 2 come out as 1, 2,
						// 3, or 3, 2, 1 in the descending branch below.
						returnValue = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).SortKey);
					}
				}
				else
				{
					if ((Source as IQueryable<ItemType>) != null)
					{
						var queryableSource = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression pe = Expression.Parameter(typeof(ItemType), "d");
						IEnumerable<ItemType> orderByExpression = queryableSource.OrderByDescending(Expression.Lambda<Func<ItemType, int>>(Expression.Property(Expression.TypeAs(pe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), pe));
						returnValue = orderByExpression;
					}
					else
					{
						returnValue = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).SortKey);
					}
				}
				#endregion
				
				#region 'Filter'
				if (this.QueryContext.FilterNode != null)
				{
					this.QueryContext.FilterNode.Behavior.ApplyChain<ItemType>(ref returnValue, out succeeded);
					if (succeeded == false)
					{
						return null;
					}
				}
				#endregion
				#region 'Query'
				if ((FilterNames != null && (FilterNames).Length > 0))
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] listPropSource;
					IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> asociatedProps;
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] existingNodes;
					bool canCreate;
					AppendResult appendResult;
					
					listPropSource = this.QueryContext.AllNodes;
					// The Where is lazy, so it runs while the foreach enumerates it, after
					// ExistingNodes has been read.
					asociatedProps = listPropSource.Where(d => FilterNames.Contains(d.Name));
					existingNodes = this.QueryContext.ExistingNodes;
					foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode prop in asociatedProps)
					{
						if (prop.IsExcluded || (prop.Parent != null && prop.Parent.IsExcluded))
						{
							continue;
						}
						canCreate = false;
						foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fp in existingNodes)
						{
							if (fp.Name == prop.Name)
							{
								canCreate = true;
								break;
							}
						}
						// not exists
						if (canCreate == false)
						{
							// Each appended node's behavior sees the sequence as left by the
							// previous append, so appends build on each other in AllNodes order.
							prop.Behavior.Append<ItemType>(ref returnValue, this.QueryContext.SortAscending, out appendResult, out succeeded);
							if (succeeded == false)
							{
								return null;
							}
						}
					}
				}
				#endregion
				#region 'Filter'
				Expression<Func<ItemType, bool>> expressionFilter = null;
				Func<ItemType, bool> funcFilter = null;
				
				ParameterExpression parameter;
				if (FilterExpression != null)
				{
					parameter = FilterExpression.Parameters[0];
				}
				else
				{
					parameter = this.CachedParameter ?? (this.CachedParameter = Expression.Parameter(typeof(ItemType), "d"));
				}
				Func<ItemType, bool> addedFunccEditors = null;
				this.BuildPredicate(entry, FilterNames, parameter, out expressionFilter, out addedFunccEditors, out succeeded);
				if (succeeded == false)
				{
					return null;
				}
				#endregion
				
				#region 'Combined Filter'
				
				// combine compilable filters
				if (FilterExpression != null)
				{
					if (expressionFilter != null)
					{
						var combinedExpression = Expression.AndAlso(expressionFilter.Body, FilterExpression.Body);
						
						// parameter here is always FilterExpression's own parameter, because this
						// branch runs only when FilterExpression is set.
						expressionFilter = Expression.Lambda<Func<ItemType, bool>>(combinedExpression, parameter);
						Func<ItemType, bool> addFilter = d => (addedFunccEditors(d) && FilterFunc(d));
						funcFilter = addFilter;
					}
					else
					{
						expressionFilter = FilterExpression;
						addedFunccEditors = FilterFunc;
					}
				}
				
				#endregion
				#region 'Apply filters'
				if (expressionFilter != null)
				{
					if (returnValue is IQueryable<ItemType>)
					{
						// Keeping the filter as an expression lets a queryable result's provider
						// translate it together with the sort.
						returnValue = ((IQueryable<ItemType>)returnValue).Where(expressionFilter);
					}
					else
					{
						returnValue = returnValue.Where(funcFilter ?? addedFunccEditors);
					}
				}
				#endregion
				return returnValue;
			}
			#endregion
		}
	}
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Runs the same stages again, keyed on ArchiveProperty, a nullable bool.
		/// </summary>
		public class NullableFlagFilter<ItemType> : FileListView13.FileQueryBase<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			#region 'CreateEditor'
			protected string[] FilterNames = null;
			public NullableFlagFilter(string[] names)
			{
				FilterNames = names;
			}
			public override IQueryCopy Clone()
			{
				// Copies in the same way as IndexSortFilter.Clone: shared names array, copied
				// ParameterExpr.
				return new FileListView13.NullableFlagFilter<ItemType>(FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
			#endregion
			#region 'CreateQuery'
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> returnValue = null;
				succeeded = true;
				#region 'Query construct'
				if (this.QueryContext.SortAscending)
				{
					if ((Source as IQueryable<ItemType>) != null)
					{
						var queryableSource = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression pe = Expression.Parameter(typeof(ItemType), "d");
						// The key lambda is typed Func<ItemType, bool?> to match the nullable
						// getter; in memory, ascending order puts null first, so keys true, null,
						// false come out as null, false, true.
						IEnumerable<ItemType> orderByExpression = queryableSource.OrderBy(Expression.Lambda<Func<ItemType, System.Nullable<bool>>>(Expression.Property(Expression.TypeAs(pe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), pe));
						returnValue = orderByExpression;
					}
					else
					{
						returnValue = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).ArchiveProperty);
					}
				}
				else
				{
					if ((Source as IQueryable<ItemType>) != null)
					{
						var queryableSource = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression pe = Expression.Parameter(typeof(ItemType), "d");
						// Descending reverses that order in memory: true, false, then null.
						IEnumerable<ItemType> orderByExpression = queryableSource.OrderByDescending(Expression.Lambda<Func<ItemType, System.Nullable<bool>>>(Expression.Property(Expression.TypeAs(pe, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)), pe));
						returnValue = orderByExpression;
					}
					else
					{
						returnValue = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4).ArchiveProperty);
					}
				}
				#endregion
				
				#region 'Filter'
				if (this.QueryContext.FilterNode != null)
				{
					this.QueryContext.FilterNode.Behavior.ApplyChain<ItemType>(ref returnValue, out succeeded);
					if (succeeded == false)
					{
						return null;
					}
				}
				#endregion
				#region 'Query'
				if ((FilterNames != null && (FilterNames).Length > 0))
				{
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] listPropSource;
					IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> asociatedProps;
					GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] existingNodes;
					bool canCreate;
					AppendResult appendResult;
					
					listPropSource = this.QueryContext.AllNodes;
					// As in the other classes, an empty result here appends nothing and leaves
					// returnValue as the filter stage left it.
					asociatedProps = listPropSource.Where(d => FilterNames.Contains(d.Name));
					existingNodes = this.QueryContext.ExistingNodes;
					foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode prop in asociatedProps)
					{
						if (prop.IsExcluded || (prop.Parent != null && prop.Parent.IsExcluded))
						{
							continue;
						}
						canCreate = false;
						foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fp in existingNodes)
						{
							if (fp.Name == prop.Name)
							{
								canCreate = true;
								break;
							}
						}
						// not exists
						if (canCreate == false)
						{
							prop.Behavior.Append<ItemType>(ref returnValue, this.QueryContext.SortAscending, out appendResult, out succeeded);
							if (succeeded == false)
							{
								return null;
							}
						}
					}
				}
				#endregion
				#region 'Filter'
				Expression<Func<ItemType, bool>> expressionFilter = null;
				Func<ItemType, bool> funcFilter = null;
				
				ParameterExpression parameter;
				if (FilterExpression != null)
				{
					parameter = FilterExpression.Parameters[0];
				}
				else
				{
					parameter = this.CachedParameter ?? (this.CachedParameter = Expression.Parameter(typeof(ItemType), "d"));
				}
				Func<ItemType, bool> addedFunccEditors = null;
				// Failure here discards any nodes appended above along with the rest of the query.
				this.BuildPredicate(entry, FilterNames, parameter, out expressionFilter, out addedFunccEditors, out succeeded);
				if (succeeded == false)
				{
					return null;
				}
				#endregion
				
				#region 'Combined Filter'
				
				// combine compilable filters
				if (FilterExpression != null)
				{
					if (expressionFilter != null)
					{
						var combinedExpression = Expression.AndAlso(expressionFilter.Body, FilterExpression.Body);
						
						expressionFilter = Expression.Lambda<Func<ItemType, bool>>(combinedExpression, parameter);
						Func<ItemType, bool> addFilter = d => (addedFunccEditors(d) && FilterFunc(d));
						funcFilter = addFilter;
					}
					else
					{
						expressionFilter = FilterExpression;
						addedFunccEditors = FilterFunc;
					}
				}
				
				#endregion
				#region 'Apply filters'
				if (expressionFilter != null)
				{
					if (returnValue is IQueryable<ItemType>)
					{
						returnValue = ((IQueryable<ItemType>)returnValue).Where(expressionFilter);
					}
					else
					{
						// A null from both delegates cannot reach this call, because
						// expressionFilter is non-null only when one of them was supplied
						// alongside it.
						returnValue = returnValue.Where(funcFilter ?? addedFunccEditors);
					}
				}
				#endregion
				return returnValue;
			}
			#endregion
		}
	}
}
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView13 : DependencyObject, IPagedDocument
	{
		public partial class NameFilterSortQuery<ItemType> : FileListView13.FileQueryBase<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			#region 'CreateEditor'
			/// <summary>
			/// Holds the name list for this query class, in the same way as the other filters.
			/// </summary>
			protected string[] FilterNames = null;
			public NameFilterSortQuery(string[] names)
			{
				FilterNames = names;
			}
			/// <summary>
			/// Returns a new NameFilterSortQuery rather than a base instance, so a copy keeps its
			/// exact query class, its shared names array and its ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView13.NameFilterSortQuery<ItemType>(FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
			#endregion
		}
	}
}
