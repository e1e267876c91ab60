namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System;

	public partial class AudioColumns : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
		public partial class CloneOnlyQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.ItemKeyHelper<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 {
			public override global::System.Collections.Generic.IEnumerable<ItemType> EnumerateItems(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool ok) {
				global::System.Collections.Generic.IEnumerable<ItemType> result;
				if(QueryContext.IsAscending) {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get___733666463", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderBy<ItemType, string>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderBy(this.Source, entry => entry.__733666463);
					}
				}
				else {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get___733666463", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderByDescending<ItemType, string>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderByDescending(this.Source, entry => entry.__733666463);
					}
				}
				ok = true;
				if(QueryContext.SortNode != null) {
					QueryContext.SortNode.Filter.ApplyChain<ItemType>(ref result, out ok);
					if(ok == false)
						return null;
				}
				if(CloneFilterNames != null && CloneFilterNames.Length > 0) {
					var nodes = System.Linq.Enumerable.Where(QueryContext.Nodes, candidate => CloneFilterNames.Contains(candidate.Name));
					var applied = QueryContext.AppliedNodes;
					foreach(var node in nodes) {
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
							continue;
						var found = false;
						foreach(var other in applied) {
							if(other.Name == node.Name) {
								found = true;
								break;
							}
						}
						if(found)
							continue;
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
						node.Filter.Append<ItemType>(ref result, new global::System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out ok);
						if(ok == false)
							return null;
					}
				}
				System.Linq.Expressions.ParameterExpression param;
				if(predicateExpression != null)
					param = predicateExpression.Parameters[0];
				else {
					if(parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				System.Func<ItemType, bool> combined = null;
				System.Func<ItemType, bool> builtFilter = null;
				this.BuildPredicate(record, CloneFilterNames, param, out filter, out builtFilter, out ok);
				if(ok == false)
					return null;
				if(predicateExpression != null) {
					if(filter != null) {
						var parameters = new System.Linq.Expressions.ParameterExpression[] {
							param
						};
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, predicateExpression.Body);
						filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameters);
						combined = (element) => builtFilter(element) && this.predicate(element);
					}
					else {
						filter = predicateExpression;
						builtFilter = this.predicate;
					}
				}
				if(filter != null) {
					if(result is IQueryable<ItemType>) {
						result = System.Linq.Queryable.Where(result as IQueryable<ItemType>, filter);
					}
					else {
						result = System.Linq.Enumerable.Where(result, combined ?? builtFilter);
					}
				}
				return result;
			}
		}
		public class CodeSortedQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.ItemKeyHelper<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 {
			protected string[] filterNames = null;
			
			public CodeSortedQuery(params string[] names) {
				this.filterNames = names;
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
				return (new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.CodeSortedQuery<ItemType>(this.filterNames) {
					ParameterExpr = ParameterExpr
				});
			}
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> EnumerateItems(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool ok) {
				global::System.Collections.Generic.IEnumerable<ItemType> result;
				if(QueryContext.IsAscending) {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get__588733331", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderBy<ItemType, string>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderBy(this.Source, entry => entry._588733331);
					}
				}
				else {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get__588733331", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderByDescending<ItemType, string>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderByDescending(this.Source, entry => entry._588733331);
					}
				}
				ok = true;
				if(QueryContext.SortNode != null) {
					QueryContext.SortNode.Filter.ApplyChain<ItemType>(ref result, out ok);
					if(ok == false)
						return null;
				}
				if(this.filterNames != null && this.filterNames.Length > 0) {
					var nodes = System.Linq.Enumerable.Where(QueryContext.Nodes, candidate => this.filterNames.Contains(candidate.Name));
					var applied = QueryContext.AppliedNodes;
					foreach(var node in nodes) {
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
							continue;
						var found = false;
						foreach(var other in applied) {
							if(other.Name == node.Name) {
								found = true;
								break;
							}
						}
						if(found)
							continue;
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
						node.Filter.Append<ItemType>(ref result, new global::System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out ok);
						if(ok == false)
							return null;
					}
				}
				System.Linq.Expressions.ParameterExpression param;
				if(predicateExpression != null)
					param = predicateExpression.Parameters[0];
				else {
					if(parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				System.Func<ItemType, bool> combined = null;
				System.Func<ItemType, bool> builtFilter = null;
				this.BuildPredicate(record, filterNames, param, out filter, out builtFilter, out ok);
				if(ok == false)
					return null;
				if(predicateExpression != null) {
					if(filter != null) {
						var parameters = new System.Linq.Expressions.ParameterExpression[] {
							param
						};
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, predicateExpression.Body);
						filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameters);
						combined = (element) => builtFilter(element) && this.predicate(element);
					}
					else {
						filter = predicateExpression;
						builtFilter = this.predicate;
					}
				}
				if(filter != null) {
					if(result is IQueryable<ItemType>) {
						result = System.Linq.Queryable.Where(result as IQueryable<ItemType>, filter);
					}
					else {
						result = System.Linq.Enumerable.Where(result, combined ?? builtFilter);
					}
				}
				return result;
			}
		}
		public class TimeSpanSortedQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.ItemKeyHelper<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 {
			protected string[] filterNames = null;
			
			public TimeSpanSortedQuery(params string[] names) {
				this.filterNames = names;
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
				return (new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.TimeSpanSortedQuery<ItemType>(this.filterNames) {
					ParameterExpr = ParameterExpr
				});
			}
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> EnumerateItems(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool ok) {
				global::System.Collections.Generic.IEnumerable<ItemType> result;
				if(QueryContext.IsAscending) {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get___1564892966", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderBy<ItemType, global::System.Nullable<global::System.TimeSpan>>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<global::System.TimeSpan>>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderBy(this.Source, entry => entry.__1564892966);
					}
				}
				else {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get___1564892966", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderByDescending<ItemType, global::System.Nullable<global::System.TimeSpan>>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<global::System.TimeSpan>>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderByDescending(this.Source, entry => entry.__1564892966);
					}
				}
				ok = true;
				if(QueryContext.SortNode != null) {
					QueryContext.SortNode.Filter.ApplyChain<ItemType>(ref result, out ok);
					if(ok == false)
						return null;
				}
				if(this.filterNames != null && this.filterNames.Length > 0) {
					var nodes = System.Linq.Enumerable.Where(QueryContext.Nodes, candidate => this.filterNames.Contains(candidate.Name));
					var applied = QueryContext.AppliedNodes;
					foreach(var node in nodes) {
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
							continue;
						var found = false;
						foreach(var other in applied) {
							if(other.Name == node.Name) {
								found = true;
								break;
							}
						}
						if(found)
							continue;
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
						node.Filter.Append<ItemType>(ref result, new global::System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out ok);
						if(ok == false)
							return null;
					}
				}
				System.Linq.Expressions.ParameterExpression param;
				if(predicateExpression != null)
					param = predicateExpression.Parameters[0];
				else {
					if(parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				System.Func<ItemType, bool> combined = null;
				System.Func<ItemType, bool> builtFilter = null;
				this.BuildPredicate(record, filterNames, param, out filter, out builtFilter, out ok);
				if(ok == false)
					return null;
				if(predicateExpression != null) {
					if(filter != null) {
						var parameters = new System.Linq.Expressions.ParameterExpression[] {
							param
						};
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, predicateExpression.Body);
						filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameters);
						combined = (element) => builtFilter(element) && this.predicate(element);
					}
					else {
						filter = predicateExpression;
						builtFilter = this.predicate;
					}
				}
				if(filter != null) {
					if(result is IQueryable<ItemType>) {
						result = System.Linq.Queryable.Where(result as IQueryable<ItemType>, filter);
					}
					else {
						result = System.Linq.Enumerable.Where(result, combined ?? builtFilter);
					}
				}
				return result;
			}
		}
		public partial class CountSortedQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.ItemKeyHelper<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 {
			protected string[] SelectedNames = null;
			
			public CountSortedQuery(params string[] names) {
				this.SelectedNames = names;
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone() {
				return (new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AudioColumns.CountSortedQuery<ItemType>(this.SelectedNames) {
					ParameterExpr = ParameterExpr
				});
			}
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> EnumerateItems(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool ok) {
				global::System.Collections.Generic.IEnumerable<ItemType> result;
				if(QueryContext.IsAscending) {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get__1405470689", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderBy<ItemType, global::System.Nullable<int>>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<int>>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderBy(this.Source, entry => entry._1405470689);
					}
				}
				else {
					if(this.Source is IQueryable<ItemType>) {
						var source = (this.Source as IQueryable<ItemType>);
						var item = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						var key = System.Linq.Expressions.Expression.Property(item,(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22)).GetMethod("get__1405470689", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)));
						result = (System.Linq.Queryable.OrderByDescending<ItemType, global::System.Nullable<int>>(source, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<int>>>(key, new System.Linq.Expressions.ParameterExpression[] {
							item
						})) as System.Collections.Generic.IEnumerable<ItemType>);
					}
					else {
						result = System.Linq.Enumerable.OrderByDescending(this.Source, entry => entry._1405470689);
					}
				}
				ok = true;
				if(QueryContext.SortNode != null) {
					QueryContext.SortNode.Filter.ApplyChain<ItemType>(ref result, out ok);
					if(ok == false)
						return null;
				}
				if(this.SelectedNames != null && this.SelectedNames.Length > 0) {
					var nodes = System.Linq.Enumerable.Where(QueryContext.Nodes, candidate => this.SelectedNames.Contains(candidate.Name));
					var applied = QueryContext.AppliedNodes;
					foreach(var node in nodes) {
						if(node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled))
							continue;
						var found = false;
						foreach(var other in applied) {
							if(other.Name == node.Name) {
								found = true;
								break;
							}
						}
						if(found)
							continue;
						global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
						node.Filter.Append<ItemType>(ref result, new global::System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out ok);
						if(ok == false)
							return null;
					}
				}
				System.Linq.Expressions.ParameterExpression param;
				if(predicateExpression != null)
					param = predicateExpression.Parameters[0];
				else {
					if(parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				System.Func<ItemType, bool> combined = null;
				System.Func<ItemType, bool> builtFilter = null;
				this.BuildPredicate(record, SelectedNames, param, out filter, out builtFilter, out ok);
				if(ok == false)
					return null;
				if(predicateExpression != null) {
					if(filter != null) {
						var parameters = new System.Linq.Expressions.ParameterExpression[] {
							param
						};
						var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, predicateExpression.Body);
						filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameters);
						combined = (element) => builtFilter(element) && this.predicate(element);
					}
					else {
						filter = predicateExpression;
						builtFilter = this.predicate;
					}
				}
				if(filter != null) {
					if(result is IQueryable<ItemType>) {
						result = System.Linq.Queryable.Where(result as IQueryable<ItemType>, filter);
					}
					else {
						result = System.Linq.Enumerable.Where(result, combined ?? builtFilter);
					}
				}
				return result;
			}
		}
	}
}
#pragma warning restore 1591
