#pragma warning disable 1591

using System.Linq;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	partial class FileListView17 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class ColumnOneQuery<ItemType> : FileListView17.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				{success = true;
				System.Collections.Generic.IEnumerable<ItemType> @object;
				if(QueryContext.IsAscending)
				{
					if(this.Source is System.Linq.IQueryable<ItemType>)
				{
				System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				@object = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213",	System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null)), sortParameter));
				}
			else
			@object = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._575200213);
			
				}
			else
				{if(this.Source is System.Linq.IQueryable<ItemType>)
				{
				System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				@object = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213",	System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null)), sortParameter));
				}
			else
			@object = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._575200213);
			}
			if(QueryContext.GroupingColumn != null)
				{QueryContext.GroupingColumn.Sorter.ApplyChain<ItemType>(ref @object, out success); if(!success) return null;}
			if(FileNames != null && FileNames.Length > 0)
				{
					var requestedColumns = from column in QueryContext.Columns
					where System.Linq.Enumerable.Contains(FileNames, column.Name)
					where !column.IsDisabled && !(column.Parent != null && column.Parent.IsDisabled)
					select column;
					var sortedColumns = QueryContext.SortedColumns;
					AppendResult appendResult;
					foreach(var column in requestedColumns)
						{
							bool found = false;
							foreach(var sorted in sortedColumns)
								if(sorted.Name == column.Name) {found = true; break;}
							if(!found)
								{column.Sorter.Append<ItemType>(ref @object, QueryContext.IsAscending, out appendResult, out success); if(!success) return null;}
						}
				}
			
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combinedPredicate = null;
				if(FilterExpression != null)
				{
				System.Linq.Expressions.ParameterExpression parameterExpression = FilterExpression.Parameters[0];
				BuildPredicate(entry, FileNames, parameterExpression, out predicateExpression, out predicate, out success); if(!success) return null;
				if(predicateExpression != null)
				{
					predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {parameterExpression});
					combinedPredicate = (d) => (predicate(d) && FilterPredicate(d));
				}
				else
				{
					predicateExpression = FilterExpression;
					predicate = this.FilterPredicate;
				}
				
				}
			else
				{
				if(parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Linq.Expressions.ParameterExpression parameterExpression = parameter;
				BuildPredicate(entry, FileNames, parameterExpression, out predicateExpression, out predicate, out success); if(!success) return null;
				}
			
				if(predicateExpression != null)
					{
						if(@object is System.Linq.IQueryable<ItemType>) @object = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(@object), predicateExpression);
						else @object = System.Linq.Enumerable.Where(@object, combinedPredicate ?? predicate);
					}
				result = @object;
			}
			return result;
		}
	}
	}

	partial class FileListView17
	{
		public partial class ColumnTwoQuery<ItemType> : FileListView17.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string [] FilterNames = null;
			
			public ColumnTwoQuery(string[] names)
			{
				FilterNames = names; 
			}

			public override IQueryCopy Clone()
			{
				return new FileListView17.ColumnTwoQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
			}

			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				{success = true;
				System.Collections.Generic.IEnumerable<ItemType> @object;
				if(QueryContext.IsAscending)
				{
					if(this.Source is System.Linq.IQueryable<ItemType>)
				{
				System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				@object = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087",	System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null)), sortParameter));
				}
			else
			@object = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._685334087);
			
				}
			else
				{if(this.Source is System.Linq.IQueryable<ItemType>)
				{
				System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				@object = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087",	System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null)), sortParameter));
				}
			else
			@object = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._685334087);
			}
			if(QueryContext.GroupingColumn != null)
				{QueryContext.GroupingColumn.Sorter.ApplyChain<ItemType>(ref @object, out success); if(!success) return null;}
			if(FilterNames != null && FilterNames.Length > 0)
				{
					var requestedColumns = from column in QueryContext.Columns
					where System.Linq.Enumerable.Contains(FilterNames, column.Name)
					where !column.IsDisabled && !(column.Parent != null && column.Parent.IsDisabled)
					select column;
					var sortedColumns = QueryContext.SortedColumns;
					AppendResult appendResult;
					foreach(var column in requestedColumns)
						{
							bool found = false;
							foreach(var sorted in sortedColumns)
								if(sorted.Name == column.Name) {found = true; break;}
							if(!found)
								{column.Sorter.Append<ItemType>(ref @object, QueryContext.IsAscending, out appendResult, out success); if(!success) return null;}
						}
				}
			
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combinedPredicate = null;
				if(FilterExpression != null)
				{
				System.Linq.Expressions.ParameterExpression parameterExpression = FilterExpression.Parameters[0];
				BuildPredicate(entry, FilterNames, parameterExpression, out predicateExpression, out predicate, out success); if(!success) return null;
				if(predicateExpression != null)
				{
					predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {parameterExpression});
					combinedPredicate = (d) => (predicate(d) && FilterPredicate(d));
				}
				else
				{
					predicateExpression = FilterExpression;
					predicate = this.FilterPredicate;
				}
				
				}
			else
				{
				if(parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Linq.Expressions.ParameterExpression parameterExpression = parameter;
				BuildPredicate(entry, FilterNames, parameterExpression, out predicateExpression, out predicate, out success); if(!success) return null;
				}
			
				if(predicateExpression != null)
					{
						if(@object is System.Linq.IQueryable<ItemType>) @object = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(@object), predicateExpression);
						else @object = System.Linq.Enumerable.Where(@object, combinedPredicate ?? predicate);
					}
				result = @object;
			}
			return result;
		}
	}
	}

	partial class FileListView17
	{
		public partial class ColumnThreeQuery<ItemType> : FileListView17.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string [] FilterNames = null;
			
			public ColumnThreeQuery(string[] names)
			{
				FilterNames = names; 
			}

			public override IQueryCopy Clone()
			{
				return new FileListView17.ColumnThreeQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
			}

			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				{success = true;
				System.Collections.Generic.IEnumerable<ItemType> @object;
				if(QueryContext.IsAscending)
				{
					if(this.Source is System.Linq.IQueryable<ItemType>)
				{
				System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				@object = System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__258222084",	System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null)), sortParameter));
				}
			else
			@object = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._258222084);
			
				}
			else
				{if(this.Source is System.Linq.IQueryable<ItemType>)
				{
				System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				@object = System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__258222084",	System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] { }, null)), sortParameter));
				}
			else
			@object = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9))._258222084);
			}
			if(QueryContext.GroupingColumn != null)
				{QueryContext.GroupingColumn.Sorter.ApplyChain<ItemType>(ref @object, out success); if(!success) return null;}
			if(FilterNames != null && FilterNames.Length > 0)
				{
					var requestedColumns = from column in QueryContext.Columns
					where System.Linq.Enumerable.Contains(FilterNames, column.Name)
					where !column.IsDisabled && !(column.Parent != null && column.Parent.IsDisabled)
					select column;
					var sortedColumns = QueryContext.SortedColumns;
					AppendResult appendResult;
					foreach(var column in requestedColumns)
						{
							bool found = false;
							foreach(var sorted in sortedColumns)
								if(sorted.Name == column.Name) {found = true; break;}
							if(!found)
								{column.Sorter.Append<ItemType>(ref @object, QueryContext.IsAscending, out appendResult, out success); if(!success) return null;}
						}
				}
			
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
				System.Func<ItemType, bool> predicate = null;
				System.Func<ItemType, bool> combinedPredicate = null;
				if(FilterExpression != null)
				{
				System.Linq.Expressions.ParameterExpression parameterExpression = FilterExpression.Parameters[0];
				BuildPredicate(entry, FilterNames, parameterExpression, out predicateExpression, out predicate, out success); if(!success) return null;
				if(predicateExpression != null)
				{
					predicateExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] {parameterExpression});
					combinedPredicate = (d) => (predicate(d) && FilterPredicate(d));
				}
				else
				{
					predicateExpression = FilterExpression;
					predicate = this.FilterPredicate;
				}
				
				}
			else
				{
				if(parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Linq.Expressions.ParameterExpression parameterExpression = parameter;
				BuildPredicate(entry, FilterNames, parameterExpression, out predicateExpression, out predicate, out success); if(!success) return null;
				}
			
				if(predicateExpression != null)
					{
						if(@object is System.Linq.IQueryable<ItemType>) @object = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(@object), predicateExpression);
						else @object = System.Linq.Enumerable.Where(@object, combinedPredicate ?? predicate);
					}
				result = @object;
			}
			return result;
		}
	}
	}

	partial class FileListView17
	{
		public partial class ColumnFourQuery<ItemType> : FileListView17.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string [] FileNames = null;
			
			public ColumnFourQuery(string[] names)
			{
				FileNames = names; 
			}

			public override IQueryCopy Clone()
			{
				return new FileListView17.ColumnFourQuery<ItemType>(FileNames){ParameterExpr = ParameterExpr};
			}
		}
	}
}
#pragma warning restore 1591
