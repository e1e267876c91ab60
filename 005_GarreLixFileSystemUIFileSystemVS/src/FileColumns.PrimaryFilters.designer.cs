#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using Data = GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	public partial class FileColumns : global::System.Windows.DependencyObject, IPagedDocument {
		
		public partial class PrimaryFilter<ItemType> : QueryBase<ItemType> where ItemType : Data.IFileEntry {
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> Execute(Data.IFileEntry entry, out bool succeeded) {
				succeeded = true;
				global::System.Collections.Generic.IEnumerable<ItemType> e;
				if (QueryContext.Ascending) {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression keyParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(Data.FileRecord31)), typeof(Data.IFileEntry).GetMethod("get__685334087", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | (global::System.Reflection.BindingFlags.Instance))), null, new global::System.Type[0], null));
						global::System.Linq.Expressions.ParameterExpression[] keyParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						keyParameters[0] = keyParameter;
						e = global::System.Linq.Queryable.OrderBy(query, global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<bool>>>(keyProperty, keyParameters));
					}
					else {
						e = global::System.Linq.Enumerable.OrderBy(Source, delegate (ItemType d) {  return ((Data.IFileEntry)((object)d as Data.FileRecord31))._685334087; } );
					}
				}
				else {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression keyParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(Data.FileRecord31)), typeof(Data.IFileEntry).GetMethod("get__685334087", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | (global::System.Reflection.BindingFlags.Instance))), null, new global::System.Type[0], null));
						global::System.Linq.Expressions.ParameterExpression[] keyParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						keyParameters[0] = keyParameter;
						e = global::System.Linq.Queryable.OrderByDescending(query, global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<bool>>>(keyProperty, keyParameters));
					}
					else {
						e = global::System.Linq.Enumerable.OrderByDescending(Source, delegate (ItemType d) {  return ((Data.IFileEntry)((object)d as Data.FileRecord31))._685334087; } );
					}
				}
				if ((QueryContext.SortColumn != null)) {
					QueryContext.SortColumn.Sorter.Apply(ref e, out succeeded);
					if ((!succeeded)) {
						return null;
					}
				}
				if (((Names != null) 
							&& (Names.Length > 0))) {
					FileNode[] columns = QueryContext.AllColumns;
					global::System.Collections.Generic.IEnumerable<FileNode> requested = global::System.Linq.Enumerable.Where(columns, delegate (FileNode d) {  return global::System.Linq.Enumerable.Contains(Names, d.Name); } );
					FileNode[] sortedColumns = QueryContext.SortedColumns;
					foreach (FileNode column in requested) {
						if ((column.IsExcluded || ((column.Parent != null) && column.Parent.IsExcluded))) {
							continue;
						}
						bool alreadySorted = false;
						foreach (FileNode sorted in sortedColumns) {
							if ((sorted.Name == column.Name)) {
								alreadySorted = true;
								break;
							}
						}
						if ((!alreadySorted)) {
							AppendResult appendResult;
							column.Sorter.Append(ref e, new global::System.Nullable<bool>(QueryContext.Ascending), out appendResult, out succeeded);
							if ((!succeeded)) {
								return null;
							}
						}
					}
				}
				global::System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combined = null;
				global::System.Linq.Expressions.ParameterExpression whereParameter;
				if ((Where != null)) {
					whereParameter = Where.Parameters[0];
				}
				else {
					if ((DefaultParameter == null)) {
						DefaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					whereParameter = DefaultParameter;
				}
				BuildFilter(entry, Names, whereParameter, out filter, out predicate, out succeeded);
				if ((!succeeded)) {
					return null;
				}
				if ((Where != null)) {
					if ((filter != null)) {
						global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filter.Body, Where.Body);
						global::System.Linq.Expressions.ParameterExpression[] whereParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						whereParameters[0] = whereParameter;
						filter = global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, whereParameters);
						combined = delegate (ItemType d) {  return predicate(d) && CompiledWhere(d); };
					}
					else {
						filter = Where;
						predicate = CompiledWhere;
					}
				}
				if ((filter != null)) {
					if ((e is global::System.Linq.IQueryable<ItemType>)) {
						e = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(e), filter);
					}
					else {
						e = global::System.Linq.Enumerable.Where(e, (combined != null ? combined : predicate));
					}
				}
				return e;
			}
			
		}
		
		public class SecondaryFilter<ItemType> : QueryBase<ItemType> where ItemType : Data.IFileEntry {
			protected string[] requestedNames = null;
			
			public SecondaryFilter(string[] names) {
				requestedNames = names;
			}
			
			public override IQueryCopy Clone() {
				return new SecondaryFilter<ItemType>(requestedNames){
							ParameterExpr = ParameterExpr};
			}
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> Execute(Data.IFileEntry entry, out bool succeeded) {
				succeeded = true;
				global::System.Collections.Generic.IEnumerable<ItemType> e;
				if (QueryContext.Ascending) {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression keyParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(Data.FileRecord31)), typeof(Data.IFileEntry).GetMethod("get__258222084", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | (global::System.Reflection.BindingFlags.Instance))), null, new global::System.Type[0], null));
						global::System.Linq.Expressions.ParameterExpression[] keyParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						keyParameters[0] = keyParameter;
						e = global::System.Linq.Queryable.OrderBy(query, global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<bool>>>(keyProperty, keyParameters));
					}
					else {
						e = global::System.Linq.Enumerable.OrderBy(Source, delegate (ItemType d) {  return ((Data.IFileEntry)((object)d as Data.FileRecord31))._258222084; } );
					}
				}
				else {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression keyParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(Data.FileRecord31)), typeof(Data.IFileEntry).GetMethod("get__258222084", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | (global::System.Reflection.BindingFlags.Instance))), null, new global::System.Type[0], null));
						global::System.Linq.Expressions.ParameterExpression[] keyParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						keyParameters[0] = keyParameter;
						e = global::System.Linq.Queryable.OrderByDescending(query, global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<bool>>>(keyProperty, keyParameters));
					}
					else {
						e = global::System.Linq.Enumerable.OrderByDescending(Source, delegate (ItemType d) {  return ((Data.IFileEntry)((object)d as Data.FileRecord31))._258222084; } );
					}
				}
				if ((QueryContext.SortColumn != null)) {
					QueryContext.SortColumn.Sorter.Apply(ref e, out succeeded);
					if ((!succeeded)) {
						return null;
					}
				}
				if (((requestedNames != null) 
							&& (requestedNames.Length > 0))) {
					FileNode[] columns = QueryContext.AllColumns;
					global::System.Collections.Generic.IEnumerable<FileNode> requested = global::System.Linq.Enumerable.Where(columns, delegate (FileNode d) {  return global::System.Linq.Enumerable.Contains(requestedNames, d.Name); } );
					FileNode[] sortedColumns = QueryContext.SortedColumns;
					foreach (FileNode column in requested) {
						if ((column.IsExcluded || ((column.Parent != null) && column.Parent.IsExcluded))) {
							continue;
						}
						bool alreadySorted = false;
						foreach (FileNode sorted in sortedColumns) {
							if ((sorted.Name == column.Name)) {
								alreadySorted = true;
								break;
							}
						}
						if ((!alreadySorted)) {
							AppendResult appendResult;
							column.Sorter.Append(ref e, new global::System.Nullable<bool>(QueryContext.Ascending), out appendResult, out succeeded);
							if ((!succeeded)) {
								return null;
							}
						}
					}
				}
				global::System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combined = null;
				global::System.Linq.Expressions.ParameterExpression whereParameter;
				if ((Where != null)) {
					whereParameter = Where.Parameters[0];
				}
				else {
					if ((DefaultParameter == null)) {
						DefaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					whereParameter = DefaultParameter;
				}
				BuildFilter(entry, requestedNames, whereParameter, out filter, out predicate, out succeeded);
				if ((!succeeded)) {
					return null;
				}
				if ((Where != null)) {
					if ((filter != null)) {
						global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filter.Body, Where.Body);
						global::System.Linq.Expressions.ParameterExpression[] whereParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						whereParameters[0] = whereParameter;
						filter = global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, whereParameters);
						combined = delegate (ItemType d) {  return predicate(d) && CompiledWhere(d); };
					}
					else {
						filter = Where;
						predicate = CompiledWhere;
					}
				}
				if ((filter != null)) {
					if ((e is global::System.Linq.IQueryable<ItemType>)) {
						e = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(e), filter);
					}
					else {
						e = global::System.Linq.Enumerable.Where(e, (combined != null ? combined : predicate));
					}
				}
				return e;
			}
			
		}
		
		public class TertiaryFilter<ItemType> : QueryBase<ItemType> where ItemType : Data.IFileEntry {
			protected string[] requestedNames = null;
			
			public TertiaryFilter(string[] names) {
				requestedNames = names;
			}
			
			public override IQueryCopy Clone() {
				return new TertiaryFilter<ItemType>(requestedNames){
							ParameterExpr = ParameterExpr};
			}
			
			public override global::System.Collections.Generic.IEnumerable<ItemType> Execute(Data.IFileEntry entry, out bool succeeded) {
				succeeded = true;
				global::System.Collections.Generic.IEnumerable<ItemType> e;
				if (QueryContext.Ascending) {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression keyParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(Data.FileRecord31)), typeof(Data.IFileEntry).GetMethod("get__1349288798", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | (global::System.Reflection.BindingFlags.Instance))), null, new global::System.Type[0], null));
						global::System.Linq.Expressions.ParameterExpression[] keyParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						keyParameters[0] = keyParameter;
						e = global::System.Linq.Queryable.OrderBy(query, global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<bool>>>(keyProperty, keyParameters));
					}
					else {
						e = global::System.Linq.Enumerable.OrderBy(Source, delegate (ItemType d) {  return ((Data.IFileEntry)((object)d as Data.FileRecord31))._1349288798; } );
					}
				}
				else {
					if ((Source is global::System.Linq.IQueryable<ItemType>)) {
						global::System.Linq.IQueryable<ItemType> query = global::System.Linq.Queryable.AsQueryable<ItemType>(Source);
						global::System.Linq.Expressions.ParameterExpression keyParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						global::System.Linq.Expressions.MemberExpression keyProperty = global::System.Linq.Expressions.Expression.Property(global::System.Linq.Expressions.Expression.TypeAs(keyParameter, typeof(Data.FileRecord31)), typeof(Data.IFileEntry).GetMethod("get__1349288798", (global::System.Reflection.BindingFlags.Public | (global::System.Reflection.BindingFlags.NonPublic | (global::System.Reflection.BindingFlags.Instance))), null, new global::System.Type[0], null));
						global::System.Linq.Expressions.ParameterExpression[] keyParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						keyParameters[0] = keyParameter;
						e = global::System.Linq.Queryable.OrderByDescending(query, global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, global::System.Nullable<bool>>>(keyProperty, keyParameters));
					}
					else {
						e = global::System.Linq.Enumerable.OrderByDescending(Source, delegate (ItemType d) {  return ((Data.IFileEntry)((object)d as Data.FileRecord31))._1349288798; } );
					}
				}
				if ((QueryContext.SortColumn != null)) {
					QueryContext.SortColumn.Sorter.Apply(ref e, out succeeded);
					if ((!succeeded)) {
						return null;
					}
				}
				if (((requestedNames != null) 
							&& (requestedNames.Length > 0))) {
					FileNode[] columns = QueryContext.AllColumns;
					global::System.Collections.Generic.IEnumerable<FileNode> requested = global::System.Linq.Enumerable.Where(columns, delegate (FileNode d) {  return global::System.Linq.Enumerable.Contains(requestedNames, d.Name); } );
					FileNode[] sortedColumns = QueryContext.SortedColumns;
					foreach (FileNode column in requested) {
						if ((column.IsExcluded || ((column.Parent != null) && column.Parent.IsExcluded))) {
							continue;
						}
						bool alreadySorted = false;
						foreach (FileNode sorted in sortedColumns) {
							if ((sorted.Name == column.Name)) {
								alreadySorted = true;
								break;
							}
						}
						if ((!alreadySorted)) {
							AppendResult appendResult;
							column.Sorter.Append(ref e, new global::System.Nullable<bool>(QueryContext.Ascending), out appendResult, out succeeded);
							if ((!succeeded)) {
								return null;
							}
						}
					}
				}
				global::System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combined = null;
				global::System.Linq.Expressions.ParameterExpression whereParameter;
				if ((Where != null)) {
					whereParameter = Where.Parameters[0];
				}
				else {
					if ((DefaultParameter == null)) {
						DefaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					whereParameter = DefaultParameter;
				}
				BuildFilter(entry, requestedNames, whereParameter, out filter, out predicate, out succeeded);
				if ((!succeeded)) {
					return null;
				}
				if ((Where != null)) {
					if ((filter != null)) {
						global::System.Linq.Expressions.BinaryExpression body = global::System.Linq.Expressions.Expression.AndAlso(filter.Body, Where.Body);
						global::System.Linq.Expressions.ParameterExpression[] whereParameters = new global::System.Linq.Expressions.ParameterExpression[1];
						whereParameters[0] = whereParameter;
						filter = global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, whereParameters);
						combined = delegate (ItemType d) {  return predicate(d) && CompiledWhere(d); };
					}
					else {
						filter = Where;
						predicate = CompiledWhere;
					}
				}
				if ((filter != null)) {
					if ((e is global::System.Linq.IQueryable<ItemType>)) {
						e = global::System.Linq.Queryable.Where(global::System.Linq.Queryable.AsQueryable(e), filter);
					}
					else {
						e = global::System.Linq.Enumerable.Where(e, (combined != null ? combined : predicate));
					}
				}
				return e;
			}
			
		}
		
		public partial class BoolQuery<ItemType> : QueryBase<ItemType> where ItemType : Data.IFileEntry {
			protected string[] requestedNames = null;
			
			public BoolQuery(string[] names) {
				requestedNames = names;
			}
			
			public override IQueryCopy Clone() {
				return new BoolQuery<ItemType>(requestedNames){
							ParameterExpr = ParameterExpr};
			}
		}
		
	}
}
#pragma warning restore 1591
