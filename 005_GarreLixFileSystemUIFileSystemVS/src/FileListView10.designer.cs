#pragma warning disable 1591

using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class DateSortRule<ItemType> : AppendResult
		{
			public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;
				System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>> keyExpression;
				System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Func<TEntity, System.Nullable<System.DateTime>> keySelector;
				keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__2089201813"), parameter) as System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>>;
				keySelector = keyExpression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}

			public override void Append<TEntity>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>> keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__2089201813"), parameter) as System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>>;
				System.Func<TEntity, System.Nullable<System.DateTime>> keySelector = keyExpression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}

			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult item;
				list = new System.Collections.Generic.List<AppendResult>(
				new AppendResult[] { 
				new BasicFilter<ItemType>(false, false, false, false), 
				new DateSort<ItemType>(false, false, false, true), 
				new HiddenFilter<ItemType>(false, false, false, true), 
				new FolderFilter<ItemType>(true, false, false, true), 
				new ExtensionSort<ItemType>(true, true, true, false), 
				new ArchiveFilter2<ItemType>(true, false, false, false), 
				new CreateTimeSort<ItemType>(true, true, false, true), 
				new FileExistsFilter<ItemType>(false, false, true, false), 
				new CreatedSort<ItemType>(false, false, true, false), 
				new AccessedSort<ItemType>(false, false, false, false), 
				new AttributeSort<ItemType>(true, true, true, false), 
				new EncryptedSort<ItemType>(true, true, true, false), 
				new CompressedFilter<ItemType>(true, true, false, false), 
				new ChecksumSort<ItemType>(true, true, false, false), 
				new LastWriteRule<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult rule in list)
					{
						item = rule;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult rule in ColumnSource.Columns)
						{
							item = rule;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
		}
		public class CompressedFilter<ItemType> : AppendResult
		{
			public CompressedFilter() { }
			public CompressedFilter(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public CompressedFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateNew()
			{
				return new CompressedFilter<ItemType>();
			}
			public override string Name
			{
				get
				{
					return "LastStay";
				}
			}
			public override string Property
			{
				get
				{
					return "__1918805074";
				}
			}
			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}
			public override void ContinueSort<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool succeeded)
			{
				AppendResult result;
				this.Append<TEntity>(ref Enum, out result, out succeeded);
				if (result.NextInChain != null && succeeded) result.NextInChain.ContinueSort<TEntity>(ref Enum, out succeeded);
			}

			public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
			{
				this.Append<TEntity>(ref Enum, default(bool?), out result, out succeeded);
			}
			public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;
				System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<long>>> keyExpression;
				System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Func<TEntity, System.Nullable<long>> keySelector;
				keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__1918805074"), parameter) as System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<long>>>;
				keySelector = keyExpression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}

			public override void Append<TEntity>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<long>>> keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1918805074"), parameter) as System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<long>>>;
				System.Func<TEntity, System.Nullable<long>> keySelector = keyExpression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}

			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult item;
				list = new System.Collections.Generic.List<AppendResult>(
				new AppendResult[] { 
				new BasicFilter<ItemType>(false, false, false, false), 
				new DateSort<ItemType>(false, false, false, true), 
				new HiddenFilter<ItemType>(false, false, false, true), 
				new FolderFilter<ItemType>(true, false, false, true), 
				new ExtensionSort<ItemType>(true, true, true, false), 
				new ArchiveFilter2<ItemType>(true, false, false, false), 
				new CreateTimeSort<ItemType>(true, true, false, true), 
				new FileExistsFilter<ItemType>(false, false, true, false), 
				new CreatedSort<ItemType>(false, false, true, false), 
				new AccessedSort<ItemType>(false, false, false, false), 
				new AttributeSort<ItemType>(true, true, true, false), 
				new EncryptedSort<ItemType>(true, true, true, false), 
				new DateSortRule<ItemType>(true, true, false, false), 
				new ChecksumSort<ItemType>(true, true, false, false), 
				new LastWriteRule<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult rule in list)
					{
						item = rule;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult rule in ColumnSource.Columns)
						{
							item = rule;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
		}
		public class ChecksumSort<ItemType> : AppendResult
		{
			public ChecksumSort() { }
			public ChecksumSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public ChecksumSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateNew()
			{
				return new ChecksumSort<ItemType>();
			}
			public override string Name
			{
				get
				{
					return "LastVisit";
				}
			}
			public override string Property
			{
				get
				{
					return "_380215588";
				}
			}
			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}
			public override void ContinueSort<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool succeeded)
			{
				AppendResult result;
				this.Append<TEntity>(ref Enum, out result, out succeeded);
				if (result.NextInChain != null && succeeded) result.NextInChain.ContinueSort<TEntity>(ref Enum, out succeeded);
			}

			public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
			{
				this.Append<TEntity>(ref Enum, default(bool?), out result, out succeeded);
			}
			public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;
				System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>> keyExpression;
				System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Func<TEntity, System.Nullable<System.DateTime>> keySelector;
				keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_380215588"), parameter) as System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>>;
				keySelector = keyExpression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}

			public override void Append<TEntity>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;
				SortContext.CachedParameter = parameter;
				System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>> keyExpression = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_380215588"), parameter) as System.Linq.Expressions.Expression<System.Func<TEntity, System.Nullable<System.DateTime>>>;
				System.Func<TEntity, System.Nullable<System.DateTime>> keySelector = keyExpression.Compile();
				if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IQueryable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderBy(keyExpression);
					else
						Enum = (Enum as System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpression);
				}
				else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
				{
					if (isAscending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keySelector);
				}
				else
				{
					if (isAscending)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
				}
			}

			protected override void BuildColumns()
			{
				System.Collections.Generic.List<AppendResult> list;
				AppendResult item;
				list = new System.Collections.Generic.List<AppendResult>(
				new AppendResult[] { 
				new BasicFilter<ItemType>(false, false, false, false), 
				new DateSort<ItemType>(false, false, false, true), 
				new HiddenFilter<ItemType>(false, false, false, true), 
				new FolderFilter<ItemType>(true, false, false, true), 
				new ExtensionSort<ItemType>(true, true, true, false), 
				new ArchiveFilter2<ItemType>(true, false, false, false), 
				new CreateTimeSort<ItemType>(true, true, false, true), 
				new FileExistsFilter<ItemType>(false, false, true, false), 
				new CreatedSort<ItemType>(false, false, true, false), 
				new AccessedSort<ItemType>(false, false, false, false), 
				new AttributeSort<ItemType>(true, true, true, false), 
				new EncryptedSort<ItemType>(true, true, true, false), 
				new DateSortRule<ItemType>(true, true, false, false), 
				new CompressedFilter<ItemType>(true, true, false, false), 
				new LastWriteRule<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
					list.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult rule in list)
					{
						item = rule;
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult rule in ColumnSource.Columns)
						{
							item = rule;
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
		}
		public partial class LastWriteRule<ItemType> : AppendResult
		{
			public LastWriteRule() { }
			public LastWriteRule(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public LastWriteRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateNew()
			{
				return new LastWriteRule<ItemType>();
			}
			public override string Name
			{
				get
				{
					return "LastWrite";
				}
			}
			public override string Property
			{
				get
				{
					return "_1879829469";
				}
			}
			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}
			public override void ContinueSort<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool succeeded)
			{
				AppendResult result;
				this.Append<TEntity>(ref Enum, out result, out succeeded);
				if (result.NextInChain != null && succeeded) result.NextInChain.ContinueSort<TEntity>(ref Enum, out succeeded);
			}

			public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
			{
				this.Append<TEntity>(ref Enum, default(bool?), out result, out succeeded);
			}
		}
	}
}
#pragma warning restore 1591
