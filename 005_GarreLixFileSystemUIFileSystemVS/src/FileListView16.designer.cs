namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;

    public partial class FileListView16 : global::System.Windows.DependencyObject, IPagedDocument {
		public partial class FileIdSource11<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
				global::System.Collections.Generic.IEnumerable<ItemType> result;
				succeeded = true;
				if ((QueryContext.SortAscending != false)) {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression sortParam = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression sortMember = global::System.Linq.Expressions.Expression.Property(((global::System.Linq.Expressions.Expression)(global::System.Linq.Expressions.Expression.TypeAs(((global::System.Linq.Expressions.Expression)(sortParam)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)))), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1301504490", ((global::System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) 
										| global::System.Reflection.BindingFlags.Instance), null, new global::System.Type[] {
									}, null));
						global::System.Linq.Expressions.ParameterExpression[] sortParams = new global::System.Linq.Expressions.ParameterExpression[] {
								sortParam};
						result = global::System.Linq.Queryable.OrderBy(query, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, string>>(((global::System.Linq.Expressions.Expression)(sortMember)), sortParams));
					}
					else {
						result = global::System.Linq.Enumerable.OrderBy(Source, ((global::System.Func<ItemType, string>)((d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(((object)(d)) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__1301504490)));
					}
				}
				else {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression sortParam = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression sortMember = global::System.Linq.Expressions.Expression.Property(((global::System.Linq.Expressions.Expression)(global::System.Linq.Expressions.Expression.TypeAs(((global::System.Linq.Expressions.Expression)(sortParam)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)))), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1301504490", ((global::System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) 
										| global::System.Reflection.BindingFlags.Instance), null, new global::System.Type[] {
									}, null));
						global::System.Linq.Expressions.ParameterExpression[] sortParams = new global::System.Linq.Expressions.ParameterExpression[] {
								sortParam};
						result = global::System.Linq.Queryable.OrderByDescending(query, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, string>>(((global::System.Linq.Expressions.Expression)(sortMember)), sortParams));
					}
					else {
						result = global::System.Linq.Enumerable.OrderByDescending(Source, ((global::System.Func<ItemType, string>)((d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(((object)(d)) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__1301504490)));
					}
				}
				if ((QueryContext.PrimaryNode != null)) {
					QueryContext.PrimaryNode.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
					if ((succeeded == false)) {
						return null;
					}
				}
				if (((FilterNames != null) 
							&& (FilterNames.Length > 0))) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] allNodes = QueryContext.AllNodes;
					global::System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> selectedNodes = global::System.Linq.Enumerable.Where(allNodes, ((global::System.Func<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode, bool>)((d) => global::System.Linq.Enumerable.Contains(FilterNames, d.Name))));
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in selectedNodes) {
						if ((node.IsPrimary 
									|| ((node.Parent != null) && node.Parent.IsPrimary))) {
							continue;
						}
						bool applied = false;
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode appliedNode in appliedNodes) {
							if ((appliedNode.Name == node.Name)) {
								applied = true;
								break;
							}
						}
						if ((applied == false)) {
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
							node.Sorter.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out succeeded);
							if ((succeeded == false)) {
								return null;
							}
						}
					}
				}
				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpr = null;
				global::System.Func<ItemType, bool> filterFunc = null;
				global::System.Func<ItemType, bool> combinedFilter = null;
				global::System.Linq.Expressions.ParameterExpression filterParam;
				if ((FilterExpression != null)) {
					filterParam = FilterExpression.Parameters[0];
				}
				else {
					if ((parameter == null)) {
						parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					filterParam = parameter;
				}
				BuildPredicate(entry, FilterNames, filterParam, out filterExpr, out filterFunc, out succeeded);
				if ((succeeded == false)) {
					return null;
				}
				if ((FilterExpression != null)) {
					if ((filterExpr != null)) {
						global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(((global::System.Linq.Expressions.Expression)(body)), new global::System.Linq.Expressions.ParameterExpression[] {
									filterParam});
						combinedFilter = ((global::System.Func<ItemType, bool>)((d) => (filterFunc(d) 
									&& FilterPredicate(d))));
					}
					else {
						filterExpr = FilterExpression;
						filterFunc = FilterPredicate;
					}
				}
				if ((filterExpr != null)) {
					if ((result is global::System.Linq.IQueryable<ItemType>)) {
						result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpr);
					}
					else {
						result = global::System.Linq.Enumerable.Where(result, ((combinedFilter != null) ? combinedFilter : filterFunc));
					}
				}
				return result;
			}
		}
		public class FileIdSource12<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
			protected string[] FilterNames = null;
			public FileIdSource12(string[] names) {
				FilterNames = names;
			}
			public override IQueryCopy Clone() {
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdSource12<ItemType>(FilterNames) {
					ParameterExpr = ParameterExpr
				};
			}
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
				global::System.Collections.Generic.IEnumerable<ItemType> result;
				succeeded = true;
				if ((QueryContext.SortAscending != false)) {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression sortParam = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression sortMember = global::System.Linq.Expressions.Expression.Property(((global::System.Linq.Expressions.Expression)(global::System.Linq.Expressions.Expression.TypeAs(((global::System.Linq.Expressions.Expression)(sortParam)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)))), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", ((global::System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) 
										| global::System.Reflection.BindingFlags.Instance), null, new global::System.Type[] {
									}, null));
						global::System.Linq.Expressions.ParameterExpression[] sortParams = new global::System.Linq.Expressions.ParameterExpression[] {
								sortParam};
						result = global::System.Linq.Queryable.OrderBy(query, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(((global::System.Linq.Expressions.Expression)(sortMember)), sortParams));
					}
					else {
						result = global::System.Linq.Enumerable.OrderBy(Source, ((global::System.Func<ItemType, System.Nullable<bool>>)((d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(((object)(d)) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._1216886533)));
					}
				}
				else {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression sortParam = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression sortMember = global::System.Linq.Expressions.Expression.Property(((global::System.Linq.Expressions.Expression)(global::System.Linq.Expressions.Expression.TypeAs(((global::System.Linq.Expressions.Expression)(sortParam)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)))), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", ((global::System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) 
										| global::System.Reflection.BindingFlags.Instance), null, new global::System.Type[] {
									}, null));
						global::System.Linq.Expressions.ParameterExpression[] sortParams = new global::System.Linq.Expressions.ParameterExpression[] {
								sortParam};
						result = global::System.Linq.Queryable.OrderByDescending(query, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(((global::System.Linq.Expressions.Expression)(sortMember)), sortParams));
					}
					else {
						result = global::System.Linq.Enumerable.OrderByDescending(Source, ((global::System.Func<ItemType, System.Nullable<bool>>)((d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(((object)(d)) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._1216886533)));
					}
				}
				if ((QueryContext.PrimaryNode != null)) {
					QueryContext.PrimaryNode.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
					if ((succeeded == false)) {
						return null;
					}
				}
				if (((FilterNames != null) 
							&& (FilterNames.Length > 0))) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] allNodes = QueryContext.AllNodes;
					global::System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> selectedNodes = global::System.Linq.Enumerable.Where(allNodes, ((global::System.Func<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode, bool>)((d) => global::System.Linq.Enumerable.Contains(FilterNames, d.Name))));
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in selectedNodes) {
						if ((node.IsPrimary 
									|| ((node.Parent != null) && node.Parent.IsPrimary))) {
							continue;
						}
						bool applied = false;
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode appliedNode in appliedNodes) {
							if ((appliedNode.Name == node.Name)) {
								applied = true;
								break;
							}
						}
						if ((applied == false)) {
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
							node.Sorter.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out succeeded);
							if ((succeeded == false)) {
								return null;
							}
						}
					}
				}
				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpr = null;
				global::System.Func<ItemType, bool> filterFunc = null;
				global::System.Func<ItemType, bool> combinedFilter = null;
				global::System.Linq.Expressions.ParameterExpression filterParam;
				if ((FilterExpression != null)) {
					filterParam = FilterExpression.Parameters[0];
				}
				else {
					if ((parameter == null)) {
						parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					filterParam = parameter;
				}
				BuildPredicate(entry, FilterNames, filterParam, out filterExpr, out filterFunc, out succeeded);
				if ((succeeded == false)) {
					return null;
				}
				if ((FilterExpression != null)) {
					if ((filterExpr != null)) {
						global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(((global::System.Linq.Expressions.Expression)(body)), new global::System.Linq.Expressions.ParameterExpression[] {
									filterParam});
						combinedFilter = ((global::System.Func<ItemType, bool>)((d) => (filterFunc(d) 
									&& FilterPredicate(d))));
					}
					else {
						filterExpr = FilterExpression;
						filterFunc = FilterPredicate;
					}
				}
				if ((filterExpr != null)) {
					if ((result is global::System.Linq.IQueryable<ItemType>)) {
						result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpr);
					}
					else {
						result = global::System.Linq.Enumerable.Where(result, ((combinedFilter != null) ? combinedFilter : filterFunc));
					}
				}
				return result;
			}
		}
		public class StateOrderedQuery<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
			protected string[] FilterNames = null;
			public StateOrderedQuery(string[] names) {
				FilterNames = names;
			}
			public override IQueryCopy Clone() {
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.StateOrderedQuery<ItemType>(FilterNames) {
					ParameterExpr = ParameterExpr
				};
			}
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
				global::System.Collections.Generic.IEnumerable<ItemType> result;
				succeeded = true;
				if ((QueryContext.SortAscending != false)) {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression sortParam = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression sortMember = global::System.Linq.Expressions.Expression.Property(((global::System.Linq.Expressions.Expression)(global::System.Linq.Expressions.Expression.TypeAs(((global::System.Linq.Expressions.Expression)(sortParam)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)))), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", ((global::System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) 
										| global::System.Reflection.BindingFlags.Instance), null, new global::System.Type[] {
									}, null));
						global::System.Linq.Expressions.ParameterExpression[] sortParams = new global::System.Linq.Expressions.ParameterExpression[] {
								sortParam};
						result = global::System.Linq.Queryable.OrderBy(query, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(((global::System.Linq.Expressions.Expression)(sortMember)), sortParams));
					}
					else {
						result = global::System.Linq.Enumerable.OrderBy(Source, ((global::System.Func<ItemType, System.Nullable<bool>>)((d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(((object)(d)) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__945901087)));
					}
				}
				else {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression sortParam = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression sortMember = global::System.Linq.Expressions.Expression.Property(((global::System.Linq.Expressions.Expression)(global::System.Linq.Expressions.Expression.TypeAs(((global::System.Linq.Expressions.Expression)(sortParam)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)))), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", ((global::System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) 
										| global::System.Reflection.BindingFlags.Instance), null, new global::System.Type[] {
									}, null));
						global::System.Linq.Expressions.ParameterExpression[] sortParams = new global::System.Linq.Expressions.ParameterExpression[] {
								sortParam};
						result = global::System.Linq.Queryable.OrderByDescending(query, global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(((global::System.Linq.Expressions.Expression)(sortMember)), sortParams));
					}
					else {
						result = global::System.Linq.Enumerable.OrderByDescending(Source, ((global::System.Func<ItemType, System.Nullable<bool>>)((d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(((object)(d)) as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__945901087)));
					}
				}
				if ((QueryContext.PrimaryNode != null)) {
					QueryContext.PrimaryNode.Sorter.ApplyChain<ItemType>(ref result, out succeeded);
					if ((succeeded == false)) {
						return null;
					}
				}
				if (((FilterNames != null) 
							&& (FilterNames.Length > 0))) {
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] allNodes = QueryContext.AllNodes;
					global::System.Collections.Generic.IEnumerable<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> selectedNodes = global::System.Linq.Enumerable.Where(allNodes, ((global::System.Func<global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode, bool>)((d) => global::System.Linq.Enumerable.Contains(FilterNames, d.Name))));
					global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] appliedNodes = QueryContext.AppliedNodes;
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in selectedNodes) {
						if ((node.IsPrimary 
									|| ((node.Parent != null) && node.Parent.IsPrimary))) {
							continue;
						}
						bool applied = false;
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode appliedNode in appliedNodes) {
							if ((appliedNode.Name == node.Name)) {
								applied = true;
								break;
							}
						}
						if ((applied == false)) {
							global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult;
							node.Sorter.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out succeeded);
							if ((succeeded == false)) {
								return null;
							}
						}
					}
				}
				global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpr = null;
				global::System.Func<ItemType, bool> filterFunc = null;
				global::System.Func<ItemType, bool> combinedFilter = null;
				global::System.Linq.Expressions.ParameterExpression filterParam;
				if ((FilterExpression != null)) {
					filterParam = FilterExpression.Parameters[0];
				}
				else {
					if ((parameter == null)) {
						parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					filterParam = parameter;
				}
				BuildPredicate(entry, FilterNames, filterParam, out filterExpr, out filterFunc, out succeeded);
				if ((succeeded == false)) {
					return null;
				}
				if ((FilterExpression != null)) {
					if ((filterExpr != null)) {
						global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
						filterExpr = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(((global::System.Linq.Expressions.Expression)(body)), new global::System.Linq.Expressions.ParameterExpression[] {
									filterParam});
						combinedFilter = ((global::System.Func<ItemType, bool>)((d) => (filterFunc(d) 
									&& FilterPredicate(d))));
					}
					else {
						filterExpr = FilterExpression;
						filterFunc = FilterPredicate;
					}
				}
				if ((filterExpr != null)) {
					if ((result is global::System.Linq.IQueryable<ItemType>)) {
						result = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpr);
					}
					else {
						result = global::System.Linq.Enumerable.Where(result, ((combinedFilter != null) ? combinedFilter : filterFunc));
					}
				}
				return result;
			}
		}
		public partial class FileIdSource13<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
			protected string[] FilterNames = null;
			public FileIdSource13(string[] names) {
				FilterNames = names;
			}
			public override IQueryCopy Clone() {
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdSource13<ItemType>(FilterNames) {
					ParameterExpr = ParameterExpr
				};
			}
		}
    }
}
