using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ImageSortColumns
	{
		public partial class AlternateImageSort<ItemType>
		{
			public override void Append<TSource>(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
					
				success = true;
				result = this;
				var sortAscending = ascending.HasValue ? ascending.Value : 
					DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				var keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source,
					// Property 
					"_1588596689"
				)
				,
					
					ParameterExpr
				) as global::System.Linq.Expressions.Expression<global::System.Func<TSource,
				string>>;
				var compiledKeySelector = keySelector.Compile();
				
				if (Enum is global::System.Linq.IOrderedQueryable<TSource> && (Enum as global::System.Linq.IQueryable<TSource>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenBy(keySelector);
					else
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IQueryable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderBy(keySelector);
					else
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenBy(compiledKeySelector);
					else
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenByDescending(compiledKeySelector);
				}
				else
				{
					if(sortAscending)
					Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiledKeySelector);
					else
					Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiledKeySelector);
				}
			}
			
			
			protected override void BuildSortColumns()
			{

				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult current;
				var columns = new global::
		System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false)
		});
		if(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) 
		columns.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true)
		});
				if(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) 
		columns.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false)
		});
				
if (!DisableDefaultSort)
{
foreach (global::
		GarreLix.FileSystem.UI.FileSystemVShellDB.
		AppendResult entry in columns)
{
current = entry;
current.DisableDefaultSort = false;
}
	
if (ColumnSource != null)
{
	foreach (global::
			GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult column in 
			ColumnSource.Columns)
	{
		current = column;
		
		
		if (current is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
		{
			columns.Add(current);
			break;
		}
	}
}
}
Items = columns.ToArray();
			}
		}

		public class DeleteMenuItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			
			
			public DeleteMenuItem()
			{
			}
			
			public DeleteMenuItem(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public DeleteMenuItem(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>();
			}
			
			public override global::System.String Name
			{
				 get { return 
					// Name
					"ImageRating"
					; }
			}
			
			public override global::System.String Property
			{
				 get { return 
					// Property 
					"_424662796"
					; }
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next
			{
				 get { return null; }
				 set {}
			}
		
		
			public override void AppendAndContinue<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out global::System.Boolean success)
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				this.Append(ref Enum, out result, out success);
				if(result.NextInChain != null && success)
					result.NextInChain.AppendAndContinue(ref Enum, out success);
			}
			
			public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
				this.Append(ref Enum, default(global::System.Nullable<global::System.Boolean>), out result, out success);
			}
			
			public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
					
				success = true;
				result = this;
				var sortAscending = ascending.HasValue ? ascending.Value : 
					DefaultAscending;
				var parameter = SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(
							typeof(
							ItemType), 
							"d") : SortContext.CachedParameter;
				var keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource == null ? (global::System.Linq.Expressions.Expression)parameter : SortContext.CachedMemberSource,
					// Property 
					"_424662796"
				)
				,
					parameter
				) as global::System.Linq.Expressions.Expression<global::System.Func<TSource,
				global::System.Nullable<global::System.Double>>>;
				var compiledKeySelector = keySelector.Compile();
				
				if (Enum is global::System.Linq.IOrderedQueryable<TSource> && (Enum as global::System.Linq.IQueryable<TSource>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenBy(keySelector);
					else
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IQueryable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderBy(keySelector);
					else
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenBy(compiledKeySelector);
					else
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenByDescending(compiledKeySelector);
				}
				else
				{
					if(sortAscending)
					Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiledKeySelector);
					else
					Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiledKeySelector);
				}
			}
			public override void Append<TSource>(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
					
				success = true;
				result = this;
				var sortAscending = ascending.HasValue ? ascending.Value : 
					DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				var keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source,
					// Property 
					"_424662796"
				)
				,
					
					ParameterExpr
				) as global::System.Linq.Expressions.Expression<global::System.Func<TSource,
				global::System.Nullable<global::System.Double>>>;
				var compiledKeySelector = keySelector.Compile();
				
				if (Enum is global::System.Linq.IOrderedQueryable<TSource> && (Enum as global::System.Linq.IQueryable<TSource>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenBy(keySelector);
					else
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IQueryable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderBy(keySelector);
					else
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenBy(compiledKeySelector);
					else
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenByDescending(compiledKeySelector);
				}
				else
				{
					if(sortAscending)
					Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiledKeySelector);
					else
					Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiledKeySelector);
				}
			}
			protected override void BuildSortColumns()
			{

				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult current;
				var columns = new global::
		System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false)
		});
		if(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) 
		columns.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true)
		});
				if(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) 
		columns.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false)
		});
				
if (!DisableDefaultSort)
{
foreach (global::
		GarreLix.FileSystem.UI.FileSystemVShellDB.
		AppendResult entry in columns)
{
current = entry;
current.DisableDefaultSort = false;
}
	
if (ColumnSource != null)
{
	foreach (global::
			GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult column in 
			ColumnSource.Columns)
	{
		current = column;
		
		
		if (current is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
		{
			columns.Add(current);
			break;
		}
	}
}
}
Items = columns.ToArray();
			}
		}

		public class ImageUriSort<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			
			
			public ImageUriSort()
			{
			}
			
			public ImageUriSort(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ImageUriSort(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageUriSort<ItemType>();
			}
			
			public override global::System.String Name
			{
				 get { return 
					// Name
					"ImageUri"
					; }
			}
			
			public override global::System.String Property
			{
				 get { return 
					// Property 
					"__1287650592"
					; }
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next
			{
				 get { return null; }
				 set {}
			}
		
		
			public override void AppendAndContinue<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out global::System.Boolean success)
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				this.Append(ref Enum, out result, out success);
				if(result.NextInChain != null && success)
					result.NextInChain.AppendAndContinue(ref Enum, out success);
			}
			
			public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
				this.Append(ref Enum, default(global::System.Nullable<global::System.Boolean>), out result, out success);
			}
			
			public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
					
				success = true;
				result = this;
				var sortAscending = ascending.HasValue ? ascending.Value : 
					DefaultAscending;
				var parameter = SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(
							typeof(
							ItemType), 
							"d") : SortContext.CachedParameter;
				var keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource == null ? (global::System.Linq.Expressions.Expression)parameter : SortContext.CachedMemberSource,
					// Property 
					"__1287650592"
				)
				,
					parameter
				) as global::System.Linq.Expressions.Expression<global::System.Func<TSource,
				global::System.String>>;
				var compiledKeySelector = keySelector.Compile();
				
				if (Enum is global::System.Linq.IOrderedQueryable<TSource> && (Enum as global::System.Linq.IQueryable<TSource>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenBy(keySelector);
					else
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IQueryable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderBy(keySelector);
					else
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenBy(compiledKeySelector);
					else
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenByDescending(compiledKeySelector);
				}
				else
				{
					if(sortAscending)
					Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiledKeySelector);
					else
					Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiledKeySelector);
				}
			}
			public override void Append<TSource>(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
					
				success = true;
				result = this;
				var sortAscending = ascending.HasValue ? ascending.Value : 
					DefaultAscending;
				SortContext.CachedParameter = ParameterExpr;
				var keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source,
					// Property 
					"__1287650592"
				)
				,
					
					ParameterExpr
				) as global::System.Linq.Expressions.Expression<global::System.Func<TSource,
				global::System.String>>;
				var compiledKeySelector = keySelector.Compile();
				
				if (Enum is global::System.Linq.IOrderedQueryable<TSource> && (Enum as global::System.Linq.IQueryable<TSource>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenBy(keySelector);
					else
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IQueryable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderBy(keySelector);
					else
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenBy(compiledKeySelector);
					else
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenByDescending(compiledKeySelector);
				}
				else
				{
					if(sortAscending)
					Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiledKeySelector);
					else
					Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiledKeySelector);
				}
			}
			protected override void BuildSortColumns()
			{

				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult current;
				var columns = new global::
		System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultSortColumn<ItemType>(false, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.TitleSortColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CodeColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AlternateImageSort<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DeleteMenuItem<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CopyrightColumn<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.FavoritesEntry<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.HistoryEntry<ItemType>(true, true, false, false)
		});
		if(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) 
		columns.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchiveEntry<ItemType>(false, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ClipboardEntry<ItemType>(false, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompressMenuItem<ItemType>(true, false, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ArchivedRecordColumns<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnE<ItemType>(true, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditRecordColumns<ItemType>(true, true, false, true),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.CompactItemLayout<ItemType>(false, false, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedItemLayout<ItemType>(false, false, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnI<ItemType>(false, false, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DetailItemLayout<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.BackupMenuItem<ItemType>(true, true, true, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ExtendedSortColumnL<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DefaultColumnSet<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AuditColumnSet<ItemType>(true, true, false, false),new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.DesktopEntry<ItemType>(true, true, false, true)
		});
				if(global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) 
		columns.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] {new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false)
		});
				
if (!DisableDefaultSort)
{
foreach (global::
		GarreLix.FileSystem.UI.FileSystemVShellDB.
		AppendResult entry in columns)
{
current = entry;
current.DisableDefaultSort = false;
}
	
if (ColumnSource != null)
{
	foreach (global::
			GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult column in 
			ColumnSource.Columns)
	{
		current = column;
		
		
		if (current is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
		{
			columns.Add(current);
			break;
		}
	}
}
}
Items = columns.ToArray();
			}
		}

		public partial class ImageAuthorSort<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			
			
			public ImageAuthorSort()
			{
			}
			
			public ImageAuthorSort(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ImageAuthorSort(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isRequired, global::System.Boolean isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.ImageSortColumns.ImageAuthorSort<ItemType>();
			}
			
			public override global::System.String Name
			{
				 get { return 
					// Name
					"ImageAuthor"
					; }
			}
			
			public override global::System.String Property
			{
				 get { return 
					// Property 
					"_1935100339"
					; }
			}
			
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next
			{
				 get { return null; }
				 set {}
			}
		
		
			public override void AppendAndContinue<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out global::System.Boolean success)
			{
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result;
				this.Append(ref Enum, out result, out success);
				if(result.NextInChain != null && success)
					result.NextInChain.AppendAndContinue(ref Enum, out success);
			}
			
			public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
				this.Append(ref Enum, default(global::System.Nullable<global::System.Boolean>), out result, out success);
			}
			
			public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<global::System.Boolean> ascending, out global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult  result, out global::System.Boolean success)
			{
					
				success = true;
				result = this;
				var sortAscending = ascending.HasValue ? ascending.Value : 
					DefaultAscending;
				var parameter = SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(
							typeof(
							ItemType), 
							"d") : SortContext.CachedParameter;
				var keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource == null ? (global::System.Linq.Expressions.Expression)parameter : SortContext.CachedMemberSource,
					// Property 
					"_1935100339"
				)
				,
					parameter
				) as global::System.Linq.Expressions.Expression<global::System.Func<TSource,
				global::System.String>>;
				var compiledKeySelector = keySelector.Compile();
				
				if (Enum is global::System.Linq.IOrderedQueryable<TSource> && (Enum as global::System.Linq.IQueryable<TSource>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenBy(keySelector);
					else
					Enum = ((global::System.Linq.IOrderedQueryable<TSource>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IQueryable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderBy(keySelector);
					else
					Enum = ((global::System.Linq.IQueryable<TSource>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is global::System.Linq.IOrderedEnumerable<TSource>)
				{
					if(sortAscending)
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenBy(compiledKeySelector);
					else
					Enum = ((global::System.Linq.IOrderedEnumerable<TSource>)Enum).ThenByDescending(compiledKeySelector);
				}
				else
				{
					if(sortAscending)
					Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiledKeySelector);
					else
					Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiledKeySelector);
				}
			}
		}
		
	}
}
